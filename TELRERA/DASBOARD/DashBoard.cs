/*
 * Produces monthly dashboard figures for a company from two report tables, tblDORROVO_LaudoSISCSV
 * and tblDORROVO_LaudoTO, through the select helper inherited from DataBase. Each counting method
 * builds one COUNT query filtered by company, by status 'N', 'I' or both, and by the year-month of
 * the registration date. It returns the count, or 0 on failure. GetDadosChartDashBoard merges both
 * sources into one list of name and total pairs. Every method repeats the same month filter, so
 * the date argument must use the same text form in all of them.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;

namespace TELRERA.DASBOARD
{
    public class DashBoard : DataBase
    {
        /// <summary>
        /// Doubles each single quote so the date text cannot close its SQL literal early; null
        /// becomes an empty string and then matches no month.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        public long GetTotalLaudoSISCSV(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoSISCSV_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoSISCSV";
                query += " WHERE laudoSISCSV_status IN('N', 'I')";
                query += " AND empresa_id = " + empresa_id;
                // Style 121 renders the date as yyyy-mm-dd hh:mi:ss.mmm, and CHAR(7) keeps the
                // first seven characters, yyyy-mm. The date must therefore be a four-digit year, a
                // hyphen and a two-digit month. Any other form matches nothing, and the count is
                // 0.
                query += " AND CONVERT(CHAR(7), laudoSISCSV_dataCadastro,121) = '" + EscapeSql(date) + "'";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                // COUNT without GROUP BY always yields exactly one row, so Rows[0] exists even
                // when no report matches.
                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception ex)
            {
                retorno = 0;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace);
            }

            return retorno;
        }

        public long GetTotalLaudoSISCSVConforme(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoSISCSV_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoSISCSV";
                query += " WHERE laudoSISCSV_status = 'N'";
                query += " AND empresa_id = " + empresa_id;
                query += " AND CONVERT(CHAR(7), laudoSISCSV_dataCadastro,121) = '" + EscapeSql(date) + "'";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception ex)
            {
                retorno = 0;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace);
            }

            return retorno;
        }

        public long GetTotalLaudoSISCSVNaoConforme(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoSISCSV_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoSISCSV";
                query += " WHERE laudoSISCSV_status = 'I'";
                query += " AND empresa_id = " + empresa_id;
                query += " AND CONVERT(CHAR(7), laudoSISCSV_dataCadastro,121) = '" + EscapeSql(date) + "'";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception)
            {
                // This catch does not log, so a failure here shows up only as a 0 total.
                retorno = 0;
            }

            return retorno;
        }

        /// <summary>
        /// Applies the same status and month rules as the SISCSV totals, but to tblDORROVO_LaudoTO.
        /// </summary>
        public long GetTotalLaudoTO(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoTO_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoTO";
                query += " WHERE empresa_id = " + empresa_id;
                query += " AND laudoTO_status IN('N', 'I')";
                query += " AND CONVERT(CHAR(7), laudoTO_dataCadastro,121) = '" + EscapeSql(date) + "'";               

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception ex)
            {
                retorno = 0;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace);
            }

            return retorno;

        }

        public long GetTotalLaudoTOConforme(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoTO_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoTO";
                query += " WHERE empresa_id = " + empresa_id;
                query += " AND laudoTO_status ='N'";
                query += " AND CONVERT(CHAR(7), laudoTO_dataCadastro,121) = '" + EscapeSql(date) + "'";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception ex)
            {
                retorno = 0;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace);
            }

            return retorno;
        }

        public long GetTotalLaudoTONaoConforme(long empresa_id, string date)
        {
            long retorno = 0;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoTO_id) AS TOTAL";
                query += " FROM tblDORROVO_LaudoTO";
                query += " WHERE empresa_id = " + empresa_id;
                query += " AND laudoTO_status = 'I'";
                query += " AND CONVERT(CHAR(7), laudoTO_dataCadastro,121) = '" + EscapeSql(date) + "'";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEA AO BUSCAR TOTAL NO DATA CENTER");

                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"]);
            }
            catch (Exception)
            {
                // As in the SISCSV non-conforming total, failures are not logged and surface only
                // as 0.
                retorno = 0;
            }

            return retorno;
        }

        /// <summary>
        /// Each list entry is mapped from the columns total and nome. The result is null when
        /// select returns null or any step throws.
        /// </summary>
        public List<ChartDashBoard> GetDadosChartDashBoard(long empresa_id, string date)
        {
            List<ChartDashBoard> retorno = null;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT COUNT(laudoSISCSV_id) AS total";
                query += " , 'SISCSV' AS nome";
                query += " FROM tblDORROVO_LaudoSISCSV";
                query += " WHERE laudoSISCSV_status IN('N', 'I')";
                query += " AND empresa_id = " + empresa_id;
                query += " AND CONVERT(CHAR(7), laudoSISCSV_dataCadastro,121) = '" + EscapeSql(date) + "'";

                // UNION ALL keeps every row. The SISCSV branch gives a single row even when its
                // count is 0. The TO branch gives one row per inspection type name that has
                // matching reports, and none otherwise. For 5 SISCSV reports and two TO types with
                // 2 and 1 reports, the result is three rows: 5 under SISCSV, then 2 and 1 under
                // the type names.
                query += " UNION ALL";
                query += " SELECT COUNT(tblDORROVO_LaudoTO.laudoTO_id) AS total";
                query += " , tblDORROVO_TipoVistoriaTO.tipoVistoriaTO_nome AS nome";
                query += " FROM tblDORROVO_LaudoTO";
                // The inner join leaves out TO reports whose tipoVistoriaTO_id has no row in
                // tblDORROVO_TipoVistoriaTO. The chart's TO totals can therefore add up to less
                // than GetTotalLaudoTO.
                query += " INNER JOIN tblDORROVO_TipoVistoriaTO ON tblDORROVO_LaudoTO.tipoVistoriaTO_id = tblDORROVO_TipoVistoriaTO.tipoVistoriaTO_id";
                query += " WHERE empresa_id = " + empresa_id;
                query += " AND laudoTO_status IN('N', 'I')";
                query += " AND CONVERT(CHAR(7), laudoTO_dataCadastro,121) = '" + EscapeSql(date) + "'";
                // Grouping by name merges types that share a name into one row. There is no ORDER
                // BY, so the row order is left to the database.
                query += " GROUP BY tblDORROVO_TipoVistoriaTO.tipoVistoriaTO_nome";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO CHART.");

                retorno = new List<ChartDashBoard>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    retorno.Add(ClsUtil.ToObject<ChartDashBoard>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                retorno = null;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DashBoard).Namespace);
            }

            return retorno; 
        }
    }
}
