/*
 * A custom ASMX SOAP header whose three string properties are carried as header elements when a
 * web method declares it.
 */
using System.Web.Services.Protocols;

namespace LANREDOR
{
    public class SoapHeaderHelp : SoapHeader
    {
        public string client_type { get; set; }
        public string client_identify { get; set; }
        public string client_token { get; set; }
    }
}
