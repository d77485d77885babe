/*
 * Serves monthly dashboard figures for a company as JSON by passing calls on to
 * TELRERA.DASBOARD.DashBoard. The seven methods share one shape: build a fresh TELRERA object,
 * pass empresa_id and the month string through unchanged, and serialize the result. The SISCSV and
 * TO totals each come as all, conformes and nao conformes, and one more method returns the chart
 * data. Any exception is logged with the method name and becomes "", so callers must treat an
 * empty string as a failure, not as zero.
 */
using System;

namespace SELSATOR.DASHBOARD
{
    public class DashBoard
    {
        /// <summary>
        /// This field is overwritten by every method and keeps no state between calls.
        /// </summary>
        private TELRERA.DASBOARD.DashBoard objDashBoard;

        // total de laudos SISCSV do mes (date: yyyy-MM)
        public string GetTotalLaudoSISCSV(long empresa_id, string date)
        {
            // "" is the value returned when the catch runs.
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                // The date is neither parsed nor checked here; it reaches TELRERA exactly as
                // received.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoSISCSV(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            // This line returns the JSON on success and "" after a logged failure.
            return retorno;
        }

        // total de laudos SISCSV conformes do mes
        public string GetTotalLaudoSISCSVConforme(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                // Each total is fetched by its own call; no total here is derived from the others.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoSISCSVConforme(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }

        // total de laudos SISCSV nao conformes do mes
        public string GetTotalLaudoSISCSVNaoConforme(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoSISCSVNaoConforme(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }

        // total de laudos TO do mes
        public string GetTotalLaudoTO(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                // The TO methods mirror the SISCSV ones and differ only in the TELRERA method they
                // call.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoTO(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }

        // total de laudos TO conformes do mes
        public string GetTotalLaudoTOConforme(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoTOConforme(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }

        // total de laudos TO nao conformes do mes
        public string GetTotalLaudoTONaoConforme(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetTotalLaudoTONaoConforme(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }

        // dados do grafico do dashboard
        public string GetDadosChartDashBoard(long empresa_id, string date)
        {
            string retorno = "";
            try
            {
                objDashBoard = new TELRERA.DASBOARD.DashBoard();
                // The chart data is serialized with whatever structure TELRERA returns; this layer
                // does not reshape it.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDashBoard.GetDadosChartDashBoard(empresa_id, date));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace); }
            return retorno;
        }
    }
}
