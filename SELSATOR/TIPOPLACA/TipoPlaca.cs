/*
 * Returns the unusable-plate-type list from TELRERA as JSON, creating a new backend object on each
 * call. An exception is logged and yields an empty string instead.
 */
using System;

namespace SELSATOR.TIPOPLACA
{
    public class TipoPlaca
    {
        private TELRERA.TIPOPLACA.TipoPlaca objTipoPlaca;

        // listar tipos de placa inutilizada
        public string GetAllTipoPlacaInutilizada()
        {
            string retorno = "";
            try
            {
                objTipoPlaca = new TELRERA.TIPOPLACA.TipoPlaca();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoPlaca.GetAllTipoPlacaInutilizada());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoPlaca).Namespace); }
            return retorno;
        }
    }
}
