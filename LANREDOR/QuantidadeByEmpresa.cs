/*
 * A per-company report row. It has an id, a name, the cnpj as a string and a datai to dataf range
 * kept as strings. It also holds a nested QuantidadeLaudo and decimal Fixo and Movel value pairs,
 * both without a suffix and with the DF, PA and MG suffixes.
 */
namespace LANREDOR
{
    public class QuantidadeByEmpresa : Resultado
    {
        public long empresa_id { get; set; }
        public string empresa_nomeFantasia { get; set; }
        public string empresa_cnpj { get; set; }
        public string datai { get; set; }
        public string dataf { get; set; }
        /// <summary>
        /// Null until assigned; the counts themselves live in QuantidadeLaudo.
        /// </summary>
        public QuantidadeLaudo quantidade { get; set; }
        public decimal ValorFixo { get; set; }
        public decimal ValorMovel { get; set; }
        public decimal ValorFixoDF { get; set; }
        public decimal ValorMovelDF { get; set; }
        public decimal ValorFixoPA { get; set; }
        public decimal ValorMovelPA { get; set; }
        public decimal ValorFixoMG { get; set; }
        public decimal ValorMovelMG { get; set; }
        public string projeto { get; set; }
    }
}
