/*
 * Returns version information as JSON. Both overloads end in the same backend call, and an
 * exception is logged and yields an empty string.
 */
using System;

namespace SELSATOR.UPDATE
{
    public class Update
    {
        private TELRERA.UPDATE.Update objUpdate;

        // versao atual (ultima cadastrada)
        public string GetVersion()
        {
            // Passes null as the system name, so the parameterless call shares the overload's
            // backend call and error handling.
            return GetVersion(null);
        }

        // versao atual do sistema informado
        public string GetVersion(string sistema)
        {
            string retorno = "";
            try
            {
                objUpdate = new TELRERA.UPDATE.Update();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUpdate.GetVersion(sistema));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Update).Namespace); }
            return retorno;
        }
    }
}
