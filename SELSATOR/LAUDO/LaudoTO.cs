/*
 * Exposes the TO report (laudo) operations of the backend TELRERA LaudoTO class as string
 * endpoints. These cover save and update, lookups, a check for a previous report, deactivation,
 * marking TO, DF and SP reports as authenticated, and storing a cancellation record. Each method
 * creates a new backend object, forwards its arguments and serializes the result, mostly with
 * toJson and in some methods with JsonConvert. Most failures are logged through Err.LogError with
 * the method name and namespace. The reply is then an error entity, an empty string, the text
 * false or 0, depending on the method.
 */
using TELRERA.LAUDO;
using LANREDOR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using static ECVMAXWS_UTIL.JSON.Convert;

namespace SELSATOR.LAUDO
{
    public class LaudoTO
    {
        /// <summary>
        /// Overwritten with a new backend instance in every method before use.
        /// </summary>
        private TELRERA.LAUDO.LaudoTO objLaudo;

        /// <summary>
        /// Metodo para Salvar o Laudo TO no Sistema ECV
        /// </summary>
        public string salvarDadosLaudoTO(string json)
        {
            string jsonRetorno = "";
            LaudoEmitido objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // toObject runs inside the try, so a parse error becomes a -5000 reply like any
                // backend failure. Failures in this method are not logged.
                objRetorno = objLaudo.salvarLaudoTO(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitido>(json));
                jsonRetorno = toJson(objRetorno);
            }
            catch (Exception e)
            {
                objRetorno = new LaudoEmitido();
                objRetorno.codigoResultado = -5000;
                objRetorno.descricaoResultado = e.Message;
                jsonRetorno = toJson(objRetorno);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Verificar Laudo Anterior
        /// </summary>
        public string VerificaLaudoAnterior(string json)
        {
            string resultado = "";
            try
            {
                // The reply is a plain string flag rather than serialized JSON: 1 when either
                // backend check returns true, and 0 otherwise or on any exception.
                resultado = "0";
                objLaudo = new TELRERA.LAUDO.LaudoTO();

                //verifica se o laudo é para laudo de Retorno TO
                bool andamento1 = objLaudo.GetLaudoRetornoTO(json);
                if (andamento1) resultado = "1";

                //verifica se o laudo é para laudo de Retorno
                bool andamento2 = objLaudo.GetLaudoRetorno(json);
                // Both checks always run, even when the first has already set 1. The result is an
                // OR, so false then true still gives 1. If the second check throws after the first
                // returned true, the catch resets the reply to 0.
                if (andamento2) resultado = "1";
            }
            catch (Exception e)
            {
                resultado = "0";
            }
            return resultado;
        }

        /// <summary>
        /// Metodo para Salvar o Laudo TO no Sistema ECV
        /// </summary>
        public string salvarDadosLaudoTOMobile(string json)
        {
            string jsonRetorno = "";
            LaudoEmitidoMobile objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // Same flow as salvarDadosLaudoTO with LaudoEmitidoMobile, so the -5000 error
                // reply keeps the mobile shape.
                objRetorno = objLaudo.salvarLaudoTOMobile(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitidoMobile>(json));
                jsonRetorno = toJson(objRetorno);
            }
            catch (Exception e)
            {
                objRetorno = new LaudoEmitidoMobile();
                objRetorno.codigoResultado = -5000;
                objRetorno.descricaoResultado = e.Message;
                jsonRetorno = toJson(objRetorno);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Atualizar Laudo TO no Sistema ECV
        /// </summary>
        public string atualizarDadosLaudoTO(string json)
        {
            string jsonRetorno = "";
            LaudoEmitido objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // Calls the backend's atualizarLaudo. A failure here reuses -5000, the same code
                // as a failed save.
                objRetorno = objLaudo.atualizarLaudo(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitido>(json));
                jsonRetorno = toJson(objRetorno);
            }
            catch (Exception e)
            {
                objRetorno = new LaudoEmitido();
                objRetorno.codigoResultado = -5000;
                objRetorno.descricaoResultado = e.Message;
                jsonRetorno = toJson(objRetorno);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Retornar as ultimas aperturas do Laudo TO
        /// para Autenticação de PDF na pagina WEB
        /// </summary>
        public string getLaudosAutenticacao(long empresa_id)
        {
            string jsonRetorno = "";
            List<LaudoEmitido> detalheRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                detalheRetorno = objLaudo.getAutenticacao(empresa_id);
                jsonRetorno = toJson(detalheRetorno);
            }
            catch (Exception err)
            {
                detalheRetorno = null;
                // typeof(LaudoSISCSV) resolves to the class in this same namespace, so the logged
                // namespace, SELSATOR.LAUDO, matches the one logged through typeof(LaudoTO). The
                // reply on failure is an empty string.
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Consulta o Laudo TO pelo ID 
        /// </summary>
        public string getLaudosToById(long idLaudo)
        {
            string retorno = "";
            LaudoEmitido detalheRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                detalheRetorno = objLaudo.getlaudoTOByid(idLaudo);
                retorno = toJson(detalheRetorno);
            }
            catch (Exception err)
            {
                // After logging, the reply stays an empty string, and no error entity is built,
                // unlike the SISCSV lookup by id.
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Consulta o Laudo TO pelo ID 
        /// </summary>
        public string getlaudoTOByidMobile(long idLaudo)
        {
            string retorno = "";
            LaudoEmitidoMobile detalheRetorno = null;
            try
            {
                // Reads the mobile form of the report by id. Failures are logged and give an empty
                // string.
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                detalheRetorno = objLaudo.getlaudoTOByidMobile(idLaudo);
                retorno = toJson(detalheRetorno);
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Desativar o Laudo TO no Sistema ECV
        /// </summary>
        public string desativarLaudoTO(long codigoLaudo, long vistoriador_id)
        {
            string retorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // The backend result is serialized directly, and a failure leaves the reply empty
                // after logging.
                retorno = toJson(objLaudo.desativarLaudoTO(codigoLaudo, vistoriador_id));
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Set Laudo TO Autenticado
        /// </summary>
        public string SetLaudoAutenticado(long laudo_id, long vistoriador_id)
        {
            string retorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                retorno = toJson(objLaudo.SetLaudoAutenticado(laudo_id, vistoriador_id));
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
                // On failure the reply is the literal text false, so the client gets a
                // boolean-looking reply even when the backend call threw. The detail exists only
                // in the log.
                retorno = "false";
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Set Laudo DF Autenticado
        /// </summary>
        public string SetLaudoDFAutenticado(long laudo_id, string numeroSISCSV, byte[] pdf, long vistoriador_id, string statusUniv)
        {
            string retorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // Serialized with JsonConvert rather than toJson. The PDF bytes, number and
                // statusUniv are forwarded unchanged.
                retorno = JsonConvert.SerializeObject(objLaudo.SetLaudoDFAutenticado(laudo_id, numeroSISCSV, pdf, vistoriador_id, statusUniv));
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
                retorno = "false";
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Set Laudo SP Autenticado
        /// </summary>
        public string SetLaudoSPAutenticado(long laudo_id, string numeroSISCSV, string laudo_Status, byte[] pdf, long vistoriador_id)
        {
            string retorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                // The argument order differs from the DF variant: here the status comes before the
                // PDF bytes.
                retorno = JsonConvert.SerializeObject(objLaudo.SetLaudoSPAutenticado(laudo_id, numeroSISCSV, laudo_Status, pdf, vistoriador_id));
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
                retorno = "false";
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Retornar o Laudo TO pela OS
        /// </summary>
        public string GetlaudoTOByOrdemServicoId(long empresa_id, long laudoTO_id, long ordemServico_codigo)
        {
            string jsonRetorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                var retorno = objLaudo.GetlaudoTOByOrdemServicoId(empresa_id, laudoTO_id, ordemServico_codigo);
                jsonRetorno = toJson(retorno);
            }
            catch (Exception err)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
                // Empty string on failure, as with the other TO lookups.
                jsonRetorno = "";
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Salvar Arquivo do Cancelamento do Laudo
        /// </summary>
        public string SalvarCancelamentoLaudo(string json)
        {
            LogTransacao retorno = null;
            try
            {
                retorno = JsonConvert.DeserializeObject<LogTransacao>(json);
                objLaudo = new TELRERA.LAUDO.LaudoTO();
                retorno = objLaudo.SalvarCancelamentoLaudo(retorno);
            }
            catch (Exception err)
            {
                // Deserialization is inside the try, so the catch sees two cases. If parsing
                // throws, retorno is still null and a fresh LogTransacao is created. If the
                // backend save throws, the parsed input is returned with codigoResultado -1 and
                // the message.
                if (retorno == null) retorno = new LogTransacao();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = err.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return JsonConvert.SerializeObject(retorno);
        }
    }
}
