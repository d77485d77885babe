/*
 * Forwards boleto queries to TELRERA.BOLETO.Boleto, building a new instance into the shared field
 * on each call. Exceptions are swallowed without logging. The string methods then return an empty
 * string, and VerificaBoletoUsado returns true.
 */
using System;
using TELRERA.BOLETO;

namespace SELSATOR.BOLETO
{
    public class Boleto
    {
        TELRERA.BOLETO.Boleto objBoleto = null;

        public bool VerificaBoletoUsado(string numeroBoleto)
        {
            bool retorno = false;
            try
            {
                objBoleto = new TELRERA.BOLETO.Boleto();
                retorno = objBoleto.VerificaBoletoUtilizado(numeroBoleto);
            }
            catch(Exception)
            {
                // A failed check reports the boleto as used, so a lookup that cannot run reads the
                // same as a boleto already used.
                retorno = true;
            }

            return retorno;
        }

        public string GetNomeEmpresaBoletoUtlizado(string numeroBoleto)
        {
            string retorno = "";
            try
            {
                objBoleto = new TELRERA.BOLETO.Boleto();
                retorno = objBoleto.GetNomeEmpresaBoletoUtlizado(numeroBoleto);
            }
            catch(Exception)
            {
                retorno = "";
            }

            return retorno;
        }

        public string GetDadosBoleto(string numeroBoleto)
        {
            string retorno = "";
            try
            {
                objBoleto = new TELRERA.BOLETO.Boleto();
                retorno = objBoleto.GetDadosBoleto(numeroBoleto);
            }
            catch(Exception)
            {
                retorno = "";
            }

            return retorno;
        }

        public string VerificaBoletoRetorno(Int64 empresa_id, string numeroBoleto)
        {
            string retorno = "";
            try
            {
                objBoleto = new TELRERA.BOLETO.Boleto();
                // Only this method serializes to JSON; the other string methods return the lower
                // layer's string unchanged.
                retorno = Newtonsoft.Json.JsonConvert.SerializeObject(objBoleto.VerificaBoletoRetorno(empresa_id, numeroBoleto));
            }
            catch(Exception)
            {
                retorno = "";
            }

            return retorno;
        }
    }
}
