/*
 * Stores an app crash report, given as JSON text, for a user through TELRERA.CRASHES.CrashApp.
 * Errors are logged and swallowed, so the caller cannot tell whether the report was saved.
 */
using System;

namespace SELSATOR.CRASHES
{
    public class CrashApp
    {
        private TELRERA.CRASHES.CrashApp objCrashApp;

        // grava o relatorio de falha (json) enviado pelo aplicativo
        public void InsertCrashApp(long usuario_id, string json)
        {
            try
            {
                objCrashApp = new TELRERA.CRASHES.CrashApp();
                objCrashApp.InsertCrashApp(usuario_id, json);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CrashApp).Namespace); }
        }
    }
}
