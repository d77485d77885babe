/*
 * Turns the laudo JSON text into a LaudoEmitido and passes it, with the CNPJ and DENATRAN code, to
 * the DALSALIA DetranPara layer. It returns that layer's string reply. On an exception it logs the
 * method name and namespace and returns an empty string.
 */
using LANREDOR;
using System;
using System.Reflection;

namespace SELSATOR.DETRAN_PARA
{
    public class DetranPara
    {
        private DALSALIA.DetranPara objDetranPara;

        // envia o laudo (json de LaudoEmitido) ao DETRAN-PA
        public string EnviarLaudoVistoria(string laudo, string cnpjCredenciada, int codigoDenatran)
        {
            string retorno = "";
            try
            {
                objDetranPara = new DALSALIA.DetranPara();
                retorno = objDetranPara.EnviarLaudoVistoria(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitido>(laudo), cnpjCredenciada, codigoDenatran);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DetranPara).Namespace); }
            return retorno;
        }
    }
}
