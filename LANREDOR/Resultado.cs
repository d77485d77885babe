/*
 * The base class for many of these records, giving each one a long codigoResultado and a string
 * descricaoResultado.
 */
namespace LANREDOR
{
    public class Resultado
    {
        public  long codigoResultado { get; set; }
        public  string descricaoResultado { get; set; }
    }
}
