/*
 * Exposes signature-request storage and lookup as JSON calls. Inserts and updates deserialize a
 * LANREDOR.SolicitacaoSign from the incoming string, while reads take no input or an id. Each
 * method creates its own TELRERA.SIGNATURE.Signature, calls it and serializes the result. The
 * shared field is overwritten at the start of every method, so no state carries between calls. Any
 * exception is logged with the method name and namespace, and the method then returns an empty
 * string instead of JSON.
 */
using System;

namespace SELSATOR.SIGNATURE
{
    public class SignatureDocument
    {
        private TELRERA.SIGNATURE.Signature objSignature;

        // inserir solicitacao de assinatura (json de LANREDOR.SolicitacaoSign)
        public string InsertSolicitacaoSign(string json)
        {
            string retorno = "";
            try
            {
                objSignature = new TELRERA.SIGNATURE.Signature();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSignature.InsertSolicitacaoSign(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.SolicitacaoSign>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SignatureDocument).Namespace); }
            return retorno;
        }

        // atualizar solicitacao de assinatura
        public string UpdateSolicitacaoSign(string json)
        {
            string retorno = "";
            try
            {
                objSignature = new TELRERA.SIGNATURE.Signature();
                // Takes the same JSON shape as InsertSolicitacaoSign; the two differ only in which
                // backend method receives the object.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSignature.UpdateSolicitacaoSign(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.SolicitacaoSign>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SignatureDocument).Namespace); }
            return retorno;
        }

        // solicitacoes pendentes
        public string GetAllSolicitacoesPendentes()
        {
            string retorno = "";
            try
            {
                objSignature = new TELRERA.SIGNATURE.Signature();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSignature.GetAllSolicitacoesPendentes());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SignatureDocument).Namespace); }
            return retorno;
        }

        // solicitacao de assinatura por id
        public string GetSolicitacaoSignById(long solicitacaoSign_id)
        {
            string retorno = "";
            try
            {
                objSignature = new TELRERA.SIGNATURE.Signature();
                // The id goes straight to the backend's GetSolicitacaoSignByID with no range check
                // in this layer, so zero or negative ids are passed on as they are.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objSignature.GetSolicitacaoSignByID(solicitacaoSign_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SignatureDocument).Namespace); }
            return retorno;
        }
    }
}
