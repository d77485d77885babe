/*
 * Exposes the SISCSV report (laudo) operations of the backend TELRERA LaudoSISCSV class as string
 * endpoints: save and update from JSON, lookups by id, company or service order, deactivation, and
 * marking as authenticated. Each method builds a new backend object, passes its arguments through
 * and serializes the result with the statically imported toJson helper. Failures come back in
 * different shapes depending on the method: an entity with a negative codigoResultado, an empty
 * string, or serialized false. Callers must therefore know which shape each endpoint uses.
 */
using TELRERA.LAUDO;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using ECVMAXWS_UTIL.JSON;
using static ECVMAXWS_UTIL.JSON.Convert;

namespace SELSATOR.LAUDO
{
    public class LaudoSISCSV
    {
        /// <summary>
        /// Reassigned at the top of each method and holds no state between calls.
        /// </summary>
        private TELRERA.LAUDO.LaudoSISCSV objLaudo;

        /// <summary>
        /// Metodo para Salvar o Laudo SISCSV no Sistema ECV
        /// </summary>
        public string salvarDadosLaudoSISCSV(string json)
        {
            string jsonRetorno = "";
            LaudoEmitido objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                // Parsing the request with toObject happens inside the try, so malformed JSON also
                // ends up as a -5000 reply rather than an exception.
                objRetorno = objLaudo.salvarLaudoSISCSV(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitido>(json));
                jsonRetorno = toJson(objRetorno);
            }
            catch (Exception e)
            {
                objRetorno = new LaudoEmitido();
                // -5000 marks a failed save. The lookups by id reuse it, while atualizarDadosLaudo
                // uses -6000.
                objRetorno.codigoResultado = -5000;
                objRetorno.descricaoResultado = e.Message;
                jsonRetorno = toJson(objRetorno);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Salvar o Laudo SISCSV no Sistema ECV
        /// </summary>
        public string salvarDadosLaudoSISCSVMobile(string json)
        {
            string jsonRetorno = "";
            LaudoEmitidoMobile objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                // Same flow as salvarDadosLaudoSISCSV, but the JSON is parsed as
                // LaudoEmitidoMobile and passed to the backend's mobile save.
                objRetorno = objLaudo.salvarLaudoSISCSVMobile(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitidoMobile>(json));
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
        /// Metodo para Retornar as ultimas aperturas do Laudo SISCSV
        /// para Autenticação de PDF na pagina WEB
        /// </summary>
        public string getLaudosAutenticacao(long empresa_id)
        {
            string jsonRetorno = "";
            List<LaudoEmitido> detalheRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                detalheRetorno = objLaudo.getAutenticacao(empresa_id);
                jsonRetorno = toJson(detalheRetorno);
            }
            catch (Exception err)
            {
                // Errors are neither logged nor reported, and the caller receives an empty string.
                detalheRetorno = null;
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Atualizar Laudo SISCSV no Sistema ECV
        /// </summary>
        public string atualizarDadosLaudo(string json)
        {
            string jsonRetorno = "";
            LaudoEmitido objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                objRetorno = objLaudo.atualizarLaudo(ECVMAXWS_UTIL.JSON.Convert.toObject<LaudoEmitido>(json));
                jsonRetorno = toJson(objRetorno);
            }
            catch (Exception e)
            {
                objRetorno = new LaudoEmitido();
                // The distinct -6000 lets a client tell an update failure from a save or lookup
                // failure.
                objRetorno.codigoResultado = -6000;
                objRetorno.descricaoResultado = e.Message;
                jsonRetorno = toJson(objRetorno);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Desativar o Laudo SISCSV no Sistema ECV
        /// </summary>
        public string desativarLaudoSISCSV(long codigoLaudo, long vistoriador_id)
        {
            string retorno = "";
            // status starts true but is serialized only after a successful call. On failure the
            // reply is an empty string, not false.
            bool status = true;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                status = objLaudo.desativarLaudoSISCSV(codigoLaudo, vistoriador_id);
                retorno = toJson(status);
            }
            catch (Exception e)
            {
                retorno = "";
            }
            return retorno;
        }

        /// <summary>
        /// Metodo para Consulta o Laudo SISCSV pelo ID 
        /// </summary>
        public string getLaudoSISCSVById(long idLaudo)
        {
            string jsonRetorno = "";
            LaudoEmitido objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                objRetorno = objLaudo.getLaudoSISCSVById(idLaudo);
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
        /// Metodo para Consulta o Laudo SISCSV pelo ID 
        /// </summary>
        public string getLaudoSISCSVMobileById(long idLaudo)
        {
            // Mirrors getLaudoSISCSVById but builds a LaudoEmitidoMobile, so the error reply has
            // the same type as a success.
            string jsonRetorno = "";
            LaudoEmitidoMobile objRetorno = null;
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                objRetorno = objLaudo.getLaudoSISCSVMobileById(idLaudo);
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
        /// Metodo para Set Laudo SISCSV Autenticado
        /// </summary>
        public string SetLaudoAutenticado(long laudo_id, string numeroSISCSV, byte[] pdf, long vistoriador_id, string status)
        {
            string jsonRetorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                // The PDF bytes, SISCSV number and status go to the backend unchanged, and this
                // layer only turns the boolean result into JSON.
                bool retorno = objLaudo.SetLaudoAutenticado(laudo_id, numeroSISCSV, pdf, vistoriador_id, status);
                jsonRetorno = toJson(retorno);
            }
            catch (Exception e)
            {
                // A failure is reported as serialized false, the same payload as a backend result
                // of false, and nothing is logged.
                jsonRetorno = toJson(false);
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Verificar Laudo Mobile
        /// </summary>
        public string VerificaLaudoMobileEmitido(long empresa_id)
        {
            string jsonRetorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                // The backend returns a count, and any value above zero becomes true: 3 emitted
                // reports gives true, 0 gives false.
                bool retorno = objLaudo.VerificaLaudoMobileEmitido(empresa_id) > 0;
                jsonRetorno = toJson(retorno);
            }
            catch (Exception e)
            {
                // Unlike SetLaudoAutenticado, a failure here gives an empty string rather than
                // false.
                jsonRetorno = "";
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Metodo para Retornar o Laudo pela OS
        /// </summary>
        public string GetlaudoSISCSVByOrdemServicoId(long empresa_id, long laudoSISCSV_id, long ordemServico_codigo)
        {
            string jsonRetorno = "";
            try
            {
                objLaudo = new TELRERA.LAUDO.LaudoSISCSV();
                // The result is serialized as whatever type the backend returns.
                var retorno = objLaudo.GetlaudoSISCSVByOrdemServicoId(empresa_id, laudoSISCSV_id, ordemServico_codigo);
                jsonRetorno = toJson(retorno);
            }
            catch (Exception e)
            {
                // On failure the reply is serialized false instead of the object shape, so clients
                // must check the JSON type before reading fields.
                jsonRetorno = toJson(false);
            }
            return jsonRetorno;
        }
    }
}
