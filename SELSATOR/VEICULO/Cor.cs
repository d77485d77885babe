/*
 * Wraps color reads and updates for string-based callers. A new data-layer object is created per
 * call. Lists and records are turned into JSON, failures are logged, and failures return an empty
 * string for reads or false for the update.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Cor
    {
        private TELRERA.VEICULO.Cor objCor;

        // listar TODAS Cores
        public string getAllCores()
        {
            string retorno = "";
            try
            {
                objCor = new TELRERA.VEICULO.Cor();
                // Errors from construction or the query both fall to the catch, so the caller sees
                // only the empty string.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCor.getAllCores());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cor).Namespace); }
            return retorno;
        }

        //lista  Cor por codigo
        public string getCorByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objCor = new TELRERA.VEICULO.Cor();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCor.getCorByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cor).Namespace); }
            return retorno;
        }

        //atualizar Cor por codigo
        public bool updateCor(string json)
        {
            // The JSON payload is parsed by the data layer, not here; true is only a placeholder
            // until its answer arrives.
            bool retorno = true;
            try
            {
                objCor = new TELRERA.VEICULO.Cor();
                retorno = objCor.updateCor(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cor).Namespace); }
            return retorno;
        }


    }
}
