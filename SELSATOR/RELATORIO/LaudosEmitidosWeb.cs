/*
 * Wraps the TELRERA issued-report class for web callers. Every method builds a fresh backend
 * object and hands it either a LANREDOR.FiltroLaudosEmitidosWeb deserialized from the incoming
 * JSON or the raw arguments, then serializes whatever comes back to JSON. The field is reassigned
 * at the start of each method, so nothing carries over between calls. On any exception, including
 * JSON that cannot be read into the filter type, the error is logged under the method's name and
 * the namespace. The method then returns an empty string, which callers must treat as failure
 * rather than as an empty result.
 */
using System;
using System.Collections.Generic;

namespace SELSATOR.RELATORIO
{
    public class LaudosEmitidosWeb
    {
        private TELRERA.RELATORIO.LaudosEmitidosWeb objLaudosEmitidos;

        // relatorio de laudos emitidos (json de LANREDOR.FiltroLaudosEmitidosWeb)
        public string GetRelatorioLaudosEmitidosWeb(string json)
        {
            string retorno = "";
            try
            {
                objLaudosEmitidos = new TELRERA.RELATORIO.LaudosEmitidosWeb();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objLaudosEmitidos.GetRelatorioLaudosEmitidosWeb(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.FiltroLaudosEmitidosWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace); }
            return retorno;
        }

        // totais de laudos do periodo para o dashboard
        public string GetTotalLaudoDashBoard(string dataI, string dataF, string ufProjeto, List<long> empresas)
        {
            string retorno = "";
            try
            {
                objLaudosEmitidos = new TELRERA.RELATORIO.LaudosEmitidosWeb();
                // The date strings and the empresas list are passed on exactly as given, with no
                // parsing, range check or null check in this layer. Any validation of the period
                // is left to the backend call. GetListaDashBoardByEmpresa takes the same four
                // arguments but calls a different backend method.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objLaudosEmitidos.GetTotalLaudoDashBoard(dataI, dataF, ufProjeto, empresas));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace); }
            return retorno;
        }

        // totais de laudos do periodo por empresa
        public string GetListaDashBoardByEmpresa(string datai, string dataf, string ufProjeto, List<long> empresas)
        {
            string retorno = "";
            try
            {
                objLaudosEmitidos = new TELRERA.RELATORIO.LaudosEmitidosWeb();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objLaudosEmitidos.GetListaDashBoardByEmpresa(datai, dataf, ufProjeto, empresas));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace); }
            return retorno;
        }

        // laudos por vistoriador (json de LANREDOR.FiltroLaudosEmitidosWeb)
        public string GetRelatorioLaudosVistoriador(string json)
        {
            string retorno = "";
            try
            {
                objLaudosEmitidos = new TELRERA.RELATORIO.LaudosEmitidosWeb();
                // Reads the same filter type as GetRelatorioLaudosEmitidosWeb, so one JSON filter
                // shape serves both reports.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objLaudosEmitidos.GetRelatorioLaudosVistoriador(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.FiltroLaudosEmitidosWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace); }
            return retorno;
        }
    }
}
