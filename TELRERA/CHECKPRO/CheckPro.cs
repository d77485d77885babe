/*
 * Stores and looks up vehicle query results as JSON text in tblDORROVO_ConsultaCheckPro, using the
 * connection helpers, command field and select method inherited from DataBase. SalvarDadosConsulta
 * writes one row through a parameterized insert. GetConsultaRealizadaByPlacaChassi later returns
 * the stored JSON for a recent row matching the plate or the chassis. Both methods catch every
 * exception and report failure only through their return value: false or an empty string.
 */
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data.OleDb;

namespace TELRERA.CHECKPRO
{
    public class CheckPro : DataBase
    {
        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil and stays inside its quoted SQL
        /// literal; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        public bool SalvarDadosConsulta(string protocolo, string placa, string chassi, string json)
        {
            bool retorno = true;
            string query = "";
            int exec = 0;

            try
            {
                query = "INSERT INTO tblDORROVO_ConsultaCheckPro";
                query += " (consultaCheckPro_protocolo";
                query += " , consultaCheckPro_placa";
                query += " , consultaCheckPro_chassi";
                query += " , consultaCheckPro_json)";
                query += " VALUES(?,?,?,?)";

                this.openConnection();

                CM = new System.Data.OleDb.OleDbCommand(query, this.CN);
                CM.Parameters.Add("consultaCheckPro_protocolo", System.Data.OleDb.OleDbType.VarChar, 50).Value = protocolo;
                CM.Parameters.Add("consultaCheckPro_placa", System.Data.OleDb.OleDbType.VarChar, 10).Value = placa;
                CM.Parameters.Add("consultaCheckPro_chassi", System.Data.OleDb.OleDbType.VarChar, 50).Value = chassi;
                // OleDb binds ? placeholders by position, not by name, so these four Add calls
                // must stay in the column-list order. A null json throws here on json.Length,
                // which is caught and returned as false.
                CM.Parameters.Add("consultaCheckPro_json", System.Data.OleDb.OleDbType.LongVarChar, json.Length).Value = json;

                exec = CM.ExecuteNonQuery();
                if (exec == 0)
                    throw new Exception("OCORREU UM ERRO AO SALVAR CONSULTA NA BASE.");
            }
            catch (Exception)
            {
                // This catch does not log, so the cause of a failed save is lost.
                retorno = false;
            }
            finally
            {
                this.closeConnection();
            }

            return retorno;
        }

        public string GetConsultaRealizadaByPlacaChassi(string placa, string chassi)
        {
            string retorno = "";
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT consultaCheckPro_json";
                query += " FROM tblDORROVO_ConsultaCheckPro";
                query += " WHERE(consultaCheckPro_placa = '" + EscapeSql(placa) + "'";
                query += " OR consultaCheckPro_chassi = '" + EscapeSql(chassi) + "')";
                // DATEDIFF counts day boundaries crossed, so a row registered 19 boundaries before
                // today matches and one at 20 does not.
                query += " AND DATEDIFF(DAY, consultaCheckPro_dataCadastro , GetDate()) < 20; ";

                ds = select(query);
                if (ds == null)
                    throw new Exception("OCORREU UM ERRO AO BUSCAR DADOS DA CONSULTA.");

                if (ds.Tables["TBL"].Rows.Count == 0)
                    throw new Exception("OCORREU UM ERRO AO BUSCAR DADOS DA CONSULTA.");

                // With no ORDER BY, when several recent rows match, which one comes first is left
                // to the database.
                retorno = ds.Tables["TBL"].Rows[0]["consultaCheckPro_json"].ToString();
            }
            catch (Exception )
            {
                retorno = "";
            }

            return retorno;
        }
    }
}
