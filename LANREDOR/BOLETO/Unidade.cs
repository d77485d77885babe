/*
 * A plain record of an int id with a nome and endereco.
 */
namespace LANREDOR.BOLETO
{
    public class Unidade
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string endereco { get; set; }
    }
}
