/*
 * Carries four string fields, so the amount and date stay as text and are never parsed here.
 */
using System.Web.Services;

namespace LANREDOR.DF
{
    public class Boleto
    {
        public string valorDebito { get; set; }
        public string codigoBarras { get; set; }
        public string dataValidade { get; set; }
        public string identificador { get; set; }
    }
}
