/*
 * Provides a base class that runs SELECT statements over OLE DB with the SQLOLEDB provider, using
 * connection settings read from the DATABASE section of filecnfg.ini when an instance is created.
 * The select method opens a fresh connection through openConnection, fills a DataSet table named
 * "TBL", and then releases everything through closeConnection. Any failure is logged through
 * Err.LogError and turned into a null result rather than an exception. The connection, command and
 * adapter are shared protected fields, so calls on one instance must not overlap, because each
 * call replaces and disposes the same three objects.
 */
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data;
using System.Data.OleDb;

namespace TELRERA
{
    /// <summary>
    /// CLASSE RESPONSAVEL POR HERDA AS FUNCIONALIDADES DE CONEXÃO E CONSULTA COM O BANCO DE DADOS
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// CN is replaced on every openConnection call and set back to null by closeConnection, so
        /// it is null between queries.
        /// </summary>
        protected OleDbConnection CN = null;
        protected OleDbCommand CM = null;
        protected OleDbDataAdapter DA = null;

        /// <summary>
        /// These initializers run at construction, so each new instance reads the INI file again.
        /// </summary>
        private string SERVER = ECVMAXWS_UTIL.INI.FileIni.IniReadValue((ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini"), "DATABASE", "SERVER");
        private string DATABASE = ECVMAXWS_UTIL.INI.FileIni.IniReadValue((ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini"), "DATABASE", "DATABASE");
        private string USER = ECVMAXWS_UTIL.INI.FileIni.IniReadValue((ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini"), "DATABASE", "USER");
        /// <summary>
        /// The PASSWORD value passes through Cryptography.Decrypt before use, so the INI file holds
        /// it in the form that Decrypt expects.
        /// </summary>
        private string PASSWORDS = ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(ECVMAXWS_UTIL.INI.FileIni.IniReadValue((ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + @"\filecnfg.ini"), "DATABASE", "PASSWORD"));
        /// <summary>
        /// TIMEOUT is inserted as written into the Connect Timeout part of the connection string.
        /// </summary>
        private string TIMEOUT = ECVMAXWS_UTIL.INI.FileIni.IniReadValue((ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini"), "DATABASE", "TIMEOUT");

        private string strConnection = "";

        /// <summary>
        /// MÉTODO RESPONSAVEL POR FAZER CONSULTA COM O BANCO DE DADOS
        /// </summary>
        /// <param name="sql">SELECT A SER EXECUTADO</param>
        /// <returns>JOGA O RESULTADO DO DATASET</returns>
        protected DataSet select(string sql)
        {
            DataSet DS = new DataSet();
            try
            {
                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                // The results go into a table named "TBL", and callers look the table up by that
                // name.
                DA.Fill(DS, "TBL");
                closeConnection();
                if (DS == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR ITENS NO DATA CENTER.");
                if (!DS.Tables.Contains("TBL")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR ITENS NO DATA CENTER.");
                // An empty result is treated as an error, so a query that finds no rows returns
                // null, just like a query that fails, and callers cannot tell the two apart.
                if (DS.Tables["TBL"].Rows.Count == 0) throw new Exception("OPS! NEHUM ITEM ENCONTRADO NO DATA CENTER.\nSQL:" + sql);
            }
            catch (Exception xe)
            {
                Err.LogError(xe, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DataBase).Namespace);
                // The close on the success path is skipped when an exception occurs, so the
                // connection is closed here. A second call is harmless because CN is already null
                // by then.
                closeConnection();
                DS = null;
            }
            return DS;
        }

        /// <summary>
        /// MÉTODO RESPONSAVEL POR ABRIR UMA CONEXÃO COM O BANCO DE DADOS
        /// </summary>
        /// <returns>RETORNA UM BOOLEANO INFORMANDO SE A CONEXÃO FOI ESTABELECIDA</returns>
        protected bool openConnection()
        {
            bool ret = true;
            try
            {
                strConnection = "Provider=SQLOLEDB.1;Password=" + PASSWORDS + ";Persist Security Info=True;User ID=" + USER + ";Initial Catalog=" + DATABASE + ";Data Source=" + SERVER + ";Connect Timeout=" + TIMEOUT + ";";
                // Any earlier connection is closed and dropped first, so each call starts from a
                // new connection built from the current settings.
                if (CN != null)
                {
                    if (CN.State != ConnectionState.Closed)
                    {
                        CN.Close();
                        CN.Dispose();
                    }
                    CN = null;
                }
                CN = new OleDbConnection(strConnection);
                CN.Open();
            }
            catch (Exception xe)
            {
                // Errors are logged and reported as false instead of being thrown.
                ret = false;
                Err.LogError(xe, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DataBase).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// MÉTODO RESPONSAVEL POR FECHAR UMA CONEXÃO COM O BANCO DE DADOS
        /// </summary>
        protected void closeConnection()
        {
            try
            {
                if (CN != null)
                {
                    if (CN.State != ConnectionState.Closed)
                    {
                        CN.Close();
                        CN.Dispose();
                    }
                    CN = null;
                }
                // The command and adapter are disposed after the connection is released, and both
                // fields are reset to null.
                if (CM != null)
                    CM.Dispose();
                if (DA != null)
                    DA.Dispose();
                CM = null;
                DA = null;
            }
            catch (Exception xe)
            {
                Err.LogError(xe, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DataBase).Namespace);
            }
        }
    }
}
