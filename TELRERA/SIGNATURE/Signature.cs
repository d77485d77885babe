/*
 * Stores and reads signature requests in tblECVMAX_SolicitacaoSign, using the connection CN and
 * command CM inherited from DataBase. The insert and update methods open the connection, build CM
 * on CN with positional ? parameters, execute it and close the connection in finally. The read
 * methods go through select and map rows with ClsUtil.ToObject. Failures come back through
 * codigoResultado and descricaoResultado on the returned object, or as a null list from
 * GetAllSolicitacoesPendentes; only the two write methods log through Err.LogError.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ECVMAXWS_UTIL;
using System.Collections.Generic;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;

namespace TELRERA.SIGNATURE
{
    public class Signature : DataBase
    {
        public LANREDOR.SolicitacaoSign InsertSolicitacaoSign(LANREDOR.SolicitacaoSign sign)
        {
            var novoComando = "";
            long lRetAdd = 0;

            try
            {
                novoComando = "INSERT INTO tblECVMAX_SolicitacaoSign";
                novoComando += " (empresa_id";
                novoComando += " , usuario_id";
                novoComando += " , solicitacaoSign_situacao";
                novoComando += " , solicitacaoSign_dataCadastro)";
                // The trailing SELECT @@IDENTITY runs in the same batch, so ExecuteScalar returns
                // the identity value produced by this insert.
                novoComando += " VALUES(?,?,?,?);";
                novoComando += " SELECT @@IDENTITY AS 'Identity';";

                openConnection();

                CM = new OleDbCommand(novoComando, CN);

                // OleDb binds ? markers by position, so these Add calls must stay in the column
                // order of the INSERT; the empty names play no part.
                CM.Parameters.Add("", OleDbType.Numeric, 18).Value = sign.empresa_id;
                CM.Parameters.Add("", OleDbType.Numeric, 18).Value = sign.usuario_id;
                CM.Parameters.Add("", OleDbType.VarChar, 1).Value = sign.solicitacaoSign_situacao;
                // The current local time is passed as a string in the yyyy-MM-dd HH:mm:ss format.
                CM.Parameters.Add("", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                lRetAdd = Convert.ToInt64(CM.ExecuteScalar());

                // An identity of 0 counts as a failed insert; the error message appends the
                // request serialized as JSON.
                if (lRetAdd == 0)
                {
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO INSERIR SOLICITAÇÃO DE ASSINATURA." + JsonConvert.SerializeObject(sign));
                }

                sign.solicitacaoSign_id = lRetAdd;
            }
            catch (Exception ex)
            {
                sign.codigoResultado = -1;
                sign.descricaoResultado = ex.Message;

                //Gero o LOG do erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Signature).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return sign;
        }

        /// <summary>
        /// Rewrites empresa_id, usuario_id and situacao on the row whose id is in sign, leaving
        /// solicitacaoSign_dataCadastro unchanged. Zero affected rows, as with an id that has no
        /// row, becomes an error.
        /// </summary>
        public LANREDOR.SolicitacaoSign UpdateSolicitacaoSign(LANREDOR.SolicitacaoSign sign)
        {
            var updComando = "";
            int iRetAdd = 0;

            try
            {
                updComando = "UPDATE tblECVMAX_SolicitacaoSign";
                updComando += " SET empresa_id = ?";
                updComando += " , usuario_id = ?";
                updComando += " , solicitacaoSign_situacao = ?";
                updComando += " WHERE solicitacaoSign_id = " + sign.solicitacaoSign_id;

                openConnection();

                CM = new OleDbCommand(updComando, CN);

                CM.Parameters.Add("", OleDbType.Numeric, 18).Value = sign.empresa_id;
                CM.Parameters.Add("", OleDbType.Numeric, 18).Value = sign.usuario_id;
                CM.Parameters.Add("", OleDbType.VarChar, 1).Value = sign.solicitacaoSign_situacao;

                iRetAdd = CM.ExecuteNonQuery();

                if (iRetAdd == 0)
                {
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR SOLICITAÇÃO DE ASSINATURA." + JsonConvert.SerializeObject(sign));
                }
            }
            catch (Exception ex)
            {
                sign.codigoResultado = -1;
                sign.descricaoResultado = ex.Message;

                //Gero o LOG do erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Signature).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return sign;
        }

        /// <summary>
        /// Returns rows with situacao 'P' registered within the last few minutes. DATEDIFF(MINUTE)
        /// counts minute boundaries: a row from 10:00:59 checked at 10:02:01 gives 2 and is
        /// returned, while one from 10:00:00 checked at 10:03:00 gives 3 and is not. Any exception
        /// yields null.
        /// </summary>
        public List<LANREDOR.SolicitacaoSign> GetAllSolicitacoesPendentes()
        {
            List<LANREDOR.SolicitacaoSign> lstSignsPendentes = null;
            var selComando = "";
            DataSet dsRetorno = null;

            try
            {
                selComando = "SELECT solicitacaoSign_id";
                selComando += " ,empresa_id";
                selComando += " ,usuario_id";
                selComando += " ,solicitacaoSign_situacao";
                selComando += " ,solicitacaoSign_dataCadastro";
                selComando += " FROM tblECVMAX_SolicitacaoSign";
                selComando += " WHERE solicitacaoSign_situacao = 'P'";
                selComando += " AND DATEDIFF(MINUTE, solicitacaoSign_dataCadastro , getDate())< 3";

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("OPS! NENHUMA SOLICITACAO ENCONTRADA NO DATA CENTER.");
                }

                lstSignsPendentes = new List<LANREDOR.SolicitacaoSign>();

                for (int i = 0; i < dsRetorno.Tables["TBL"].Rows.Count; i++)
                {
                    lstSignsPendentes.Add(ClsUtil.ToObject<LANREDOR.SolicitacaoSign>(dsRetorno.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                lstSignsPendentes = null;
            }

            return lstSignsPendentes;
        }

        /// <summary>
        /// Rows[0] throws when no row has this id, and the catch then returns a new object carrying
        /// only the error fields.
        /// </summary>
        public LANREDOR.SolicitacaoSign GetSolicitacaoSignByID(long solicitacaoSign_id)
        {
            LANREDOR.SolicitacaoSign sign = null;
            var selComando = "";
            DataSet dsRetorno = null;

            try
            {
                selComando = "SELECT solicitacaoSign_id";
                selComando += " ,empresa_id";
                selComando += " ,usuario_id";
                selComando += " ,solicitacaoSign_situacao";
                selComando += " ,solicitacaoSign_dataCadastro";
                selComando += " FROM tblECVMAX_SolicitacaoSign";
                selComando += " WHERE solicitacaoSign_id = " + solicitacaoSign_id;

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("OPS! NENHUMA SOLICITACAO ENCONTRADA NO DATA CENTER.");
                }

                sign = ClsUtil.ToObject<LANREDOR.SolicitacaoSign>(dsRetorno.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                sign = new LANREDOR.SolicitacaoSign();
                sign.codigoResultado = -1;
                sign.descricaoResultado = ex.Message;
            }

            return sign;
        }
    }
}
