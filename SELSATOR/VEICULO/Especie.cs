/*
 * Serves vehicle species (especie) reads and updates. Each wrapper calls the data layer's
 * species-of-vehicle methods on a fresh object per call and converts the result to JSON. On
 * exceptions it logs the error, then returns an empty string for reads or false for the update.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Especie
    {
        private TELRERA.VEICULO.Especie objEspecie;

        //listar TODAS especies
        public string getAllEspecies()
        {
            string retorno = "";
            try
            {
                objEspecie = new TELRERA.VEICULO.Especie();
                // Maps to getAllEspeciesVeiculo on the data layer, whose name differs from this
                // wrapper's.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEspecie.getAllEspeciesVeiculo());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Especie).Namespace); }
            return retorno;
        }


        //lista Especie por codigo
        public string getEspecieByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objEspecie = new TELRERA.VEICULO.Especie();
                // Likewise maps to getEspecieVeiculoByCodigo; codigo is forwarded unchanged.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEspecie.getEspecieVeiculoByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Especie).Namespace); }
            return retorno;
        }

        //atualizar especie veiculo por codigo
        public bool updateEspecie(string json)
        {
            // Replaced by the data layer's result, or by false when any step throws.
            bool retorno = true;
            try
            {
                objEspecie = new TELRERA.VEICULO.Especie();
                retorno = objEspecie.updateEspecie(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Especie).Namespace); }
            return retorno;
        }
    }
}
