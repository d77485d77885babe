/*
 * Passes boleto status, unit, generation and PDF requests to ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO
 * and serializes the results with Newtonsoft. Failures are caught without logging.
 * VerificaStatusBoleto and GetUnidades then serialize null, giving the text null. GerarBoleto
 * returns an error BoletoSaida, and GetPdfBoleto returns null without serializing it.
 */
using System;
using Newtonsoft.Json;
using ECVMAXWS_INTEGRACAO.BOLETO;
using LANREDOR.BOLETO;

namespace SELSATOR.BOLETO
{
    public class BoletoTO
    {
        ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO objBoleto = null;

        public string VerificaStatusBoleto(string numeroBoleto)
        {
            LANREDOR.BOLETO.StatusBoleto retorno = null;
            try
            {
                objBoleto = new ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO();
                retorno = objBoleto.VerificaStatusBoleto(numeroBoleto);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetUnidades()
        {
            System.Collections.Generic.List<LANREDOR.BOLETO.Unidade> retorno = null;
            try
            {
                objBoleto = new ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO();
                retorno = objBoleto.GetUnidades();
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GerarBoleto(string json)
        {
            LANREDOR.BOLETO.BoletoSaida retorno = null;
            LANREDOR.BOLETO.BoletoEntrada boleto = null;

            try
            {
                // Deserialization runs before the integration object is built, so malformed JSON
                // fails here and goes through the same error path as a failed generation.
                boleto = JsonConvert.DeserializeObject<LANREDOR.BOLETO.BoletoEntrada>(json);
                objBoleto = new ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO();
                retorno = objBoleto.GerarBoleto(boleto);
            }
            catch (System.Exception ex)
            {
                // Any exception leaves retorno unassigned, so a new BoletoSaida is created here to
                // carry codigoResultado -1 and the exception message.
                if (retorno == null)
                    retorno = new LANREDOR.BOLETO.BoletoSaida();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetPdfBoleto(string numeroBoleto)
        {
            string retorno = null;
            try
            {
                objBoleto = new ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO();
                // The string from GetPdfBoleto is returned directly, not wrapped in JSON.
                retorno = objBoleto.GetPdfBoleto(numeroBoleto);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
    }
}
