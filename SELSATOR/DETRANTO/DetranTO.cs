/*
 * Connects JSON callers to ECVMAXWS_INTEGRACAO.WSTO.ServiceTO for DETRANNET vehicle lookups, laudo
 * result reports and laudo queries. Each call builds a new ServiceTO and serializes its result as
 * JSON. On any exception it logs the error and returns "".
 */
using System;
using LANREDOR.DETRANTO;

namespace SELSATOR.DETRANTO
{
    public class DetranTO
    {
        /// <summary>
        /// This field is replaced by each method, so nothing is reused across calls.
        /// </summary>
        private ECVMAXWS_INTEGRACAO.WSTO.ServiceTO objServiceTO;

        // consultar veiculo novo no DETRANNET
        public string ConsultarVeiculoNovo(string placa, string renavam, string chassi, string motor, long vistoriador_id)
        {
            string retorno = "";
            try
            {
                objServiceTO = new ECVMAXWS_INTEGRACAO.WSTO.ServiceTO();
                // vistoriador_id is sent to ServiceTO along with the four vehicle identifiers.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objServiceTO.ConsultarVeiculoNovo(placa, renavam, chassi, motor, vistoriador_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DetranTO).Namespace); }
            return retorno;
        }

        // informar resultado do laudo (json de InformarLaudo) ao DETRANNET
        public string InformarResultadoLaudo(string json, long vistoriador_id, long numerolaudo)
        {
            string retorno = "";
            try
            {
                objServiceTO = new ECVMAXWS_INTEGRACAO.WSTO.ServiceTO();
                // The json must deserialize into InformarLaudo. Malformed text throws inside the
                // try, so it shows up only as a logged error and a "" result.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objServiceTO.InformarResultadoLaudo(ECVMAXWS_UTIL.JSON.Convert.toObject<InformarLaudo>(json), vistoriador_id, numerolaudo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DetranTO).Namespace); }
            return retorno;
        }

        // consultar laudo no DETRANNET por ano e numero
        public string ConsultaLaudo(int anoLaudo, int numeroLaudo)
        {
            string retorno = "";
            try
            {
                objServiceTO = new ECVMAXWS_INTEGRACAO.WSTO.ServiceTO();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objServiceTO.ConsultaLaudo(numeroLaudo, anoLaudo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(DetranTO).Namespace); }
            return retorno;
        }
    }
}
