/*
 * Three strings per entry: enpoint, mensagem and httpCode, with httpCode held as text, not int.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class StatusEndpoints
    {
        public string enpoint { get; set; }
        public string mensagem { get; set; }
        public string httpCode { get; set; }
    }
}
