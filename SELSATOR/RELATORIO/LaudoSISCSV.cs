/*
 * Turns a JSON filter into a LANREDOR.Filtros, runs the SISCSV inspection report through a new
 * TELRERA report object and returns the result as JSON. Any failure, including input that will not
 * parse, is logged and yields an empty string instead.
 */
using System;

namespace SELSATOR.RELATORIO
{
    public class LaudoSISCSV
    {
        private TELRERA.RELATORIO.LaudoSisCSV objRelatorio;

        // relatorio de laudos SISCSV pelos filtros (json de LANREDOR.Filtros)
        public string getRelatotioVistoriaSisCSV(string json)
        {
            string retorno = "";
            try
            {
                objRelatorio = new TELRERA.RELATORIO.LaudoSisCSV();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objRelatorio.GetRelatorioLaudoSisCSV(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Filtros>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace); }
            return retorno;
        }
    }
}
