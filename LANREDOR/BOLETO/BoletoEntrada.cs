/*
 * Bundles two int codes, unidade and servico, with a Cliente into one input object.
 */
namespace LANREDOR.BOLETO
{
    public class BoletoEntrada
    {
        public int unidade { get; set; }
        public int servico { get; set; }
        public Cliente cliente { get; set; }
    }
}
