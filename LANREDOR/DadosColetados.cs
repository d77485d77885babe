/*
 * Values gathered during an inspection: chassis and engine readings with their situation text,
 * three bool checks, a seal and two DateTime values.
 */
using System;

namespace LANREDOR
{
    public class DadosColetados
    {
        public string chassi { get; set; }
        public string motor { get; set; }
        public bool dificelAcesso { get; set; }
        public bool plaqueta { get; set; }
        public bool recall { get; set; }
        public string situacaoChassi { get; set; }
        public string origemChassi { get; set; }
        public string situacaoMotor { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset one reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime dataVistoria { get; set; }
        public DateTime dataValidade { get; set; }
        public string lacre { get; set; }
    }
}
