/*
 * Two strings, CPFCNPJ and Nome, kept as text so leading zeros survive.
 */
namespace LANREDOR.PRODESP
{
    public class Proprietario
    {
        public string CPFCNPJ { get; set; }

        public string Nome { get; set; }
    }
}
