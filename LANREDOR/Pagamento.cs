/*
 * The payment header for one ordemServico_id. It has decimal discount, total and paid amounts, an
 * active flag and a string date; the ItemPagamento rows hold the split by payment form.
 */
namespace LANREDOR
{
    public class Pagamento : Resultado
    {
        public long pagamento_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public long ordemServico_id { get; set; }
        public decimal pagamento_valorDesconto { get; set; }
        public decimal pagamento_valorTotal { get; set; }
        public decimal pagamento_valorPago { get; set; }
        public bool pagamento_ativo { get; set; }
        public string pagamento_dataCadastro { get; set; }
    }
}
