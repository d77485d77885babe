/*
 * Stores one crash report from a client app as a row holding the user id, the raw JSON text and
 * the current timestamp. It opens the connection inherited from DataBase and runs a
 * positional-parameter insert. It closes the connection in finally and does not catch errors, so
 * they reach the caller.
 */
using System;
using System.Data.OleDb;

namespace TELRERA.CRASHES
{
    /// <summary>
    /// RELATORIOS DE FALHA (CRASH) ENVIADOS PELOS APLICATIVOS CLIENTES
    /// </summary>
    public class CrashApp : DataBase
    {
        public void InsertCrashApp(long usuario_id, string json)
        {
            string SQL = "";
            try
            {
                SQL = "INSERT INTO tblECVMAX_CrashApp";
                SQL += " (usuario_id";
                SQL += " , crashApp_json";
                SQL += " , crashApp_dataCadastro)";
                SQL += " VALUES(?,?,?)";
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = usuario_id;
                CM.Parameters.Add("crashApp_json", OleDbType.VarChar).Value = json;
                CM.Parameters.Add("crashApp_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Zero rows inserted becomes an exception, which propagates after finally closes
                // the connection.
                if (CM.ExecuteNonQuery() == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR O RELATÓRIO DE FALHA DO APLICATIVO.");
            }
            finally
            {
                closeConnection();
            }
        }
    }
}
