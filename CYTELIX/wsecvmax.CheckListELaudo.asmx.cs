/*
 * Exposes vehicle classification and characteristics, SISCSV and TO checklists, owner records and
 * inspection reports (laudos) as authenticated SOAP operations that all return strings. Every web
 * method follows the same path. The SOAP header bound to _SoapHeader is checked for null and then
 * passed, with the request's User-Agent, to a new SoapHeader validator. Only if that passes does
 * the method build a domain object, store it in an instance field and return that object's string
 * result. Every failure, including a credential failure, is caught inside the method and becomes
 * an empty string, or null in the first two methods.
 */
using SELSATOR.CHECKLIST;
using SELSATOR.LAUDO;
using SELSATOR.PROPRIETARIO;
using System;
using System.Reflection;
using System.Web;
using System.Web.Services;
using SELSATOR.VEICULO;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using SELSATOR.SOLICITACAO_ACESSO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SoapHeaderAttribute = System.Web.Services.Protocols.SoapHeaderAttribute;
using SoapHeaderDirection = System.Web.Services.Protocols.SoapHeaderDirection;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        /// <summary>
        /// Returns the classification string that Classificacao produces for a vehicle type code.
        /// This method and GetCaracteristicaVeiculo answer null on any failure and write no log,
        /// while every later method answers an empty string and logs. A caller must therefore test
        /// for null here rather than for "".
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CLASSIFICACAO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetClassificacaoByTipoVeiculoID(long tipoVeiculo_codigo)
        {
            // Null is the failure value for this method. A missing header, a rejected header and
            // an exception from Classificacao all leave rs as null.
            string rs = null;            
            try
            {
                // The null check comes first because the validator receives _SoapHeader as an
                // argument. A client that sends no header is stopped here, and no validator or
                // domain object is created.
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                // A new validator is created on every call and stored in the shared field before
                // use. No method here reads a validator left behind by another call.
                objValidarSoapHeader = new SoapHeader();
                // Validation uses both the header contents and
                // HttpContext.Current.Request.UserAgent. The same header can therefore pass or
                // fail depending on the client's User-Agent string. The thrown exception is caught
                // below, so the caller never sees this message.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                // The domain object is built only after the credentials pass, so an unvalidated
                // call never reaches the data layer.
                objClassificacao = new Classificacao();
                rs = objClassificacao.GetClassificacaoByTipoVeiculoID(tipoVeiculo_codigo);                
            }
            catch (Exception ex)
            {
                // The exception is discarded without logging. A credential failure and a lookup
                // failure both produce the same null response, and the server keeps no record of
                // either.
                rs = null;
            }
            return rs;
        }

        /// <summary>
        /// Builds a characteristics string from eight vehicle attribute codes and passes them
        /// straight to Veiculo. No Description is given, so the service description shows no text
        /// for this operation. Failures return null and are not logged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetCaracteristicaVeiculo(long marcaModelo_codigo, long especie_codigo, long tipoVeiculo_codigo, long combustivel_codigo, long cor_codigo, long categoria_codigo, long classificacaoVeiculo_codigo, long carroceria_codigo)
        {
            string rs = null;
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objVeiculo = new SELSATOR.VEICULO.Veiculo();
                // The eight codes are passed by position in the same order as the web method's
                // parameters. Reordering either parameter list without the other would silently
                // swap values such as color and fuel codes, because all eight are long.
                rs = objVeiculo.GetCaracteristicaVeiculo(marcaModelo_codigo, especie_codigo, tipoVeiculo_codigo, combustivel_codigo, cor_codigo, categoria_codigo, classificacaoVeiculo_codigo, carroceria_codigo);
            }
            catch (Exception ex)
            {
                // This path returns null and writes no log, the same as the classification lookup.
                rs = null;
            }
            return rs;
        }

        /// <summary>
        /// Returns the SISCSV checklist for one classification code. From here to the end of the
        /// file, every failure of any kind becomes an empty string and an entry written through
        /// Err.LogError.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CHECKLIST SISCSV VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCheckListSISCSVByClassificacaoCodigo(long codigo)
        {
            // An empty string is the failure value from here on. A client cannot tell a rejected
            // credential from a lookup that failed, except through the server log.
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                // objCheckList is reassigned before every use, so this call never depends on state
                // left by another checklist method.
                objCheckList = new CheckListSISCSV();
                rs = objCheckList.getCheckListSISCSVByClassificacaoCodigo(codigo);
            }
            catch (Exception ex)
            {
                rs = "";
                // MethodBase.GetCurrentMethod().Name resolves to this web method's own name, and
                // typeof(wsecvmax).Name gives the class name. Each log entry therefore identifies
                // the exact operation that failed without a hand-typed string. Copying this catch
                // block into a new method keeps the right name automatically.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns the full checklist with no filter. It shares its Description text with the
        /// lookup by classification code, so the service description alone does not tell the two
        /// operations apart.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CHECKLIST SISCSV VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllCheckList()
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                // No arguments are sent, so the size and content of the result depend entirely on
                // CheckListSISCSV.getAllCheckList.
                rs = objCheckList.getAllCheckList();
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns the conditions for one item inside one group. Both ids are passed in
        /// group-then-item order to CheckListSISCSV.getAllCondicoesItem, whose name differs from
        /// this web method's name.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CONDICOES CHECKLIST SISCSV VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCondicoesItemByGrupoItem(long idGrupo, long idItem)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                // idGrupo comes first and idItem second. Swapping them would query another pair
                // without any error, because both are long.
                rs = objCheckList.getAllCondicoesItem(idGrupo, idItem);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }


        /// <summary>
        /// Returns the SISCSV checklist laid out for printing, for the report id given.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CONDICOES CHECKLIST SISCSV VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetCheckListSISCSVImpressaoByLaudoID(long idLaudo)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                // The report id passes unchanged to the print query. An unknown id yields whatever
                // that method returns, and only a thrown exception becomes "".
                rs = objCheckList.GetCheckListSISCSVImpressaoByLaudoID(idLaudo);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns the TO checklist for printing, still through a CheckListSISCSV instance. Its
        /// Description repeats the conditions text used above, so the call on the next lines is the
        /// only sign of which checklist it returns.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CONDICOES CHECKLIST SISCSV VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetCheckListTOImpressaoByLaudoID(long idLaudo)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                // The TO print layout comes from the same CheckListSISCSV class as the SISCSV one,
                // with a different method.
                rs = objCheckList.GetCheckListTOImpressaoByLaudoID(idLaudo);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns checklist data for synchronization with no parameters and no Description. It
        /// follows the same credential and empty-string failure rules as the other checklist calls.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetCheckListSync()
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                rs = objCheckList.GetCheckListSync();
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns a description for a group, item and condition triple. Unlike the neighbouring
        /// checklist methods, these codes are int, so a client sending values beyond the int range
        /// cannot call it with them.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDescricaoGrupoItemCondicao(int grupo_codigo, int item_codigo, int condicao_codigo)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objCheckList = new CheckListSISCSV();
                // The three codes keep group, item, condition order, matching the parameter order
                // above.
                rs = objCheckList.GetDescricaoGrupoItemCondicao(grupo_codigo, item_codigo, condicao_codigo);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Looks up an owner by a document number sent as long. Any leading zeros the document text
        /// had are not part of the value that reaches the query.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR PROPRIETARIO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getProprietarioByDoc(long doc)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objProprietario = new SELSATOR.PROPRIETARIO.Proprietario();
                // The call goes to getProprietatioByDoc, spelled as it stands on Proprietario.
                // Renaming either side must keep the two in step.
                rs = objProprietario.getProprietatioByDoc(doc);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Looks up an owner by internal id rather than by document number. It uses the same
        /// Proprietario class and the same empty-string failure value.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR PROPRIETARIO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getProprietarioById(long proprietario_id)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objProprietario = new SELSATOR.PROPRIETARIO.Proprietario();
                rs = objProprietario.getProprietarioById(proprietario_id);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Saves owner data sent as a JSON string. This layer does not parse or check the JSON, so
        /// any malformed input surfaces only as an exception from Proprietario that becomes "" and
        /// a log entry.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR PROPRIETARIO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarProprietario(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objProprietario = new SELSATOR.PROPRIETARIO.Proprietario();
                // The save result string from salvarDadosProprietario is returned unchanged to the
                // client.
                rs = objProprietario.salvarDadosProprietario(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Despite its Description about saving, this operation calls LaudoTO.VerificaLaudoAnterior
        /// with the JSON body. By the code it calls, it checks for an earlier TO report rather than
        /// saving one.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaLaudoAnterior(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                // The JSON goes unparsed to LaudoTO. Whatever check it performs, and the shape of
                // its answer, are decided there.
                rs = objLaudoTO.VerificaLaudoAnterior(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Saves a SISCSV report from a JSON string through LaudoSISCSV.salvarDadosLaudoSISCSV.
        /// Credentials are checked before the JSON is touched.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO SISCSV DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoSISCSV(string json)
        {            
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                // The save result string is returned unchanged. An exception during the save
                // leaves rs as "" even if part of the work had already run inside LaudoSISCSV.
                rs = objLaudo.salvarDadosLaudoSISCSV(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Saves a SISCSV report sent by the mobile client, through the mobile-specific save method
        /// on LaudoSISCSV.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO SISCSV MOBILE DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoSISCSVMobile(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                // salvarLaudoSISCSVMobile_Suporte reaches this same call. A change to the mobile
                // save path affects both operations.
                rs = objLaudo.salvarDadosLaudoSISCSVMobile(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }


        /// <summary>
        /// A second operation name for the mobile SISCSV save. Its body matches
        /// salvarLaudoSISCSVMobile line for line, including the LaudoSISCSV method called, so the
        /// two behave the same for the same input and credentials.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO SISCSV MOBILE DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoSISCSVMobile_Suporte(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                rs = objLaudo.salvarDadosLaudoSISCSVMobile(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Saves a TO report from a JSON string through LaudoTO.salvarDadosLaudoTO, which is the
        /// non-mobile path.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoTO(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                // Only the JSON text crosses this layer, and LaudoTO decides its format and
                // validation.
                rs = objLaudoTO.salvarDadosLaudoTO(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }
        

        /// <summary>
        /// Saves a TO report sent by the mobile client through LaudoTO.salvarDadosLaudoTOMobile.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO TO MOBILE DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoTOMobile(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                // salvarLaudoTOMobile_Suporte calls this same method, so both operations share
                // this path.
                rs = objLaudoTO.salvarDadosLaudoTOMobile(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }
        
        
        /// <summary>
        /// A second operation name for the mobile TO save. Its body matches salvarLaudoTOMobile, so
        /// any difference between them would have to be added here explicitly.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR SALVAR LAUDO TO MOBILE DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarLaudoTOMobile_Suporte(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                rs = objLaudoTO.salvarDadosLaudoTOMobile(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Updates a SISCSV report from JSON through LaudoSISCSV.atualizarDadosLaudo, despite the
        /// TO wording in its Description.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR ATUALIZAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string atualizarLaudoSISCSV(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                // The update method takes the whole JSON body. Which report gets updated is
                // decided inside LaudoSISCSV from that text, not from a separate id parameter.
                rs = objLaudo.atualizarDadosLaudo(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Deactivates a SISCSV report, passing the report code and the inspector id. Its
        /// Description mentions TO, but the call goes to LaudoSISCSV.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR DESATIVAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string desativarLaudoSISCSV(long codigoLaudo, long vistoriador_id)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                // The report code comes before the inspector id. Both are long, so swapping them
                // compiles and runs without any error.
                rs = objLaudo.desativarLaudoSISCSV(codigoLaudo, vistoriador_id);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns one SISCSV report by id in the format produced by getLaudoSISCSVById.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR LAUDO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getLaudoSISCSVById(long idLaudo)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                // An id that matches nothing returns whatever LaudoSISCSV produces. Only an
                // exception turns into "".
                rs = objLaudo.getLaudoSISCSVById(idLaudo);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Returns one SISCSV report by id in the mobile format, through getLaudoSISCSVMobileById.
        /// It otherwise matches getLaudoSISCSVById.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR LAUDO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getLaudoSISCSVMobileById(long idLaudo)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudo = new LaudoSISCSV();
                rs = objLaudo.getLaudoSISCSVMobileById(idLaudo);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Updates a TO report from JSON through LaudoTO.atualizarDadosLaudoTO. This is the TO
        /// counterpart of atualizarLaudoSISCSV.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR ATUALIZAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string atualizarLaudoTO(string json)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                // As with the SISCSV update, the report to change is identified inside the JSON
                // body that LaudoTO reads.
                rs = objLaudoTO.atualizarDadosLaudoTO(json);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }

        /// <summary>
        /// Deactivates a TO report through LaudoTO.desativarLaudoTO. It takes the same code and
        /// inspector id pair, in the same order, as the SISCSV deactivation.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR DESATIVAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string desativarLaudoTO(long codigoLaudo, long vistoriador_id)
        {
            string rs = "";
            try
            {
                if (_SoapHeader == null) { throw new Exception("Credenciais não informadas."); }
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent)) { throw new Exception("Credenciais informadas não foram validadas."); }

                objLaudoTO = new LaudoTO();
                // A failure here logs under desativarLaudoTO and returns "". The client gets no
                // error detail, only the empty string.
                rs = objLaudoTO.desativarLaudoTO(codigoLaudo, vistoriador_id);
            }
            catch (Exception ex)
            {
                rs = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return rs;
        }
    }

}
