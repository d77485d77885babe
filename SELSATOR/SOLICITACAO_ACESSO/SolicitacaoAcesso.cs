/*
 * Wraps the TELRERA access-request class in two styles. InsertSolicitacaoAcesso and
 * VerificaSolicitacaoAcesso return LANREDOR.SolicitacaoAcesso objects for in-process callers such
 * as SoapHeader. The listing and status methods return JSON strings. When the backend call in the
 * object-returning pair throws, they return a new object carrying codigoResultado -1 and the
 * exception message, so callers test codigoResultado rather than catching. The string methods log
 * and return an empty string on failure. Each method makes a fresh backend object, so calls share
 * no state.
 */
using System;

namespace SELSATOR.SOLICITACAO_ACESSO
{
    public class SolicitacaoAcesso
    {
        private TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso objSolicitacao;

        /// <summary>
        /// Returns the backend's result on success. If the call throws, it returns a fresh object
        /// with codigoResultado -1 and the exception message, not the caller's input object.
        /// </summary>
        public LANREDOR.SolicitacaoAcesso InsertSolicitacaoAcesso(LANREDOR.SolicitacaoAcesso solicitacao)
        {
            LANREDOR.SolicitacaoAcesso retorno = solicitacao;
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = objSolicitacao.InsertSolicitacaoAcesso(solicitacao);
            }
            catch (Exception e)
            {
                retorno = new LANREDOR.SolicitacaoAcesso();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = e.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// ValidarSoapHeader treats any nonzero codigoResultado as an error, and -1 is what this
        /// method sets when the lookup throws.
        /// </summary>
        public LANREDOR.SolicitacaoAcesso VerificaSolicitacaoAcesso(string token)
        {
            LANREDOR.SolicitacaoAcesso retorno = null;
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = objSolicitacao.VerificaSolicitacaoAcesso(token);
            }
            catch (Exception e)
            {
                retorno = new LANREDOR.SolicitacaoAcesso();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = e.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace);
            }
            return retorno;
        }

        public string GetAllSolicitacoesAcesso()
        {
            string retorno = "";
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSolicitacao.GetAllSolicitacoesAcesso());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace); }
            return retorno;
        }

        public string GetSoliciacaoByID(long solicitacaoAcesso_id)
        {
            string retorno = "";
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSolicitacao.GetSoliciacaoByID(solicitacaoAcesso_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The status string goes to the backend unchanged. ValidarSoapHeader later accepts a token
        /// only when its stored status reads "A", ignoring case.
        /// </summary>
        public string SetStatusSolicitacaoAcesso(long solicitacao_id, string solicitacao_status)
        {
            string retorno = "";
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSolicitacao.SetStatusSolicitacaoAcesso(solicitacao_id, solicitacao_status));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Works like SetStatusSolicitacaoAcesso, but it also passes the imei value and calls a
        /// separate backend method.
        /// </summary>
        public string SetStatusSolicitacaoAcessoMobile(long solicitacao_id, string imei, string solicitacao_status)
        {
            string retorno = "";
            try
            {
                objSolicitacao = new TELRERA.SOLICITACAO_ACESSO.SolicitacaoAcesso();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSolicitacao.SetStatusSolicitacaoAcessoMobile(solicitacao_id, imei, solicitacao_status));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SolicitacaoAcesso).Namespace); }
            return retorno;
        }
    }
}
