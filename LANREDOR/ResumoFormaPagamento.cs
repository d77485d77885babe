/*
 * One formaPagamento description with its decimal total; ResumoPagamento keeps a list of these.
 */
namespace LANREDOR
{
    public class ResumoFormaPagamento : Resultado
    {
        public string formaPagamento_descricao { get; set; }
        public decimal valorTotalFormaPagamento { get; set; }
    }
}
