/*
 * Has the same eleven properties as DadosDetrannetLaudo but lacks the Resultado base, and neither
 * type derives from the other, so converting between them means copying member by member.
 */
using System;

namespace LANREDOR
{
    public class DadosDetrannetLaudoTO
    {
        public Int64 detrannet_id { get; set; }
        public Int64 idLaudo { get; set; }
        public Int64 detrannet_numeroProcesso { get; set; }
        public Int64 detrannet_anoProcesso { get; set; }
        public string detrannet_observacao { get; set; }
        public bool detrannet_remarcarMotor { get; set; }
        public bool detrannet_remarcarChassi { get; set; }
        public bool detrannet_criticarMotor { get; set; }
        public bool detrannet_baixarVeiculo { get; set; }
        public bool detrannet_mudarPlaca { get; set; }
        public bool detrannet_motorNaoVisualizado { get; set; }
    }
}
