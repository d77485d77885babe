/*
 * Extends Resultado with a statusPagamento string and a decimal valor.
 */
namespace LANREDOR.BOLETO
{
    public class StatusBoleto:Resultado
    {
        public string statusPagamento { get; set; }
        public decimal valor { get; set; }
    }
}
