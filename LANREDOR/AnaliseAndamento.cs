/*
 * Holds, on top of Resultado, which company, user and laudo an ongoing analysis belongs to, its
 * start date as text and two type codes.
 */
using System;

namespace LANREDOR
{
    public class AnaliseAndamento : Resultado
    {
        public Int64 analiseAndamento_id { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
        public Int64 laudo_id { get; set; }
        public String analiseAndamento_dataInicio { get; set; }
        public Int32 analiseAndamento_tipo { get; set; }
        public Int64 tipoVistoriaTO_id { get; set; }
    }
}
