using TELRERA.LAUDO;
using System;
using System.Reflection;
using static ECVMAXWS_UTIL.JSON.Convert;

namespace SELSATOR.LAUDO
{
    /// <summary>
    /// Each method creates a new TELRERA.LAUDO.TipoVistoriaTO per call and returns its result
    /// serialized with toJson.
    /// </summary>
    public class TipoVistoriaTO
    {
        private TELRERA.LAUDO.TipoVistoriaTO objTipoVistoria;

        /// <summary>
        /// Metodo para Retornar Todos os Tipos de Vistoria para Laudo TO
        /// </summary>
        public string getAllTipoVistoriaTO(){
            string retorno = "";
            try
            {
                objTipoVistoria = new TELRERA.LAUDO.TipoVistoriaTO();
                retorno = toJson(objTipoVistoria.getAllTipoVistoriaTO());
            }
            catch (Exception err)
            {
                // The exception is logged and swallowed, and the method returns an empty string.
                // Callers must treat "" as failure.
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(TipoVistoriaTO).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Retornar o Tipo de Vistoria para Laudo TO pelo codigo
        /// </summary>
        public string getTipoVistoriaTOById(long codigo){
            string retorno = "";
            try
            {
                objTipoVistoria = new TELRERA.LAUDO.TipoVistoriaTO();
                retorno = toJson(objTipoVistoria.getTipoVistoriaTOById(codigo));
            }
            catch (Exception err)
            {
                // Same rule as getAllTipoVistoriaTO: a failure is logged and "" is returned.
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(TipoVistoriaTO).Namespace);
            }
            return retorno;
        }
    }
}
