/*
 * Writes one audit row per call into tblECVMAX_LogTransacao. The row holds the log type, user,
 * description, current timestamp, and report type and number. Failures, including zero rows
 * inserted, are only logged through Err.LogError and never reach the caller, so callers cannot
 * tell whether the row was stored.
 */
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.LOGS
{
    /// <summary>
    /// LOG DE TRANSACOES (AUDITORIA) DOS LAUDOS E USUARIOS
    /// </summary>
    public class Logs : DataBase
    {
        public void SalvarLogTransacao(long tipoLog_id, long usuario_id, string descricao, long tipolaudo, long numeroLaudo)
        {
            string SQL = "";
            try
            {
                SQL = "INSERT INTO tblECVMAX_LogTransacao";
                SQL += " (tipoLog_id";
                SQL += " , usuario_id";
                SQL += " , logTransacao_descricao";
                SQL += " , logTransacao_dataCadastro";
                SQL += " , tipolaudo";
                SQL += " , numeroLaudo)";
                SQL += " VALUES(?,?,?,?,?,?)";
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("tipoLog_id", OleDbType.Numeric, 18).Value = tipoLog_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = usuario_id;
                // The six parameters bind by position, so they must stay in the same order as the
                // column list. The description is declared as VarChar 500 and the timestamp is
                // sent as a yyyy-MM-dd HH:mm:ss string.
                CM.Parameters.Add("logTransacao_descricao", OleDbType.VarChar, 500).Value = descricao;
                CM.Parameters.Add("logTransacao_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                CM.Parameters.Add("tipolaudo", OleDbType.Numeric, 18).Value = tipolaudo;
                CM.Parameters.Add("numeroLaudo", OleDbType.Numeric, 18).Value = numeroLaudo;
                if (CM.ExecuteNonQuery() == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR O LOG DE TRANSAÇÃO.");
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Logs).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }
    }
}
