/*
 * Exposes owner operations as string-in, string-out methods. Each method puts a fresh TELRERA
 * owner object in the shared field, calls the matching operation, and turns the
 * LANREDOR.Proprietario result into JSON through ECVMAXWS_UTIL. Exceptions are logged and not
 * rethrown.
 */
using System;

namespace SELSATOR
{
    namespace PROPRIETARIO
    {
        public class Proprietario
        {

            private TELRERA.PROPRIETARIO.Proprietario objProprietario = null;
            /// <summary>
            /// The incoming JSON is turned into an object and passed to TELRERA for saving; the
            /// object TELRERA returns, not the input, is what gets serialized back.
            /// </summary>
            public string salvarDadosProprietario(string json)
            {
                // Stays empty if parsing, saving or serializing throws, so callers must check for
                // an empty string rather than catch.
                string strRetorno = "";
                try
                {
                    objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                    LANREDOR.Proprietario proprietario = ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Proprietario>(json);
                    proprietario = objProprietario.salvarDadosProprietario(proprietario);
                    strRetorno = ECVMAXWS_UTIL.JSON.Convert.toJson(proprietario);
                }
                catch (Exception e)
                {
                    ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
                }

                return strRetorno;
            }

            /// <summary>
            /// Looks up an owner by document number and serializes whatever comes back, without
            /// checking that an owner was found.
            /// </summary>
            public string getProprietatioByDoc(long doc)
            {
                string strRetorno = "";
                try
                {
                    objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                    LANREDOR.Proprietario proprietario = objProprietario.getProprietarioByDoc(doc);
                    strRetorno = ECVMAXWS_UTIL.JSON.Convert.toJson(proprietario);
                }
                catch (Exception e)
                {
                    ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
                }
                return strRetorno;
            }


            /// <summary>
            /// Same flow as the document lookup, but keyed by the owner id.
            /// </summary>
            public string getProprietarioById(long proprietario_id)
            {
                string strRetorno = "";
                try
                {
                    objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                    LANREDOR.Proprietario proprietario = objProprietario.getProprietarioById(proprietario_id);
                    strRetorno = ECVMAXWS_UTIL.JSON.Convert.toJson(proprietario);
                }
                catch (Exception e)
                {
                    ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
                }
                return strRetorno;
            }
        }
    }
}
