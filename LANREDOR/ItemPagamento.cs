/*
 * Holds the decimal amount for one formaPagamento_id within one pagamento_id; PagamentoCompleto
 * keeps a list of these.
 */
namespace LANREDOR
{
       public class ItemPagamento : Resultado
    {
        public long itemPagamento_id { get; set; }
        public long pagamento_id { get; set; }
        public long formaPagamento_id { get; set; }
        public decimal itemPagamento_valor { get; set; }
    }
}
