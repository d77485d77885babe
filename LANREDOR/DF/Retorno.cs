/*
 * Carries only idVistoria; distinct from LANREDOR.DF.NEW.Retorno, which shares the simple name.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class Retorno
    {
        public string idVistoria { get; set; }
    }
}
