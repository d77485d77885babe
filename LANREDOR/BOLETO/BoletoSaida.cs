/*
 * Extends Resultado with a string numeroDocumento and a decimal valor.
 */
namespace LANREDOR.BOLETO
{
    public class BoletoSaida : Resultado
    {
        public string numeroDocumento { get; set; }
        public decimal valor { get; set; }
    }
}
