/*
 * Passes the company id, plate, chassis, RENAVAM and boleto values unchanged to the TELRERA return
 * check and serializes its answer as JSON. No argument is validated in this layer. An exception is
 * logged and leaves an empty string as the result.
 */
using System;

namespace SELSATOR.RETORNO
{
    public class Retorno
    {
        private TELRERA.RETORNO.Retorno objRetorno;

        // verifica se o veiculo tem direito a vistoria de retorno
        public string VerificaRetorno(long empresa_id, string placa, string chassi, long renavam, string boleto)
        {
            string retorno = "";
            try
            {
                objRetorno = new TELRERA.RETORNO.Retorno();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objRetorno.VerificaRetorno(empresa_id, placa, chassi, renavam, boleto));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Retorno).Namespace); }
            return retorno;
        }
    }
}
