/*
 * Pairs one Pagamento with its ItemPagamento list, which stays null until assigned.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class PagamentoCompleto : Resultado
    {
        public Pagamento pagamento { get; set; }
        public List<ItemPagamento> itemPagamentos { get; set; }
    }
}
