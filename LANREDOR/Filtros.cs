/*
 * Laudo search filters on top of Resultado, with DateTime date bounds and numeric ids.
 */
using System;

namespace LANREDOR
{
    public class Filtros : Resultado
    {
        public Int64 numeroLaudo { get; set; }
        public string placa { get; set; }
        public string chassi { get; set; }
        public Int64 docProprietario { get; set; }
        /// <summary>
        /// Non-nullable, so an unset bound reads DateTime.MinValue and an unset id reads 0;
        /// autenticado likewise cannot express "either" and defaults to false.
        /// </summary>
        public DateTime dataInicial { get; set; }
        public DateTime dataFinal { get; set; }
        public Boolean autenticado { get; set; }
        public Int64 codigoTipoVeiculo { get; set; }
        public string status { get; set; }
        public Int64 codigoTipoLaudo { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
        public Int64 captador_id { get; set; }
    }
}
