/*
 * Exposes ASMX web methods that each put an access check in front of one domain class: vistoria
 * fixa, checklist, vistoria móvel, pagamento, forma de pagamento, retorno, Receita Federal and
 * UGC. Every method first reads _SoapHeader, which ASP.NET fills from the incoming SOAP header and
 * writes back into the response because of the InOut direction. It rejects the call if that header
 * is missing, then has a new SELSATOR.SOLICITACAO_ACESSO.SoapHeader validate it against the
 * request's User-Agent. Only then does it create a new domain object, keep it in the matching
 * instance field and return that object's string unchanged. Any exception becomes a null return,
 * and six payment methods also log it through ECVMAXWS_UTIL.ERROR.Err.LogError.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Newtonsoft.Json;
using SELSATOR.PRODESP.VISTORIA_FIXA;
using SELSATOR.PRODESP.CHECKLIST;
using LANREDOR;
using System.Reflection;
using SELSATOR.FINANCEIRO;
using ECVMAXWS_UTIL;
using SELSATOR.PRODESP.MOVEL;
using SELSATOR.RETORNO;
using SELSATOR.RF;
using SELSATOR.UGC;

namespace CYTELIX
{
    /// <summary>
    /// Descrição resumida de wsecvmax
    /// </summary>
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region "PRODESP"
        /// <summary>
        /// Returns the string from VistoriaFixa.ListarMunicipio for the given empresa_token, passed
        /// through untouched. The SoapHeaderAttribute binds the header to the _SoapHeader member
        /// before this body runs. Every method below repeats the same three steps in the same
        /// order: null check, header validation, delegation.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarMunicipio_Prodesp(string empresa_token)
        {
            // The starting value never reaches the caller. Either the delegate's result overwrites
            // it, or the catch block replaces it with null. So "" here and null in other methods
            // behave the same.
            string ret = "";
            try
            {
                // This check comes before validation, so the validator is never handed a null
                // header. The thrown message does not reach the client, because the catch below
                // discards it.
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                // A new validator is built on every call and stored in the instance field shared
                // with the class's other web methods. No state from an earlier request is reused.
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                // Validation gets both the deserialized header and the request's User-Agent
                // string. A false result is turned into an exception, so it takes the same exit as
                // any other failure.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                // The domain object is created only after both credential checks pass. A rejected
                // call therefore never touches VistoriaFixa.
                objProdespVistoriaFixa = new VistoriaFixa();
                ret = objProdespVistoriaFixa.ListarMunicipio(empresa_token);
            }
            catch (Exception e)
            {
                // Missing credentials, failed validation and any error inside ListarMunicipio all
                // end here. The caller sees null for each of them and cannot tell them apart, and
                // nothing is logged on this path.
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Same gate as ListarMunicipio_Prodesp. After it passes, a new VistoriaFixa is asked for
        /// ListarTipoVeiculo with the same empresa_token, and its string is returned as is, or null
        /// on any exception.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ListarTipoVeiculo_Prodesp(string empresa_token)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objProdespVistoriaFixa = new VistoriaFixa();
                ret = objProdespVistoriaFixa.ListarTipoVeiculo(empresa_token);
            }
            catch (Exception e)
            {
                // The exception is swallowed without logging, so a failure leaves no trace beyond
                // the null reply.
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "CheckList"
        /// <summary>
        /// Receives a JSON string and hands it unparsed to
        /// SELSATOR.PRODESP.CHECKLIST.CheckList.SyncronizaCheckListProdeSP. This method never
        /// deserializes or checks the payload. Malformed JSON can only surface as an exception from
        /// the checklist class, which this method turns into null.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SyncronizaCheckListProdeSP(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                // The fully qualified name is written out here. It selects the CheckList type in
                // SELSATOR.PRODESP.CHECKLIST rather than any other CheckList type brought in by
                // the using directives.
                objCheckListSp = new SELSATOR.PRODESP.CHECKLIST.CheckList();
                ret = objCheckListSp.SyncronizaCheckListProdeSP(json);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Forwards the two numeric codes unchanged to CheckList.GetCheckListSP. Neither code is
        /// range-checked here, so zero or negative values reach the checklist class as given.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetCheckListSP(long tipoVeiculo_codigo, long modalidadeVistoria_codigo)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objCheckListSp = new SELSATOR.PRODESP.CHECKLIST.CheckList();
                ret = objCheckListSp.GetCheckListSP(tipoVeiculo_codigo, modalidadeVistoria_codigo);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Takes no business parameters, so the SOAP header is the only input. After validation it
        /// returns the string from CheckList.GetAllModalidadesVistoria, or null on failure.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllModalidadesVistoria()
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objCheckListSp = new SELSATOR.PRODESP.CHECKLIST.CheckList();
                ret = objCheckListSp.GetAllModalidadesVistoria();
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "VISTORIA MOVEL"
        /// <summary>
        /// Passes cnpjPosto, cpfPosto, NumeroPosto and empresa_token in that order to
        /// VistoriaMovel.ConsultarPosto. Either string may arrive null or empty from the client.
        /// Whatever the callee does with that decides the outcome, and an exception there becomes
        /// null.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultarPosto_prodesp(string cnpjPosto, string cpfPosto, long NumeroPosto, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                // A new VistoriaMovel is created per request and stored in objVistoriaMovel. Each
                // of the móvel methods below overwrites this same field, so none of them relies on
                // a value left by another call.
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.ConsultarPosto(cnpjPosto, cpfPosto, NumeroPosto, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Exposed to clients as ConsultarVeiculoMovel_prodesp, but it forwards to
        /// VistoriaMovel.MovelConsultarVeiculo. The argument order placa, renavam, chassi,
        /// vistoriadorCPF, empresa_token must match that method's signature.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultarVeiculoMovel_prodesp(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.MovelConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Forwards the coordinates, both CNPJs, the CPF, the consulta number and the token to
        /// VistoriaMovel.AutorizarVistoriaTransferenciaPatioPrivado. Here cnpjAutorizada comes
        /// before cnpjPosto. In AutorizarVistoriaTransferenciaMera the order is reversed, so check
        /// the callee's signature before reordering either one.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaTransferenciaPatioPrivado(double latitude, double longitude, string cnpjAutorizada, string cnpjPosto, string cpfPosto, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                // The arguments pass through positionally in the order received. Latitude and
                // longitude are doubles taken straight from the SOAP request and are not
                // range-checked here.
                ret = objVistoriaMovel.AutorizarVistoriaTransferenciaPatioPrivado(latitude, longitude, cnpjAutorizada, cnpjPosto, cpfPosto, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Same gate and pattern as the private-yard variant, but with only cnpjPosto. Returns the
        /// string from VistoriaMovel.AutorizarVistoriaTransferenciaPatioPublico, or null if any
        /// step throws.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaTransferenciaPatioPublico(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaTransferenciaPatioPublico(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Needs no CNPJ or CPF. Only coordinates, the consulta number and the token go to
        /// VistoriaMovel.AutorizarVistoriaTransferenciaVeiculoPesado.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaTransferenciaVeiculoPesado(double latitude, double longitude, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaTransferenciaVeiculoPesado(latitude, longitude, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Note the parameter order cnpjPosto, then cnpjAutorizada, which is the reverse of
        /// AutorizarVistoriaTransferenciaPatioPrivado. Both are forwarded in this order to
        /// VistoriaMovel.AutorizarVistoriaTransferenciaMera.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaTransferenciaMera(double latitude, double longitude, string cnpjPosto, string cnpjAutorizada, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaTransferenciaMera(latitude, longitude, cnpjPosto, cnpjAutorizada, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Forwards coordinates, cnpjPosto, consulta and token to
        /// VistoriaMovel.AutorizarVistoriaPreparacaoLeilao. Its signature matches
        /// AutorizarVistoriaTransferenciaPatioPublico and AutorizarVistoriaTransferenciaComercio,
        /// which differ only in the callee.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaPreparacaoLeilao(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaPreparacaoLeilao(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Takes the same parameters as the heavy-vehicle variant and forwards them to
        /// VistoriaMovel.AutorizarVistoriaProcedimentoAdministrativo. The string it returns is
        /// passed back untouched.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaProcedimentoAdministrativo(double latitude, double longitude, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaProcedimentoAdministrativo(latitude, longitude, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// The only authorization method that takes a municipio code. It is forwarded with the
        /// coordinates, consulta and token to VistoriaMovel.AutorizarVistoriaMunicipioSemECV.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaMunicipioSemECV(double latitude, double longitude, long municipio, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaMunicipioSemECV(latitude, longitude, municipio, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Forwards coordinates, cnpjPosto, consulta and token to
        /// VistoriaMovel.AutorizarVistoriaTransferenciaComercio. Like every method here, it returns
        /// null when the header is absent or rejected.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AutorizarVistoriaTransferenciaComercio(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.AutorizarVistoriaTransferenciaComercio(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Exposed as EnviarLaudoSPMovel, but it calls
        /// VistoriaMovel.EnviaVistoriaDetranSaoPauloMovel. The parameter here is named
        /// token_empresa, where other methods use empresa_token, and isBlock is forwarded
        /// unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarLaudoSPMovel(long laudoSelecionado_id, string token_empresa, bool isBlock)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objVistoriaMovel = new VistoriaMovel();
                ret = objVistoriaMovel.EnviaVistoriaDetranSaoPauloMovel(laudoSelecionado_id, token_empresa, isBlock);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "PAGAMENTO"
        /// <summary>
        /// Hands the raw JSON to SELSATOR.FINANCEIRO.Pagamento.SalvarPagamento without parsing it.
        /// Unlike DesativarPagamentoByOrdemServicoID, a failure here is not logged and only shows
        /// up as a null reply.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarPagamento(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objPagamento = new SELSATOR.FINANCEIRO.Pagamento();
                ret = objPagamento.SalvarPagamento(json);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Forwards empresa_id and ordemServico_id to Pagamento.GetPagamentoAtivoByOrdemServico and
        /// returns its string. Errors are swallowed into null without logging.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetPagamentoAtivoByOrdemServico(long empresa_id, long ordemServico_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objPagamento = new SELSATOR.FINANCEIRO.Pagamento();
                ret = objPagamento.GetPagamentoAtivoByOrdemServico(empresa_id, ordemServico_id);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Forwards empresa_id, ordemServico_id and usuario_id to
        /// Pagamento.DesativarPagamentoByOrdemServicoID. This is the only method in the PAGAMENTO
        /// region that logs its failures.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DesativarPagamentoByOrdemServicoID(long empresa_id, long ordemServico_id, long usuario_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objPagamento = new SELSATOR.FINANCEIRO.Pagamento();
                ret = objPagamento.DesativarPagamentoByOrdemServicoID(empresa_id, ordemServico_id, usuario_id);
            }
            catch (Exception e)
            {
                ret = null;
                // GetCurrentMethod().Name evaluates to this web method's own name, and
                // GetType().Namespace gives the namespace of the service's runtime type. Both are
                // recorded with the exception. ret is set before this call, but if LogError itself
                // throws, that exception leaves the method uncaught.
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }
        #endregion

        #region "FORMA PAGAMENTO"
        /// <summary>
        /// Passes the JSON unchanged to SELSATOR.FINANCEIRO.FormaPagamento.SalvarFormaPagamento. As
        /// in every method of this region except GetFormasPagamentoByOrdemServicoID, an exception
        /// is logged before null is returned.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarFormaPagamento(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.SalvarFormaPagamento(json);
            }
            catch (Exception e)
            {
                ret = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Forwards formaPagamento_id to FormaPagamento.DeleteFormaPagamento. Its returned string
        /// is the only feedback the caller gets, and it is null on any exception.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DeleteFormaPagamento(long formaPagamento_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.DeleteFormaPagamento(formaPagamento_id);
            }
            catch (Exception e)
            {
                ret = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Forwards formaPagamento_id to FormaPagamento.GetFormaPagamentoById and returns the
        /// string it produces. A failure is logged with this method's name before null is returned.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetFormaPagamentoById(long formaPagamento_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.GetFormaPagamentoById(formaPagamento_id);
            }
            catch (Exception e)
            {
                ret = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Forwards empresa_id to FormaPagamento.GetAllFormaPagamentoByEmpresaID. The company id is
        /// not checked against the validated header here, so any caller that passes the header
        /// check can ask for any empresa_id.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllFormaPagamentoByEmpresaID(long empresa_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.GetAllFormaPagamentoByEmpresaID(empresa_id);
            }
            catch (Exception e)
            {
                ret = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Passes empresa_id and the raw JSON string to FormaPagamento.GetResumoPagamento, which
        /// receives the payload unparsed.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetResumoPagamento(long empresa_id, string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.GetResumoPagamento(empresa_id, json);
            }
            catch (Exception e)
            {
                ret = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Forwards ordemServico_id to FormaPagamento.GetFormasPagamentoByOrdemServicoID. Unlike
        /// the other methods in the FORMA PAGAMENTO region, its catch block only sets null and does
        /// not call LogError.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetFormasPagamentoByOrdemServicoID(long ordemServico_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objFormaPagamento = new SELSATOR.FINANCEIRO.FormaPagamento();
                ret = objFormaPagamento.GetFormasPagamentoByOrdemServicoID(ordemServico_id);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "RETORNO"
        /// <summary>
        /// Forwards empresa_id, placa, chassi, renavam and boleto in that order to
        /// Retorno.VerificaRetorno. renavam is a long here, so any leading zeros the client sent
        /// are lost during SOAP deserialization before the call.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaRetorno(long empresa_id, string placa, string chassi, long renavam, string boleto)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objRetorno = new Retorno();
                ret = objRetorno.VerificaRetorno(empresa_id, placa, chassi, renavam, boleto);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "RECEITA FEDERAL"
        /// <summary>
        /// Passes the cnpj string as received to ReceitaFederal.GetDadosCNPJ. No formatting or
        /// digit check happens here, so punctuation or an empty value reaches the callee unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDadosCNPJReceitaFederal(string cnpj)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objReceitaFederal = new ReceitaFederal();
                ret = objReceitaFederal.GetDadosCNPJ(cnpj);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion

        #region "UGC"
        /// <summary>
        /// Passes the JSON unparsed to SELSATOR.UGC.UGC.SalvarDadosUGC. The type is fully qualified
        /// because the class and its namespace share the name UGC.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarDadosUGC(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objUGC = new SELSATOR.UGC.UGC();
                ret = objUGC.SalvarDadosUGC(json);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Same gate and pattern as SalvarDadosUGC, but it calls UGC.AtualizarDadosUGC. Both
        /// methods store their object in objUGC and return its string, or null on any failure,
        /// without logging.
        /// </summary>
        [WebMethod]
        [SoapHeaderAttribute("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AtualizarDadosUGC(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) throw new Exception("Credenciais informadas não foram validadas.");
                objUGC = new SELSATOR.UGC.UGC();
                ret = objUGC.AtualizarDadosUGC(json);
            }
            catch (Exception e)
            {
                ret = null;
            }
            return ret;
        }
        #endregion
    }
}
