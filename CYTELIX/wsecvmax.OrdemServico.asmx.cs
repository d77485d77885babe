/*
 * Exposes ASMX SOAP web methods on one partial class for service orders, a quick search,
 * document-signature requests and vehicle inspection calls through the PRODESP VistoriaFixa class.
 * Every method follows the same path: it requires the _SoapHeader member that the runtime fills
 * from the request's SOAP header, then checks that header together with the request's User-Agent
 * through a new SELSATOR.SOLICITACAO_ACESSO.SoapHeader. Only after both checks pass does it create
 * a fresh backend object, forwarding its arguments and deserializing JSON strings where the
 * backend takes a typed object. The backend's result is returned unchanged. Any exception is
 * caught inside the method and replaced by a fixed fallback: an empty string, null, false or a
 * null DataSet, depending on the method. The obj members holding validator and backend instances
 * are reassigned on every call.
 */
using SELSATOR.ORDEMSERVICO;
using SELSATOR.PESQUISA;
using SELSATOR.PRODESP.VISTORIA_FIXA;
using SELSATOR.SIGNATURE;
using SELSATOR.SOLICITACAO_ACESSO;
using LANREDOR;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region ORDEM_SERVIÇO

        /// <summary>
        /// Salvar Ordem de Serviço.
        /// </summary>
        /// <param name="ordemServico">Ordem de Serviço.</param>
        /// <returns>JSON Insert Ordem de Serviço.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarOrdemServico(string ordemServico)
        {
            // Empty string is both the starting value and the value returned on any failure, so
            // the reply alone does not show whether the credentials, the JSON or the save failed.
            string resposta = "";

            // Everything runs inside this try, the credential checks included, so every failure
            // path ends in the catch below and is not raised to the client as a SOAP fault.
            try
            {
                // The SoapHeader attribute makes the ASMX runtime fill _SoapHeader from the
                // incoming header, and InOut also writes it back into the response; it is null
                // when the client sends no header, and that case is rejected before a validator is
                // built.
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                // A new validator is created on every call and stored in the shared
                // objValidarSoapHeader member, replacing whatever instance an earlier request left
                // there.
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                // Validation takes both the header credentials and the caller's User-Agent string.
                // A false result becomes an exception so that it reaches the same catch as the
                // missing-header case.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // The backend object is constructed only after both checks pass, so a request
                // without valid credentials never reaches OrdemServico.
                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // Json.NET parses the request string into OrdemServicoEmitida before the save.
                // Text that is not valid JSON, or values that cannot convert to that type's
                // members, throw here; on success the backend's reply string is returned as is.
                resposta = objOrdemServico.SalvarOrdemServico(JsonConvert.DeserializeObject<OrdemServicoEmitida>(ordemServico));
            }
            catch (Exception erro)
            {
                // The exception and its message are discarded. For example, a call with no SOAP
                // header throws "Credenciais não informadas." at the first check, and the client
                // receives just "".
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Atualizar Ordem de Serviço.
        /// </summary>
        /// <param name="ordemServico">Ordem de Serviço.</param>
        /// <returns>JSON Update Ordem de Serviço.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AtualizarOrdemServico(string ordemServico)
        {
            // Same guard sequence as the save method; only the backend call differs, so the
            // empty-string fallback again covers credential, JSON and update failures alike.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // The update deserializes into the same OrdemServicoEmitida type as the save, so
                // clients send the same JSON layout to both methods.
                resposta = objOrdemServico.AtualizarOrdemServico(JsonConvert.DeserializeObject<OrdemServicoEmitida>(ordemServico));
            }
            catch (Exception erro)
            {
                // Any exception yields "" here too, including one thrown by the update itself.
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Desativar a Ordem de Serviço.
        /// </summary>
        /// <param name="ordemServico_id">Id Ordem de Serviço.</param>
        /// <returns>JSON desativar OrdemServico.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DesativarOrdemServico(long ordemServico_id)
        {
            // Stays empty unless the guard checks pass and the backend call completes without
            // throwing.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // The id arrives as a long from the SOAP request and is forwarded without range
                // checks, so a zero or negative id reaches the backend as is.
                resposta = objOrdemServico.DesativarOrdemServico(ordemServico_id);
            }
            catch (Exception erro)
            {
                // A rejected credential and a failed deactivation both end here with the same
                // empty reply.
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Buscar Ordem de Serviço pelo ID.
        /// </summary>
        /// <param name="ordemServico_id">Id Ordem de Serviço.</param>
        /// <returns>JSON Select Ordem de Serviço.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetOrdemServicoById(long ordemServico_id)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // The id is forwarded untouched and the backend's string is returned. No JSON is
                // parsed on this path, so only credential or backend errors lead to the empty
                // reply.
                resposta = objOrdemServico.GetOrdemServicoById(ordemServico_id);
            }
            catch (Exception erro)
            {
                // Failure value matches the other order-of-service lookups: an empty string, not
                // null.
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Buscar Ordem de Serviço pela Empresa e Código da Ordem de serviço.
        /// </summary>
        /// <param name="empresa_id">Id Empresa.</param>
        /// <param name="ordemServico_codigo">Código Ordem de Serviço.</param>
        /// <returns>JSON Select Ordem de Serviço.<returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetOrdemServicoByEmpresaCodigo(long empresa_id, long ordemServico_codigo)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // Both keys are passed positionally in the order received, company id first and
                // order code second.
                resposta = objOrdemServico.GetOrdemServicoByEmpresaCodigo(empresa_id, ordemServico_codigo);
            }
            catch (Exception erro)
            {
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Buscar Ordem de Serviço pela Empresa e Placa.
        /// </summary>
        /// <param name="empresa_id">Id Empresa.</param>
        /// <param name="veiculo_placa">Placa do Veículo.</param>
        /// <returns>JSON Select Ordem de Serviço.<returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetOrdemServicoByEmpresaCodigoPlaca(long empresa_id, string veiculo_placa)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // Although its name contains Codigo, this method takes the vehicle plate instead
                // of a code. The plate is forwarded exactly as the client sent it, with no
                // trimming or case change, null included.
                resposta = objOrdemServico.GetOrdemServicoByEmpresaCodigoPlaca(empresa_id, veiculo_placa);
            }
            catch (Exception erro)
            {
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Buscar Ordem de Serviço pelos filtros informados.
        /// </summary>
        /// <param name="filtros">Filtros para a pesquisa.</param>
        /// <returns>JSON Select Ordem de Serviço.<returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllOrdemServicoByFiltro(string filtros)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // The filter string is deserialized into Filtros before the search. Malformed
                // JSON, or values that cannot convert to that type's members, throw and make the
                // method return "".
                resposta = objOrdemServico.GetAllOrdemServicoByFiltro(JsonConvert.DeserializeObject<Filtros>(filtros));
            }
            catch (Exception erro)
            {
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Web variant of the filtered search with the same guard sequence; the JSON is
        /// deserialized into FiltrosWeb and sent to GetAllOrdemServicoByFiltroWeb, so clients must
        /// send that type's field layout rather than the one for Filtros.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllOrdemServicoByFiltroWeb(string filtros)
        {
            // Empty string on failure, as in the rest of the order-of-service region.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // Only the target type and the backend method differ from
                // GetAllOrdemServicoByFiltro above; a JSON body built for Filtros may not populate
                // FiltrosWeb the same way.
                resposta = objOrdemServico.GetAllOrdemServicoByFiltroWeb(JsonConvert.DeserializeObject<FiltrosWeb>(filtros));
            }
            catch (Exception erro)
            {
                resposta = "";
            }

            return resposta;
        }

        /// <summary>
        /// Buscar Descrição dos Serviços pelo ID da Ordem de Serviço.
        /// </summary>
        /// <param name="ordemServico_id">Id Ordem de Serviço.</param>
        /// <returns>String Select Descrição dos Serviços.<returns>

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDescricaoServicosByOrdemServicoID(long ordemServico_id)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // The backend's text for the order id is returned unchanged; as with the other
                // methods in this region, a failure collapses to "".
                resposta = objOrdemServico.GetDescricaoServicosByOrdemServicoID(ordemServico_id);
            }
            catch (Exception erro)
            {
                resposta = "";
            }

            return resposta;
        }

        #endregion

        #region Consulta Vistoria

        /// <summary>
        /// Buscar as Ordens de Serviço sem laudo.
        /// </summary>
        /// <param name="ecv_id">Id da ECV.</param>
        /// <returns>JSON Select Ordem de Serviço.<returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllOrdemServicoWithoutLaudo(long ecv_id)
        {
            // From this method on the fallback changes to null instead of an empty string, so
            // callers of these methods must test for null.
            string retorno = null;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // ecv_id is the only value sent to the backend; this method builds no other
                // criteria.
                retorno = objOrdemServico.GetAllOrdemServicoWithoutLaudo(ecv_id);
            }
            catch (Exception erro)
            {
                retorno = null;
            }

            return retorno;
        }
        /// <summary>
        /// Records invoice data on an order found by company id and order code. The issue date and
        /// invoice number travel as strings and are not parsed or checked here, so this method
        /// accepts any text for them.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SetNotaFiscalOrdemServico(long emmpresa_id, long ordemServico_codigo, string ordemServico_dataEmissao, string ordemServico_numeroNF)
        {
            // Null both as the starting value and as the failure value.
            string retorno = null;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // Arguments are passed positionally in the order they arrive: company id, order
                // code, issue date, invoice number.
                retorno = objOrdemServico.SetNotaFiscalOrdemServico(emmpresa_id, ordemServico_codigo, ordemServico_dataEmissao, ordemServico_numeroNF);
            }
            catch (Exception erro)
            {
                // A credential failure and a backend failure are indistinguishable to the caller;
                // both return null.
                retorno = null;
            }

            return retorno;
        }

        /// <summary>
        /// The only method in this part that returns a bool. It passes an order id, a report number
        /// and a process year to the backend and returns the backend's flag.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool UpdateDadosProcessoOrdemServico(long ordemServico_id, long ordemServico_numeroLaudo, long ordemServico_anoProcesso)
        {
            // The starting value true is replaced either by the backend result or by false in the
            // catch.
            bool retorno = true;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objOrdemServico = new SELSATOR.ORDEMSERVICO.OrdemServico();

                // All three values are longs passed straight through, with no range or consistency
                // checks on the report number or year.
                retorno = objOrdemServico.UpdateDadosProcessoOrdemServico(ordemServico_id, ordemServico_numeroLaudo, ordemServico_anoProcesso);
            }
            catch (Exception erro)
            {
                // Credential failures and backend exceptions both surface as false, so false alone
                // does not say which step failed.
                retorno = false;
            }

            return retorno;
        }


        #endregion

        #region PESQUISA

        /// <summary>
        /// Pesquisar dados para ser usado.
        /// </summary>
        /// <param name="empresa_id">Id Empresa.</param>
        /// <param name="laudo_os">Id Laudo ou Código da OS.</param>
        /// <param name="placa">Placa do Veículo.</param>
        /// <param name="proprietario">Proprietário do Veículo.</param>
        /// <returns>JSON Select Pesquisa.<returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public DataSet GetPesquisaRapida(long empresa_id, long laudo_os, string placa, string proprietario)
        {
            // Returns an ADO.NET DataSet, which ASMX serializes into the SOAP response together
            // with its schema; null is the failure value.
            DataSet resposta = null;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Pesquisa is created per call and stored in the shared objPesquisa member, like
                // the other backends.
                objPesquisa = new Pesquisa();

                // All four criteria are passed together. How an empty placa or proprietario, or a
                // zero laudo_os, is treated is decided by GetPesquisaRapida, not here.
                resposta = objPesquisa.GetPesquisaRapida(empresa_id, laudo_os, placa, proprietario);
            }
            catch (Exception erro)
            {
                resposta = null;
            }

            return resposta;
        }

        #endregion

        #region SIGNATURE

        /// <summary>
        /// Salvar a solicitacao para salvar a assinatura do documento.
        /// <param name="json">JSON da solicitação de assinatura do documento.</param>
        /// <returns>JSON da solicitação de assinatura do documento.</returns>
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertSolicitacaoSign(string json)
        {
            // There is no separate result variable: the json parameter is reused. On success it
            // holds the backend's reply, and on failure it is set to null, so the request text is
            // never echoed back.
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSignature = new SignatureDocument();

                // Unlike the order-of-service methods, nothing is deserialized here;
                // SignatureDocument receives the raw string unchanged.
                json = objSignature.InsertSolicitacaoSign(json);
            }
            catch (Exception erro)
            {
                // Overwrites the parameter so the client gets null rather than its own request
                // body.
                json = null;
            }

            return json;
        }

        /// <summary>
        /// Atualizar a solicitacao para salvar a assinatura do documento.
        /// <param name="json">JSON da solicitação de assinatura do documento.</param>
        /// <returns>JSON da solicitação de assinatura do documento.</returns>
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateSolicitacaoSign(string json)
        {
            // Reuses the json parameter the same way as the insert method: the raw string is
            // forwarded to UpdateSolicitacaoSign and then replaced by its reply or by null.
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSignature = new SignatureDocument();

                // The reply overwrites the request string only when the call returns without
                // throwing.
                json = objSignature.UpdateSolicitacaoSign(json);
            }
            catch (Exception erro)
            {
                json = null;
            }

            return json;
        }

        /// <summary>
        /// Buscar todas as solicitacoes pendentes para salvar a assinatura do documento.
        /// <returns>JSON da solicitação de assinatura do documento.</returns>
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllSolicitacoesPendentes()
        {
            // Starts as an empty string, but the catch sets null, so a failure returns null while
            // a completed call returns whatever the backend produced.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSignature = new SignatureDocument();

                // Takes no arguments, so which requests count as pending is determined entirely by
                // SignatureDocument.
                resposta = objSignature.GetAllSolicitacoesPendentes();
            }
            catch (Exception erro)
            {
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Buscar a solicitacao pendente pelo Id para salvar a assinatura do documento.
        /// <returns>JSON da solicitação de assinatura do documento.</returns>
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetSolicitacaoSignById(long solicitacaoSign_id)
        {
            // Same pattern as the pending list: "" before the call, null after any exception.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSignature = new SignatureDocument();

                // The request id is forwarded as given; a zero id reaches the backend unchanged.
                resposta = objSignature.GetSolicitacaoSignById(solicitacaoSign_id);
            }
            catch (Exception erro)
            {
                resposta = null;
            }

            return resposta;
        }

        #endregion

        #region PRODESP

        #region Vistoria_Fixa
        /// <summary>
        /// Consultar os dados de veículo.
        /// </summary>
        /// <param name="placa">Placa do Veículo.</param>
        /// <param name="renavam">Código Renavam do Veículo.</param>
        /// <param name="chassi">Código Chassi do Veículo.</param>
        /// <param name="vistoriadorCPF">CPF do Usuário.</param>
        /// <param name="empresa_token"> Empresa Token</param>
        /// <returns>JSON Vistoria Fixa.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultarVeiculo_Prodesp(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        {
            // Starting value for the PRODESP group. As in the signature group, failures turn it
            // into null.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // A new VistoriaFixa object is built per call and kept in objProdespVistoriaFixa;
                // each PRODESP method below repeats this after the credential checks.
                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Values go through in parameter order. renavam is a long while placa, chassi and
                // the CPF are strings, so leading zeros survive in the strings but not in renavam.
                // empresa_token is separate from the SOAP header credentials checked above and is
                // passed on, not checked here.
                resposta = objProdespVistoriaFixa.ConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);
            }
            catch (Exception erro)
            {
                // Any exception, including a rejected header, gives the caller null instead of
                // vehicle data.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Enviar Vistoria Transferência Estadual.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <param name="json">JSON de vistoria.</param>
        /// <returns>JSON com o Retorno da enviar vistoria transferência estadual.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarVistoriaTransferenciaEstadual_Prodesp(string empresa_token, string json)
        {
            // Token first, then the inspection JSON, the same order the backend method receives
            // them; the JSON stays a raw string and is not parsed in this method.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // The backend's reply string is returned as is.
                resposta = objProdespVistoriaFixa.EnviarVistoriaTransferenciaEstadual(empresa_token, json);
            }
            catch (Exception erro)
            {
                // Null covers credential errors and any exception thrown while sending.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Enviar Vistoria Transferência Interestadual.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <param name="json">JSON de vistoria.</param>
        /// <returns>JSON com o Retorno da enviar vistoria transferência interestadual.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarVistoriaTransferenciaInterestadual_Prodesp(string empresa_token, string json)
        {
            // Mirror of the in-state transfer method; only the backend call differs.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same token-then-JSON order as the in-state call.
                resposta = objProdespVistoriaFixa.EnviarVistoriaTransferenciaInterestadual(empresa_token, json);
            }
            catch (Exception erro)
            {
                // Null on any failure, as in the other PRODESP senders.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Enviar Laudo.
        /// </summary>
        /// <param name="laudoSelecionado_id">Id do Laudo.</param>
        /// <param name="token_empresa">Token da sua Empresa.</param>
        /// <returns>JSON com o Retorno de enviar laudo.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarLaudoSPFixa(long laudoSelecionado_id, string token_empresa)
        {
            // Sends a stored report chosen by id instead of a JSON body; the web method name
            // differs from the backend method it calls, EnviaVistoriaDetranSaoPauloFixa.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Order here is id then token, the reverse of the token-first JSON senders, so the
                // two groups cannot share argument lists.
                resposta = objProdespVistoriaFixa.EnviaVistoriaDetranSaoPauloFixa(laudoSelecionado_id, token_empresa);
            }
            catch (Exception erro)
            {
                // Null when the header is missing or invalid, or when the send throws.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Enviar Vistoria Mera Identificação.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <param name="json">JSON de vistoria.</param>
        /// <returns>JSON com o Retorno da enviar vistoria mera identificação.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarVistoriaMeraIdentificacao_Prodesp(string empresa_token, string json)
        {
            // Token first and raw JSON second, like the transfer senders.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Forwards both strings unchanged and returns the backend's reply.
                resposta = objProdespVistoriaFixa.EnviarVistoriaMeraIdentificacao(empresa_token, json);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Enviar Retificação Vistoria.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <param name="json">JSON de vistoria.</param>
        /// <returns>JSON com o Retorno da enviar retificação vistoria.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarRetificacaoVistoria_Prodesp(string empresa_token, string json)
        {
            // Same shape as the other JSON senders; only the backend method differs.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Both strings go through unchanged, and the reply is returned as is.
                resposta = objProdespVistoriaFixa.EnviarRetificacaoVistoria(empresa_token, json);
            }
            catch (Exception erro)
            {
                // Null on any failure, including a rejected header.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Carroceria.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de carroceria.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarCarroceria_Prodesp(string empresa_token)
        {
            // The Listar methods below take only the company token and return the backend's list
            // string, or null on any failure.
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Token is forwarded as received; it is not checked in this method.
                resposta = objProdespVistoriaFixa.ListarCarroceria(empresa_token);
            }
            catch (Exception erro)
            {
                // Null stands for every failure cause alike.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Categoria.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de categoria.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarCategoria_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call as the other lookups, here for categories.
                resposta = objProdespVistoriaFixa.ListarCategoria(empresa_token);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Combustivel.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de combustivel.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarCombustivel_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call, here for fuel types.
                resposta = objProdespVistoriaFixa.ListarCombustivel(empresa_token);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Cor.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de cor.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarCor_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call, here for colors.
                resposta = objProdespVistoriaFixa.ListarCor(empresa_token);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Espécie.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de espécie.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarEspecie_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call, here for species.
                resposta = objProdespVistoriaFixa.ListarEspecie(empresa_token);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }

        /// <summary>
        /// Listar os dados de Itens da Vistoria.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados dos itens da vistoria.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarItensVistoria_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call, here for inspection items.
                resposta = objProdespVistoriaFixa.ListarItensVistoria(empresa_token);
            }
            catch (Exception erro)
            {
                // Null on any failure.
                resposta = null;
            }

            return resposta;
        }


        /// <summary>
        /// Listar os dados de Marca e Modelo.
        /// </summary>
        /// <param name="empresa_token">Token da sua Empresa.</param>
        /// <returns>JSON com os dados de marca e modelo.</returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarMarcaModelo_Prodesp(string empresa_token)
        {
            string resposta = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objProdespVistoriaFixa = new SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa();

                // Same single-token call, here for make and model data.
                resposta = objProdespVistoriaFixa.ListarMarcaModelo(empresa_token);
            }
            catch (Exception erro)
            {
                // Last of the lookup methods; like the others, it discards the exception and
                // returns null.
                resposta = null;
            }

            return resposta;
        }


        #endregion

        #endregion
    }
}
