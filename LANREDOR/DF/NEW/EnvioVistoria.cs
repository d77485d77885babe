/*
 * Extends Resultado with a Status and a Vistoria object, both null until assigned.
 */
using System.Web;

namespace LANREDOR.DF.NEW
{
    public class EnvioVistoria:Resultado
    {
        public Status status { get; set; }
        public Vistoria vistoria { get; set; }
    }
}
