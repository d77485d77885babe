/*
 * Passes vehicle body (carroceria) operations through to the data layer and converts results to
 * strings for the caller. Each method creates a fresh data-layer object, forwards the call and
 * converts any list or record to JSON. Exceptions are logged with the method name and namespace.
 * The caller then receives an empty string for reads, or false for the update.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Carroceria
    {
        /// <summary>
        /// Replaced at the start of every method, so nothing is shared between calls.
        /// </summary>
        private TELRERA.VEICULO.Carroceria objCarroceria;

        //listar TODAS Carrocerias
        public string getAllCarrocerias()
        {
            string retorno = "";
            try
            {
                objCarroceria = new TELRERA.VEICULO.Carroceria();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCarroceria.getAllCarrocerias());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace); }
            return retorno;
        }

        //lista Carroceria por codigo
        public string getCarroceriaByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objCarroceria = new TELRERA.VEICULO.Carroceria();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCarroceria.getCarroceriaByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace); }
            return retorno;
        }

        //atualizar Carroceria por codigo
        public bool updateobjCarroceria(string json)
        {
            // The initial true is always overwritten, either by the data layer's answer or by
            // false when anything throws.
            bool retorno = true;
            try
            {
                objCarroceria = new TELRERA.VEICULO.Carroceria();
                retorno = objCarroceria.updateCarroceria(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace); }
            return retorno;
        }
    }
}
