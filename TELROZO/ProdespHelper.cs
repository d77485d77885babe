/*
 * Sets up the web-service proxy (wsprodesp) that derived classes call through the protected
 * service field. The constructor changes process-wide HTTP settings, creates the proxy with a
 * 60000 ms (60 second) timeout and points it at the URL stored in the application settings.
 */
using TELROZO.PRODESP;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TELROZO
{
    public class ProdespHelper
    {
        #region ATRIBUTOS..............................................................
        protected wsprodesp service = null;
        private int TIMEOUT = 60000;
        #endregion


        #region CONSTR.................................................................
        public ProdespHelper()
        {
            ServicePointManager.Expect100Continue = false;
            // ServicePointManager is static, so this check applies to every HTTPS request in the
            // process. It accepts a server certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback += delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
               {
                   return policyErrors == SslPolicyErrors.None;
               };

            service = new wsprodesp();
            service.Timeout = TIMEOUT;

            if (System.Diagnostics.Debugger.IsAttached)
            {
                service.Url = Properties.Settings.Default.TELROZO_PRODESP_wsprodesp;
            }
            else
            {
                service.Url = Properties.Settings.Default.TELROZO_PRODESP_wsprodesp;
            }
        }
        #endregion
    }
}
