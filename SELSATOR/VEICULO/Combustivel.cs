/*
 * Passes fuel type reads and updates through to the data layer. Each call creates a new data-layer
 * object and converts results to JSON. Exceptions are logged with the method name and namespace.
 * Reads then return an empty string, and the update returns false.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Combustivel
    {
        private TELRERA.VEICULO.Combustivel objCombustivel;

        // listar TODAS Combustiveis
        public string getAllCombustiveis()
        {
            string retorno = "";
            try
            {
                objCombustivel = new TELRERA.VEICULO.Combustivel();
                // The list returned by the data layer is serialized exactly as received; no
                // filtering or ordering is applied here.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCombustivel.getAllCombustiveis());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Combustivel).Namespace); }
            return retorno;
        }

        //lista  Combustivel por codigo
        public string getCombustivelByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objCombustivel = new TELRERA.VEICULO.Combustivel();
                // codigo is forwarded unchanged; a thrown exception leaves the empty string as the
                // result.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCombustivel.getCombustivelByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Combustivel).Namespace); }
            return retorno;
        }

        //atualizar Combustivel por codigo
        public bool updateCombustivel(string json)
        {
            // The starting true never reaches the caller: it is replaced by the data layer's
            // result, or by false in the catch.
            bool retorno = true;
            try
            {
                objCombustivel = new TELRERA.VEICULO.Combustivel();
                // The raw JSON text goes straight to the data layer, which does the parsing; a
                // parse failure there surfaces as false.
                retorno = objCombustivel.updateCombustivel(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Combustivel).Namespace); }
            return retorno;
        }
    }
}
