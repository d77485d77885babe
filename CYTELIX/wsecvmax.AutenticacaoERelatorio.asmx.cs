/*
 * Serves report ("laudo") lookups, report authentication and status updates, box-inspection
 * handling and report queries as SOAP operations that return strings produced by domain classes.
 * Every operation takes the same path. It rejects a missing SOAP header, builds a fresh validator
 * and checks the header together with the caller's User-Agent, then creates the matching domain
 * object, stores it in an instance field and returns the string its method yields. Any exception,
 * including the two credential failures thrown inside each method, lands in that method's own
 * catch, which replaces the result with a fixed failure value. Some catches also log through
 * Err.LogError; others stay silent. The failure value depends on the region (empty string, "0" or
 * null), so each caller must check for the value its own operation uses.
 */
using SELSATOR.AUTENTICACAO;
using SELSATOR.LAUDO;
using SELSATOR.RELATORIO;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using LANREDOR;
using Newtonsoft.Json;
using SELSATOR.VISTORIABOX;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;
using SELSATOR.SOLICITACAO_ACESSO;
using SoapHeaderAttribute = System.Web.Services.Protocols.SoapHeaderAttribute;
using SoapHeaderDirection = System.Web.Services.Protocols.SoapHeaderDirection;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {

        #region [LAUDO]

        /// <summary>
        /// Returns authentication report data for one company id. With direction InOut, ASMX fills
        /// _SoapHeader from the incoming SOAP header before the method body runs and writes the
        /// field back into the response header afterwards. Unlike the other report lookups, the
        /// domain call here receives both the id and the client's host address taken from the
        /// current HTTP request.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR LAUDOS AUTENTICACAO SISCSV DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getLaudosAutenticacao(long empresa_id)
        {
            string jsonRetorno = "";
            try
            {
                // When a request has no header, _SoapHeader stays null. Throwing here instead of
                // returning sends control to the catch below, so the caller gets the same empty
                // string as for any other failure and never sees this message.
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                // SoapHeader here names a type from one of the namespaces in scope, not the
                // framework class. The framework's Protocols namespace is not imported; only its
                // SoapHeaderAttribute and SoapHeaderDirection come in through aliases. So the
                // [SoapHeader] attributes bind to the framework attribute, while this constructor
                // call binds to the project type that has ValidarSoapHeader.
                objValidarSoapHeader = new SoapHeader();

                // Validation takes the header plus the request's User-Agent, so the same
                // credentials can be accepted or refused depending on the client string sent. A
                // false result is turned into an exception and handled like the null case above.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objAutenticacao = new Autenticacao();
                jsonRetorno = objAutenticacao.getAutenticacao(empresa_id, HttpContext.Current.Request.UserHostAddress);
                return jsonRetorno;
            }
            catch (Exception)
            {
                // This catch does not log. A rejected or failed call to this operation leaves no
                // entry in Err's log and only yields the empty string.
                jsonRetorno = "";
            }

            // Successful calls leave through the return inside the try; this line is reached only
            // after the catch has reset the result.
            return jsonRetorno;

        }//fim do metodo       

        /// <summary>
        /// Fetches one TO report by its id through LaudoTO.getLaudosToById. Unlike
        /// getLaudosAutenticacao, its catch logs the exception before answering with an empty
        /// string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getLaudoToById(long idLaudo)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.getLaudosToById(idLaudo);
                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                // Logs with the running method's name (here "getLaudoToById") and the class name
                // "wsecvmax", so entries from these near-identical wrappers can be told apart.
                // Credential rejections thrown above are logged the same way as backend errors.
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo

        /// <summary>
        /// Same flow as getLaudoToById, but it calls the mobile variant getlaudoTOByidMobile on a
        /// new LaudoTO. Both methods reassign the shared objLaudoTO field and both answer an empty
        /// string on failure.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR LAUDO TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getLaudoToMobileById(long idLaudo)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.getlaudoTOByidMobile(idLaudo);
                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo        

        /// <summary>
        /// Takes no argument and returns the full inspection-type list from TipoVistoriaTO. The
        /// header check still runs, so even this read needs valid credentials.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR TIPO VISTORIA TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllTipoVistoriaTO()
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objTipoVistoriaTO = new SELSATOR.LAUDO.TipoVistoriaTO();
                jsonRetorno = objTipoVistoriaTO.getAllTipoVistoriaTO();
                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;
        }//fim do metodo    

        /// <summary>
        /// Single-record counterpart of getAllTipoVistoriaTO: it looks the type up by idVistoria
        /// and reassigns the same objTipoVistoriaTO field.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR TIPO VISTORIA TO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getTipoVistoriaTOById(long idVistoria)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objTipoVistoriaTO = new SELSATOR.LAUDO.TipoVistoriaTO();
                jsonRetorno = objTipoVistoriaTO.getTipoVistoriaTOById(idVistoria);
                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;
        }//fim do metodo         

        /// <summary>
        /// Marks a SISCSV report as authenticated, forwarding the SISCSV number, PDF bytes,
        /// inspector id and status unchanged and in declared order. ASMX carries the byte array as
        /// base64 in the SOAP message, so the request is roughly a third larger than the PDF
        /// itself.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SETAR LAUDO AUTENTICADO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SetLaudoAutenticado(long laudo_id, string numeroSISCSV, byte[] pdf, long vistoriador_id, string status)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Both SELSATOR.LAUDO and SELSATOR.RELATORIO are imported, and each has a
                // LaudoSISCSV class (the RELATORIO one is used in GetRelatorioSISCSV). A bare
                // LaudoSISCSV would therefore be ambiguous, which is why the full namespace is
                // written here and in the other LAUDO uses.
                objLaudo = new SELSATOR.LAUDO.LaudoSISCSV();
                jsonRetorno = objLaudo.SetLaudoAutenticado(laudo_id, numeroSISCSV, pdf, vistoriador_id, status);
                return jsonRetorno;

            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo

        /// <summary>
        /// Authenticates a TO report using only the report id and the inspector id. It carries no
        /// PDF, number or status, and goes to LaudoTO.SetLaudoAutenticado rather than the
        /// LaudoSISCSV method of the same name used by SetLaudoAutenticado above.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SetLaudoTOAutenticado(long laudo_id, long vistoriador_id)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.SetLaudoAutenticado(laudo_id, vistoriador_id);
                return jsonRetorno;

            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo        

        /// <summary>
        /// DF variant. It takes the same argument list as SetLaudoAutenticado, with the status
        /// named statusUniv, but is handled by LaudoTO.SetLaudoDFAutenticado instead of
        /// LaudoSISCSV.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SetLaudoDFAutenticado(long laudo_id, string numeroSISCSV, byte[] pdf, long vistoriador_id, string statusUniv)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.SetLaudoDFAutenticado(laudo_id, numeroSISCSV, pdf, vistoriador_id, statusUniv);
                return jsonRetorno;

            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo        

        /// <summary>
        /// SP variant. The status parameter comes before pdf here, whereas in SetLaudoAutenticado
        /// and SetLaudoDFAutenticado it comes last. The wrapper forwards arguments in its declared
        /// order, so callers and the LaudoTO method must both follow this order.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SetLaudoSPAutenticado(long laudo_id, string numeroSISCSV, string laudo_Status, byte[] pdf, long vistoriador_id)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.SetLaudoSPAutenticado(laudo_id, numeroSISCSV, laudo_Status, pdf, vistoriador_id);

                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo  

        /// <summary>
        /// Returns, per its description, the count of mobile reports for a company, via
        /// LaudoSISCSV.VerificaLaudoMobileEmitido. The string is passed through unparsed. A failure
        /// yields an empty string, not "0", so a caller must not read an empty answer as a count of
        /// zero.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR QTD LAUDO MOBILE DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaLaudoMobileEmitido(long empresa_id)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudo = new SELSATOR.LAUDO.LaudoSISCSV();
                jsonRetorno = objLaudo.VerificaLaudoMobileEmitido(empresa_id);

                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo        

        #endregion

        #region [METODOS AUXILIARES]

        /// <summary>
        /// Looks up a TO report by company id, report id and service-order code together,
        /// forwarding all three to LaudoTO in the same order. This layer does not check whether any
        /// of them is zero or negative.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetlaudoTOByOrdemServicoId(long empresa_id, long laudoTO_id, long ordemServico_codigo)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();

                jsonRetorno = objLaudoTO.GetlaudoTOByOrdemServicoId(empresa_id, laudoTO_id, ordemServico_codigo);

                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo


        /// <summary>
        /// SISCSV counterpart of GetlaudoTOByOrdemServicoId. It uses the same three keys in the
        /// same order and is answered by the LAUDO namespace's LaudoSISCSV, not the RELATORIO one.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetlaudoSISCSVByOrdemServicoId(long empresa_id, long laudoSISCSV_id, long ordemServico_codigo)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudo = new SELSATOR.LAUDO.LaudoSISCSV();

                jsonRetorno = objLaudo.GetlaudoSISCSVByOrdemServicoId(empresa_id, laudoSISCSV_id, ordemServico_codigo);

                return jsonRetorno;
            }
            catch (Exception e)
            {
                jsonRetorno = "";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return jsonRetorno;

        }//fim do metodo

        /// <summary>
        /// Stores a report cancellation described by the json string, which is handed to LaudoTO
        /// untouched with no parsing in this layer.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarCancelamentoLaudo(string json)
        {
            // This method starts with and falls back to null rather than an empty string, and its
            // catch logs nothing. A caller therefore receives null alike for a missing header,
            // failed validation and backend errors.
            string jsonRetorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudoTO = new LaudoTO();
                jsonRetorno = objLaudoTO.SalvarCancelamentoLaudo(json);
                return jsonRetorno;

            }
            catch (Exception)
            {
                jsonRetorno = null;
            }
            return jsonRetorno;

        }//fim do metodo

        #endregion

        #region [VISTORIABOX]

        /// <summary>
        /// Asks the data center for a new box-inspection id for a company and box number. The box
        /// methods set "0" both before the try and in the catch, and have no return inside the try,
        /// so success and failure leave through the single final return.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR REQUISITAR ID VISTORIA NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string RequisitaIdVistoriaBox(long idEmpresa, int numeroBox)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVistoriaBox = new SELSATOR.VISTORIABOX.VistoriaBox();
                // Whatever RequisitarIDVistoriaBox returns is passed through as is. If it ever
                // answered "0", the caller could not tell that apart from the failure value set in
                // the catch.
                jsonRetorno = objVistoriaBox.RequisitarIDVistoriaBox(idEmpresa, numeroBox);
            }
            catch (Exception e)
            {
                // The log entry for this method carries the name "RequisitaIdVistoriaBox",
                // matching the web operation rather than the domain method
                // RequisitarIDVistoriaBox.
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo         

        /// <summary>
        /// Updates a box inspection from a JSON string passed straight to
        /// VistoriaBox.AtualizarVistoriaBox. No validation or parsing of the json happens in this
        /// layer, so malformed input only surfaces as whatever the domain method returns or throws.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR VISTORIA BOX NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AtualizarVistoriaBox(string json)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVistoriaBox = new SELSATOR.VISTORIABOX.VistoriaBox();
                jsonRetorno = objVistoriaBox.AtualizarVistoriaBox(json);
            }
            catch (Exception e)
            {
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo       

        /// <summary>
        /// Saves box-inspection images sent inside the json string. The web operation name is
        /// plural while the domain method called is SalvarImagemVistoriaBox; a new VistoriaBox is
        /// created for each call, as in the other box methods.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR IMAGENS DA VISTORIA BOX NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarImagensVistoriaBox(string json)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVistoriaBox = new SELSATOR.VISTORIABOX.VistoriaBox();
                jsonRetorno = objVistoriaBox.SalvarImagemVistoriaBox(json);
            }
            catch (Exception e)
            {
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo        

        /// <summary>
        /// Lists the box inspections available for a company. As in the other box methods, a
        /// failure gives "0", which a caller expecting a list must check for before parsing the
        /// result.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR VISTORIAS BOX NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllVistoriaDisponiveis(long idEmpresa)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVistoriaBox = new SELSATOR.VISTORIABOX.VistoriaBox();
                jsonRetorno = objVistoriaBox.getAllVistoriaDisponiveis(idEmpresa);
            }
            catch (Exception e)
            {
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo                

        
        #endregion

        #region [RELATORIO]

        /// <summary>
        /// Returns an inspection report filtered by the json argument. The filter goes to
        /// getRelatotioVistoriaTO on a new LautoTO kept in objRelatorioTO; failures give "0" and
        /// are logged.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR RELATORIO DE VISTORIAS NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioVistoriaTO(string json)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objRelatorioTO = new LautoTO();
                jsonRetorno = objRelatorioTO.getRelatotioVistoriaTO(json);
            }
            catch (Exception e)
            {
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo 

        /// <summary>
        /// Returns the SISCSV inspection report for the json filter, with the same "0" failure
        /// value and logging as GetRelatorioVistoriaTO.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR RELATORIO DE SISCSV NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioSISCSV(string json)
        {
            string jsonRetorno = "0";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // SELSATOR.RELATORIO.LaudoSISCSV is the report class, distinct from the
                // SELSATOR.LAUDO class of the same name used by the authentication methods, and it
                // is kept in its own field objRelatorioSISCSV.
                objRelatorioSISCSV = new SELSATOR.RELATORIO.LaudoSISCSV();
                jsonRetorno = objRelatorioSISCSV.getRelatotioVistoriaSisCSV(json);
            }
            catch (Exception e)
            {
                jsonRetorno = "0";
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }
            return jsonRetorno;

        }//fim do metodo 

        /// <summary>
        /// Builds a service-order report from a filter string passed unchanged to OrdemServico.
        /// Unlike the two reports above, this one answers an empty string on failure and logs
        /// nothing.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioOrdemServico(string filtros)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objRelOs = new SELSATOR.RELATORIO.OrdemServico();
                
                // The OrdemServico instance is created just before this call and stored in
                // objRelOs, the field that GetRelatorioOrdemServicoById also overwrites.
                jsonRetorno = objRelOs.GetRelatorioOrdemServico(filtros);
            }
            catch (Exception)
            {
                jsonRetorno = "";
            }

            return jsonRetorno;
        }

        /// <summary>
        /// Returns the report for one service order by its id through the same OrdemServico class.
        /// Failure handling matches GetRelatorioOrdemServico: an empty string and no log entry.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioOrdemServicoById(long ordemServico_id)
        {
            string jsonRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objRelOs = new SELSATOR.RELATORIO.OrdemServico();

                jsonRetorno = objRelOs.GetRelatorioOrdemServicoById(ordemServico_id);
            }
            catch (Exception)
            {
                jsonRetorno = "";
            }

            return jsonRetorno;
        }

        #endregion

        #region [RELATORIO DE LAUDOS WEB]

        /// <summary>
        /// Web report operations backed by LaudosEmitidosWeb. All four methods in this region start
        /// with and fall back to null and none of them log, so credential errors and backend errors
        /// are not recorded anywhere by this layer.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioLaudosEmitidosWeb(string json)
        {
            string jsonRetorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudosEmitidosWeb = new LaudosEmitidosWeb();
                jsonRetorno = objLaudosEmitidosWeb.GetRelatorioLaudosEmitidosWeb(json);

            }
            catch (Exception)
            {
                jsonRetorno = null;
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Totals for the dashboard over a date range, a project state and a list of company ids.
        /// The dates arrive as strings and are passed on without parsing, so their format is
        /// whatever LaudosEmitidosWeb expects. The empresas list is forwarded exactly as received.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoDashBoard(string dataI, string dataF, string ufProjeto, List<long> empresas)
        {
            string jsonRetorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudosEmitidosWeb = new LaudosEmitidosWeb();
                jsonRetorno = objLaudosEmitidosWeb.GetTotalLaudoDashBoard(dataI, dataF, ufProjeto , empresas);

            }
            catch (Exception)
            {
                jsonRetorno = null;               
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Per-company dashboard list. It takes the same four inputs as GetTotalLaudoDashBoard,
        /// here named datai and dataf, and passes them in the same order to
        /// GetListaDashBoardByEmpresa.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetListaDashBoardByEmpresa(string datai, string dataf, string ufProjeto, List<long> empresas)
        {
            string jsonRetorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudosEmitidosWeb = new LaudosEmitidosWeb();
                jsonRetorno = objLaudosEmitidosWeb.GetListaDashBoardByEmpresa(datai, dataf, ufProjeto, empresas);

            }
            catch (Exception)
            {
                jsonRetorno = null;
            }
            return jsonRetorno;
        }

        /// <summary>
        /// Per-inspector report driven by the json filter, with the same null-on-failure,
        /// no-logging handling as the rest of this region.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioLaudosVistoriador(string json)
        {
            string jsonRetorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objLaudosEmitidosWeb = new LaudosEmitidosWeb();
                jsonRetorno = objLaudosEmitidosWeb.GetRelatorioLaudosVistoriador(json);

            }
            catch (Exception)
            {
                jsonRetorno = null;
            }
            return jsonRetorno;
        }
        #endregion
    }
}
