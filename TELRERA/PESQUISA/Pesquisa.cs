/*
 * Searches two report tables, LaudoSISCSV and LaudoTO, for one company and returns the matching
 * rows as a single DataSet. GetPesquisaRapida builds one SQL text from two SELECTs that yield the
 * same seven columns (OS, LAUDO, TIPO, PLACA, PROPRIETARIO, DATA, STATUS), joins them with UNION
 * ALL and gives each half the same optional filters. Text filters pass through EscapeSql before
 * they are spliced in. Any failure is logged and the method returns null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TELRERA.PESQUISA
{
    /// <summary>
    /// Runs the assembled query through the inherited select method.
    /// </summary>
    public class Pesquisa : DataBase
    {
        /// <summary>
        /// GetPesquisaRapida
        /// </summary>
        /// <param name="empresa_id"></param>
        /// <param name="laudo_os"></param>
        /// <param name="placa"></param>
        /// <param name="proprietario"></param>
        public DataSet GetPesquisaRapida(Int64 empresa_id,
                                                     Int64 laudo_os,
                                                     string placa,
                                                     string proprietario)
        {
            string cmd = "";
            DataSet ds = null;
            
            try
            {
                              
                // The RIGHT JOIN below leaves the order code NULL for a report with no service
                // order, so the CASE turns it into 0 and OS is never NULL. For example, such a
                // report comes back with OS '0'.
                cmd = "SELECT CAST((CASE WHEN tblECVMAX_OrdemServico.ordemServico_codigo IS NULL THEN 0 ELSE tblECVMAX_OrdemServico.ordemServico_codigo END) AS VARCHAR) AS OS";
                cmd += " , CAST(tblECVMAX_LaudoSISCSV.laudoSISCSV_id AS VARCHAR) AS LAUDO";
                cmd += " , 'SISCSV' AS TIPO";
                // Hyphens are removed from the output, so a stored 'ABC-1234' is returned as
                // 'ABC1234'.
                cmd += " , REPLACE (tblECVMAX_Veiculo.veiculo_placa,'-','') AS PLACA";
                cmd += " , tblECVMAX_Proprietario.proprietario_nomeRazao AS PROPRIETARIO";
                // SQL Server styles 103 and 108 give dd/mm/yyyy and hh:mi:ss, so DATA is a single
                // text value joined by a space.
                cmd += " , (CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro, 103) + ' ' + CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro, 108)) AS DATA";
                cmd += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status AS STATUS";
                cmd += " FROM tblECVMAX_OrdemServico";
                // The RIGHT JOIN keeps every SISCSV report, including those without a matching
                // service order.
                cmd += " RIGHT JOIN tblECVMAX_LaudoSISCSV ON tblECVMAX_LaudoSISCSV.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                cmd += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_LaudoSISCSV.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                cmd += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_Veiculo.veiculo_id = tblECVMAX_LaudoSISCSV.veiculo_id";
                cmd += " WHERE tblECVMAX_LaudoSISCSV.empresa_id = " + empresa_id.ToString();


                // Zero means no filter. Otherwise the value is a prefix match against either the
                // order code or the report id, so 12 matches OS 12 or 123 and LAUDO 1205.
                if (laudo_os != 0)
                    cmd += " AND( CAST(tblECVMAX_OrdemServico.ordemServico_codigo AS VARCHAR) LIKE '" + laudo_os.ToString() + "%' OR " +
                    "CAST(tblECVMAX_LaudoSISCSV.laudoSISCSV_id AS VARCHAR) LIKE '" + laudo_os.ToString() + "%')";


                // Only the empty string skips this filter. The typed plate loses its hyphens
                // before the prefix LIKE.
                if (placa != "")
                    cmd += " AND tblECVMAX_Veiculo.veiculo_placa LIKE '" + EscapeSql(placa.Replace("-", "")) + "%'";

                if (proprietario != "")
                    cmd += " AND tblECVMAX_Proprietario.proprietario_nomeRazao LIKE '" + EscapeSql(proprietario) + "%'";

                // UNION ALL keeps duplicate rows, and it requires both SELECTs to list their
                // columns in the same order.
                cmd += " UNION ALL";

                cmd += " SELECT CAST((CASE WHEN tblECVMAX_OrdemServico.ordemServico_codigo IS NULL THEN 0 ELSE tblECVMAX_OrdemServico.ordemServico_codigo END) AS VARCHAR) AS OS";
                cmd += " , CAST(tblECVMAX_LaudoTO.laudoTO_id AS VARCHAR) AS LAUDO";
                // TIPO is looked up by a scalar subquery on the type table here, while the first
                // half uses the literal 'SISCSV'.
                cmd += " , (SELECT tipoVistoriaTO_nome FROM tblECVMAX_TipoVistoriaTO WHERE tipoVistoriaTO_id = tblECVMAX_LaudoTO.tipoVistoriaTO_id) AS TIPO";
                cmd += " , REPLACE(tblECVMAX_Veiculo.veiculo_placa,'-','') AS PLACA";
                cmd += " , tblECVMAX_Proprietario.proprietario_nomeRazao AS PROPRIETARIO";
                cmd += " , (CONVERT(CHAR(10), tblECVMAX_LaudoTO.laudoTO_dataCadastro, 103) + ' ' + CONVERT(CHAR(10), tblECVMAX_LaudoTO.laudoTO_dataCadastro, 108)) AS DATA";
                cmd += " , tblECVMAX_LaudoTO.laudoTO_status AS STATUS";
                cmd += " FROM tblECVMAX_OrdemServico";
                cmd += " RIGHT JOIN tblECVMAX_LaudoTO ON tblECVMAX_LaudoTO.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                cmd += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_LaudoTO.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                cmd += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_Veiculo.veiculo_id = tblECVMAX_LaudoTO.veiculo_id";
                cmd += " WHERE tblECVMAX_LaudoTO.empresa_id = " + empresa_id.ToString();

                // Each half of a UNION has its own WHERE, so all three filters are repeated for
                // the LaudoTO half.
                if (laudo_os != 0)
                    cmd += " AND(CAST(tblECVMAX_OrdemServico.ordemServico_codigo AS VARCHAR) LIKE '" + laudo_os.ToString() + "%' OR " +
                     "CAST(tblECVMAX_LaudoTO.laudoTO_id AS VARCHAR) LIKE '" + laudo_os.ToString() + "%')";

                if (placa != "")
                    cmd += " AND tblECVMAX_Veiculo.veiculo_placa LIKE '" + EscapeSql(placa.Replace("-", "")) + "%'";

                if (proprietario != "")
                    cmd += " AND tblECVMAX_Proprietario.proprietario_nomeRazao LIKE '" + EscapeSql(proprietario) + "%'";
                
                ds =  select(cmd);

            }
            catch(Exception ex)
            {
                // The caller sees null for every error, and the exception is logged with the
                // method name and namespace.
                ds = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Pesquisa).Namespace);
            }

            return ds;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal, turning a'b
        /// into a''b. A null value passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
