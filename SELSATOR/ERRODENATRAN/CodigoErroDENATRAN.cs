/*
 * Looks up the description of a DENATRAN error code through TELRERA and returns it as JSON. On an
 * exception it logs the method name and namespace and returns an empty string.
 */
using System;

namespace SELSATOR.ERRODENATRAN
{
    public class CodigoErroDENATRAN
    {
        private TELRERA.ERRODENATRAN.CodigoErroDENATRAN objCodigoErro;

        // descricao do codigo de erro DENATRAN
        public string GetErroDENATRANByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objCodigoErro = new TELRERA.ERRODENATRAN.CodigoErroDENATRAN();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCodigoErro.GetErroDENATRANByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CodigoErroDENATRAN).Namespace); }
            return retorno;
        }
    }
}
