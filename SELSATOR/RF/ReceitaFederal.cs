/*
 * Returns the CNPJ lookup as JSON in either case. On success it returns the deserialized
 * LANREDOR.Empresa; on failure it returns a new one with codigoResultado -1 and the exception
 * message.
 */
using System;
using System.Net;
using System.Text;

namespace SELSATOR.RF
{
    /// <summary>
    /// CONSULTA DOS DADOS DE UM CNPJ NA RECEITA FEDERAL (HTTP JSON, ENDERECO EM [RECEITAFEDERAL] URL DO filecnfg.ini)
    /// </summary>
    public class ReceitaFederal
    {
        /// <summary>
        /// Read from the ini file each time an instance is constructed, so a changed setting
        /// applies to instances created afterwards.
        /// </summary>
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "RECEITAFEDERAL", "URL");

        public string GetDadosCNPJ(string cnpj)
        {
            LANREDOR.Empresa retorno = null;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // The CNPJ is escaped before it is appended, so for example "12/34" goes out
                    // as cnpj=12%2F34. A null cnpj makes the escape throw, which ends in the -1
                    // result.
                    retorno = ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Empresa>(client.DownloadString(URL + "?cnpj=" + Uri.EscapeDataString(cnpj)));
                }
            }
            catch (Exception e)
            {
                retorno = new LANREDOR.Empresa();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = e.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(ReceitaFederal).Namespace);
            }
            return ECVMAXWS_UTIL.JSON.Convert.toJson(retorno);
        }
    }
}
