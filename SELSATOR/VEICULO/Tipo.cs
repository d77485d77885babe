/*
 * Wraps vehicle type reads and updates. A new data-layer object is created per call, and the
 * result is converted to JSON. Errors are logged. The caller then receives an empty string for
 * reads or false for the update.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Tipo
    {
        private TELRERA.VEICULO.Tipo objTipo;

        //listar TIPOSVEICULO
        public string getAllTiposVeiculo()
        {
            string retorno = "";
            try
            {
                objTipo = new TELRERA.VEICULO.Tipo();
                // Errors here are logged under typeof(Cor).Namespace, which is the same
                // SELSATOR.VEICULO namespace this class uses.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipo.getAllTiposVeiculo());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cor).Namespace); }
            return retorno;
        }

        //lista Tipos por codigo
        public string getTipoVeiculoBycodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objTipo = new TELRERA.VEICULO.Tipo();
                // The wrapper's parameter casing differs from the data layer's
                // getTipoVeiculoByCodigo; the value is forwarded unchanged.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipo.getTipoVeiculoByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Cor).Namespace); }
            return retorno;
        }

        //atualizar tipo veiculo por codigo
        public bool updateTipo(string json)
        {
            bool retorno = true;
            try
            {
                objTipo = new TELRERA.VEICULO.Tipo();
                // The update error is logged under this class's own namespace, and the result
                // becomes false.
                retorno = objTipo.updateTipo(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Tipo).Namespace); }
            return retorno;
        }


    }
}
