/*
 * Parses the JSON into a LANREDOR.Filtros, runs the TO inspection report on a new TELRERA object
 * and returns the result as JSON. Any exception is logged, and the caller then gets an empty
 * string.
 */
using System;

namespace SELSATOR.RELATORIO
{
    public class LautoTO
    {
        private TELRERA.RELATORIO.LaudoTO objRelatorio;

        // relatorio de laudos TO pelos filtros (json de LANREDOR.Filtros)
        public string getRelatotioVistoriaTO(string json)
        {
            string retorno = "";
            try
            {
                objRelatorio = new TELRERA.RELATORIO.LaudoTO();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objRelatorio.GetRelatorioLaudoTO(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Filtros>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LautoTO).Namespace); }
            return retorno;
        }
    }
}
