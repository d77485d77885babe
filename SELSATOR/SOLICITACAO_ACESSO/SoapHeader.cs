/*
 * Accepts a SOAP caller only when its client_token, looked up through SolicitacaoAcesso, has
 * status "A". Every failure path, including a missing header, logs the error and returns false.
 */
using System;

namespace SELSATOR.SOLICITACAO_ACESSO
{
    public class SoapHeader
    {
        private SolicitacaoAcesso objSolicitacao;

        // credenciais do cabecalho SOAP: o client_token tem de ser o token de uma solicitacao de acesso aprovada ("A")
        public bool ValidarSoapHeader(LANREDOR.SoapHeaderHelp soapHeader, string userAgent)
        {
            bool retorno = false;
            try
            {
                if (soapHeader == null || string.IsNullOrEmpty(soapHeader.client_token))
                    throw new Exception("Credenciais não informadas.");

                objSolicitacao = new SolicitacaoAcesso();
                LANREDOR.SolicitacaoAcesso solicitacao = objSolicitacao.VerificaSolicitacaoAcesso(soapHeader.client_token);

                // VerificaSolicitacaoAcesso reports its own failures as codigoResultado -1, so any
                // nonzero code is rethrown here to reach the same log-and-false path. A null
                // lookup result would also throw here and end as false.
                if (solicitacao.codigoResultado != 0)
                    throw new Exception(solicitacao.descricaoResultado);

                // A null status becomes empty, and the comparison is on the upper-cased value, so
                // "a" passes as well as "A".
                retorno = (solicitacao.solicitacaoAcesso_status ?? "").ToUpper() == "A";
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SoapHeader).Namespace); }
            return retorno;
        }
    }
}
