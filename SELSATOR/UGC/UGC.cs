/*
 * Handles UGC records as JSON. It reads them by company id or all at once, and saves or updates
 * them from a LANREDOR.UGC parsed from the incoming string. Each method uses a fresh
 * TELRERA.UGC.UGC, and any exception is logged and returns an empty string.
 */
using System;

namespace SELSATOR.UGC
{
    public class UGC
    {
        private TELRERA.UGC.UGC objUGC;

        /// <summary>
        /// Looks up UGC data keyed by the idEmpresa argument, which is passed to the backend
        /// unchanged.
        /// </summary>
        public string GetDadosUGCById(long idEmpresa)
        {
            string retorno = "";
            try
            {
                objUGC = new TELRERA.UGC.UGC();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUGC.GetDadosUGCById(idEmpresa));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace); }
            return retorno;
        }

        public string GetAllDadosUGC()
        {
            string retorno = "";
            try
            {
                objUGC = new TELRERA.UGC.UGC();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUGC.GetAllDadosUGC());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The JSON must deserialize as LANREDOR.UGC; if it does not, the exception is logged and
        /// the caller gets an empty string.
        /// </summary>
        public string SalvarDadosUGC(string json)
        {
            string retorno = "";
            try
            {
                objUGC = new TELRERA.UGC.UGC();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUGC.SalvarDadosUGC(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.UGC>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Takes the same JSON shape as SalvarDadosUGC and differs only in the backend method it
        /// calls.
        /// </summary>
        public string AtualizarDadosUGC(string json)
        {
            string retorno = "";
            try
            {
                objUGC = new TELRERA.UGC.UGC();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUGC.AtualizarDadosUGC(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.UGC>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace); }
            return retorno;
        }
    }
}
