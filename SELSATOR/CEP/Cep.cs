/*
 * Looks up a CEP over HTTP JSON and returns the address as JSON text. The reply is deserialized
 * into ConsultaCEP and serialized again, so the output takes that type's shape. Any failure is
 * logged and yields an empty string.
 */
using System;
using System.Net;
using System.Text;

namespace SELSATOR.CEP
{
    /// <summary>
    /// CONSULTA DO ENDERECO DE UM CEP (HTTP JSON, ENDERECO DO SERVICO EM [CEP] URL DO filecnfg.ini)
    /// </summary>
    public class Cep
    {
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "CEP", "URL");

        public string getEnderecoByCep(string cep)
        {
            string retorno = "";
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // The cep is escaped before it is appended to the query string.
                    retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.ConsultaCEP>(client.DownloadString(URL + "?cep=" + Uri.EscapeDataString(cep))));
                }
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cep).Namespace); }
            return retorno;
        }
    }
}
