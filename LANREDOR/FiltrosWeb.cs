/*
 * Web variant of Filtros that adds project and vistoriador ids and carries the date bounds as
 * strings instead of DateTime.
 */
using System;

namespace LANREDOR
{
    public class FiltrosWeb : Resultado
    {
        public Int64 projeto_id { get; set; }
        public Int64 numeroLaudo { get; set; }
        public string placa { get; set; }
        public string chassi { get; set; }
        public Int64 docProprietario { get; set; }
        /// <summary>
        /// Unlike in Filtros these can be null or empty, so they must be parsed and checked before
        /// use.
        /// </summary>
        public string dataInicial { get; set; }
        public string dataFinal { get; set; }
        public Boolean autenticado { get; set; }
        public Int64 codigoTipoVeiculo { get; set; }
        public string status { get; set; }
        public Int64 codigoTipoLaudo { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
        public Int64 captador_id { get; set; }
        public Int64 vistoriador_id { get; set; }
    }
}
