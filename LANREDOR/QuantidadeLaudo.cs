/*
 * Report totals for laudos. Counts such as Total, TotalAprovado or TotalRetornoMovel are strings,
 * while TotalValorFixo, TotalValorMovel, ValorFixo, ValorMovel, ValorFixoDF and ValorMovelDF are
 * decimals, and MovelValor and FixoValor are strings again. Adding or comparing counts therefore
 * needs parsing, and nothing here ties a total to its Movel and Fixa parts.
 */
namespace LANREDOR
{
    public class QuantidadeLaudo : Resultado
    {
        public string Total { get; set; }
        public string TotalPC { get; set; }
        public string TotalApp { get; set; }
        public string TotalMovel { get; set; }
        public string TotalSISCSV { get; set; }
        public string TotalTO { get; set; }
        public string TotalReprovado { get; set; }
        public string TotalAprovado { get; set; }
        public string TotalCancelado { get; set; }
        public string TotalTaxaServico { get; set; }
        public string TotalTaxaMunicipal { get; set; }
        public string TotalLiquido { get; set; }
        public string TotalBruto { get; set; }
        public string TotalConforme { get; set; }
        public string TotalNaoConforme { get; set; }
        public string TotalRetorno { get; set; }
        public string TotalAprovadoMovel { get; set; }
        public string TotalAprovadoFixa { get; set; }
        public string TotalReprovadoMovel { get; set; }
        public string TotalReprovadoFixa { get; set; }
        public string TotalCanceladoMovel { get; set; }
        public string TotalCanceladoFixa { get; set; }
        /// <summary>
        /// These sit next to TotalReprovadoMovel and TotalAprovadoMovel as separate properties and
        /// share no storage with them.
        /// </summary>
        public string TotalMovelReprovado { get; set; }
        public string TotalMovelAprovado { get; set; }
        public decimal TotalValorFixo { get; set; }
        public decimal TotalValorMovel { get; set; }
        public decimal ValorFixo { get; set; }
        public decimal ValorMovel { get; set; }
        public decimal ValorMovelDF { get; set; }
        public decimal ValorFixoDF { get; set; }

        public string MovelValor { get; set; }
        public string FixoValor { get; set; }
        public string TotalRetornoFixa { get; set; }
        public string TotalRetornoMovel { get; set; }
    }
}
