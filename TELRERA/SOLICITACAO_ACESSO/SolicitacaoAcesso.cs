/*
 * Manages access requests in tblECVMAX_SolicitacaoAcesso. It inserts them with a token, lists
 * those in status 'P' with their company data, changes their status, and looks one up by token or
 * by id. Writes open the inherited connection CN, run a parameterized command in CM and close the
 * connection in finally; reads go through select and ClsUtil.ToObject on the TBL table. On
 * failure, the insert and lookup methods return the request object with codigoResultado -1 and
 * descricaoResultado set, the status setters return false, and GetAllSolicitacoesAcesso returns
 * null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ECVMAXWS_UTIL;
using System.Collections.Generic;

namespace TELRERA.SOLICITACAO_ACESSO
{
    public class SolicitacaoAcesso : DataBase
    {
        /// <summary>
        /// Both date columns get the same current time, and the identity produced by the insert is
        /// written back into solicitacaoAcesso_id.
        /// </summary>
        public LANREDOR.SolicitacaoAcesso InsertSolicitacaoAcesso(LANREDOR.SolicitacaoAcesso solicitacao)
        {
            var novoComando = "";
            long iRetAdd = 0;

            try
            {
                novoComando = "INSERT INTO tblECVMAX_SolicitacaoAcesso";
                novoComando += " (empresa_id";
                novoComando += " ,solicitacaoAcesso_mac";
                novoComando += " ,solicitacaoAcesso_networking";
                novoComando += " ,solicitacaoAcesso_ip";
                novoComando += " ,solicitacaoAcesso_status";
                novoComando += " ,solicitacaoAcesso_token";
                novoComando += " ,solicitacaoAcesso_dataCadastro";
                novoComando += " ,solicitacaoAcesso_dataModificacao)";
                novoComando += " VALUES(?,?,?,?,?,?,?,?);";
                // ExecuteScalar returns this value, the identity generated for the new row.
                novoComando += " SELECT @@IDENTITY AS 'IDENTITY';";

                openConnection();

                CM = new OleDbCommand(novoComando, CN);

                // The parameter names are only labels: with ? placeholders OleDb matches
                // parameters by position, so these calls must follow the column list above.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = solicitacao.empresa_id;
                CM.Parameters.Add("solicitacaoAcesso_mac", OleDbType.VarChar).Value = solicitacao.solicitacaoAcesso_mac;
                CM.Parameters.Add("solicitacaoAcesso_networking", OleDbType.VarChar).Value = solicitacao.solicitacaoAcesso_networking;
                CM.Parameters.Add("solicitacaoAcesso_ip", OleDbType.VarChar).Value = solicitacao.solicitacaoAcesso_ip;
                CM.Parameters.Add("solicitacaoAcesso_status", OleDbType.VarChar).Value = solicitacao.solicitacaoAcesso_status;
                CM.Parameters.Add("solicitacaoAcesso_token", OleDbType.VarChar).Value = solicitacao.solicitacaoAcesso_token;
                CM.Parameters.Add("solicitacaoAcesso_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                CM.Parameters.Add("solicitacaoAcesso_dataModificacao", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                iRetAdd = Convert.ToInt64(CM.ExecuteScalar());

                // An identity of 0 counts as failure.
                if (iRetAdd == 0)
                {
                    throw new Exception("Ocorreu um problema ao salvar solicitação de acesso no servidor.");
                }

                solicitacao.solicitacaoAcesso_id = iRetAdd;
            }
            catch (Exception ex)
            {
                iRetAdd = 0;

                // A null request makes the first parameter line throw; the catch then creates an
                // object so the error can still be returned.
                if (solicitacao == null) solicitacao = new LANREDOR.SolicitacaoAcesso();

                solicitacao.codigoResultado = -1;
                solicitacao.descricaoResultado = ex.Message;
            }
            finally
            {
                closeConnection();
            }

            return solicitacao;
        }

        /// <summary>
        /// Only requests with status 'P' are returned, and the INNER JOIN drops any whose
        /// empresa_id has no row in tblECVMAX_Empresa. Each row also carries empresa_cnpj and
        /// empresa_razao for ToObject to map. Any exception yields null.
        /// </summary>
        public List<LANREDOR.SolicitacaoAcesso> GetAllSolicitacoesAcesso()
        {
            var selComando = "";
            DataSet dsRetorno = null;
            List<LANREDOR.SolicitacaoAcesso> lstSolicitacao = null;

            try
            {
                selComando = "SELECT tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_id";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_mac";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_networking";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_ip";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_status";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_dataCadastro";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_dataModificacao";
                selComando += " , tblECVMAX_Empresa.empresa_id";
                selComando += " , tblECVMAX_Empresa.empresa_cnpj";
                selComando += " , tblECVMAX_Empresa.empresa_razao";
                selComando += " FROM tblECVMAX_SolicitacaoAcesso ";
                selComando += " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_SolicitacaoAcesso.empresa_id = tblECVMAX_Empresa.empresa_id";
                selComando += " WHERE tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_status = 'P'";

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("Nenhum solicitacao pendente encontrada no servidor.");
                }

                lstSolicitacao = new List<LANREDOR.SolicitacaoAcesso>();

                for (int i = 0; i < dsRetorno.Tables["TBL"].Rows.Count; i++)
                {
                    lstSolicitacao.Add(ClsUtil.ToObject<LANREDOR.SolicitacaoAcesso>(dsRetorno.Tables["TBL"].Rows[i]));
                }


            }
            catch (Exception ex)
            {
                lstSolicitacao = null;
            }

            return lstSolicitacao;
        }

        /// <summary>
        /// Sets the status and stamps solicitacaoAcesso_dataModificacao with the current time for
        /// one request id. Returns false on any exception, including zero affected rows when the id
        /// does not exist; the error message is not passed on.
        /// </summary>
        public bool SetStatusSolicitacaoAcesso(long solicitacao_id, string solicitacao_status)
        {
            var updComando = "";
            int iRetAdd = 0;
            bool bReturn = true;

            try
            {
                updComando = "UPDATE tblECVMAX_SolicitacaoAcesso SET";
                updComando += " solicitacaoAcesso_status = ?";
                updComando += " ,solicitacaoAcesso_dataModificacao = ?";
                updComando += " WHERE solicitacaoAcesso_id = " + solicitacao_id;

                openConnection();

                CM = new OleDbCommand(updComando, CN);

                CM.Parameters.Add("solicitacaoAcesso_status", OleDbType.VarChar).Value = solicitacao_status;
                CM.Parameters.Add("solicitacaoAcesso_dataModificacao", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                iRetAdd = CM.ExecuteNonQuery();

                if (iRetAdd == 0)
                {
                    throw new Exception("Ocorreu um problema ao salvar atualizar solicitação de acesso no servidor.");
                }
            }
            catch (Exception ex)
            {
                bReturn = false;
            }
            finally
            {
                closeConnection();
            }

            return bReturn;
        }

        /// <summary>
        /// Works like SetStatusSolicitacaoAcesso but also overwrites solicitacaoAcesso_mac with the
        /// imei argument. The three parameters bind by position in the order status, mac, date.
        /// </summary>
        public bool SetStatusSolicitacaoAcessoMobile(long solicitacao_id, string imei, string solicitacao_status)
        {
            var updComando = "";
            int iRetAdd = 0;
            bool bReturn = true;

            try
            {
                updComando = "UPDATE tblECVMAX_SolicitacaoAcesso SET";
                updComando += " solicitacaoAcesso_status = ?";
                updComando += " ,solicitacaoAcesso_mac = ?";
                updComando += " ,solicitacaoAcesso_dataModificacao = ?";
                updComando += " WHERE solicitacaoAcesso_id = " + solicitacao_id;

                openConnection();

                CM = new OleDbCommand(updComando, CN);

                CM.Parameters.Add("solicitacaoAcesso_status", OleDbType.VarChar).Value = solicitacao_status;
                CM.Parameters.Add("solicitacaoAcesso_mac", OleDbType.VarChar).Value = imei;
                CM.Parameters.Add("solicitacaoAcesso_dataModificacao", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                iRetAdd = CM.ExecuteNonQuery();

                if (iRetAdd == 0)
                {
                    throw new Exception("Ocorreu um problema ao salvar atualizar solicitação de acesso no servidor.");
                }
            }
            catch (Exception ex)
            {
                bReturn = false;
            }
            finally
            {
                closeConnection();
            }

            return bReturn;
        }

        /// <summary>
        /// TOP 1 with ORDER BY id descending picks the newest request carrying this token when
        /// several share it. A null token is searched as an empty string.
        /// </summary>
        public LANREDOR.SolicitacaoAcesso VerificaSolicitacaoAcesso(string token)
        {
            var selComando = "";
            DataSet dsRetorno = null;
            LANREDOR.SolicitacaoAcesso solicitacaoRetorno = null;

            try
            {
                selComando = "SELECT TOP 1 solicitacaoAcesso_id";
                selComando += " ,empresa_id";
                selComando += " ,solicitacaoAcesso_mac";
                selComando += " ,solicitacaoAcesso_networking";
                selComando += " ,solicitacaoAcesso_ip";
                selComando += " ,solicitacaoAcesso_status";
                selComando += " ,solicitacaoAcesso_token";
                selComando += " ,solicitacaoAcesso_dataCadastro";
                selComando += " ,solicitacaoAcesso_dataModificacao";
                selComando += " FROM tblECVMAX_SolicitacaoAcesso";
                selComando += " WHERE solicitacaoAcesso_token = '" + (token ?? "").Replace("'", "''") + "'";
                selComando += " ORDER BY solicitacaoAcesso_id DESC";

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("Nenhuma solicitacao encontrada");
                }

                // No matching row makes Rows[0] throw, which the catch turns into an error object.
                solicitacaoRetorno = ClsUtil.ToObject<LANREDOR.SolicitacaoAcesso>(dsRetorno.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                if (solicitacaoRetorno == null) solicitacaoRetorno = new LANREDOR.SolicitacaoAcesso();

                solicitacaoRetorno.codigoResultado = -1;
                solicitacaoRetorno.descricaoResultado = ex.Message;
            }

            return solicitacaoRetorno;
        }

        /// <summary>
        /// The join with tblECVMAX_Empresa means a request whose company row is missing ends in the
        /// error result, the same as an unknown id. Unlike the pending list, there is no status
        /// filter.
        /// </summary>
        public LANREDOR.SolicitacaoAcesso GetSoliciacaoByID(long solicitacaoAcesso_id)
        {
            var selComando = "";
            DataSet dsRetorno = null;
            LANREDOR.SolicitacaoAcesso solicitacaoRetorno = null;

            try
            {
                selComando = "SELECT tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_id";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_mac";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_networking";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_ip";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_status";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_dataCadastro";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_dataModificacao";
                selComando += " , tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_token";
                selComando += " , tblECVMAX_Empresa.empresa_id";
                selComando += " , tblECVMAX_Empresa.empresa_cnpj";
                selComando += " , tblECVMAX_Empresa.empresa_razao";
                selComando += " FROM tblECVMAX_SolicitacaoAcesso ";
                selComando += " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_SolicitacaoAcesso.empresa_id = tblECVMAX_Empresa.empresa_id";
                selComando += " WHERE tblECVMAX_SolicitacaoAcesso.solicitacaoAcesso_id = " + solicitacaoAcesso_id;

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("Nenhum solicitacao pendente encontrada no servidor.");
                }

                solicitacaoRetorno = ClsUtil.ToObject<LANREDOR.SolicitacaoAcesso>(dsRetorno.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                if (solicitacaoRetorno == null) solicitacaoRetorno = new LANREDOR.SolicitacaoAcesso();

                solicitacaoRetorno.codigoResultado = -1;
                solicitacaoRetorno.descricaoResultado = ex.Message;
            }

            return solicitacaoRetorno;
        }

    }
}
