/*
 * Publishes SOAP web methods that pass requests to SELSATOR helpers for captadores, postos/pátios,
 * access requests, QR authentication of laudos, streaming requests, server information and app
 * crash records. Most methods follow the same steps in order. They reject a call that has no SOAP
 * header, validate that header together with the request's User-Agent through
 * SOLICITACAO_ACESSO.SoapHeader, create a new helper and return its string result unchanged. Any
 * exception along the way is caught and turned into null, so a caller gets the same null for a
 * missing header, rejected credentials or a helper failure. ValidarAcesso, GetIpClient,
 * GetInfoServidor, WsExceptionInsertCrash and GetServidorTESTE do not run the header check.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.SqlClient;
using LANREDOR;

namespace CYTELIX
{
    public partial class wsecvmax : WebService
    {
        /// <summary>
        /// ASP.NET fills this from the incoming SOAP header named in the SoapHeader attributes
        /// below, and it stays null when the client sends no header, which is why each guarded
        /// method tests it first. Because the direction is InOut, the same object is also
        /// serialized back into the response header.
        /// </summary>
        public SoapHeaderHelp _SoapHeader = null;
        /// <summary>
        /// Helper references start as null. The methods in this file assign the one they need just
        /// before calling it and never reuse an instance from an earlier assignment.
        /// </summary>
        private SELSATOR.USUARIO.Usuario objUsuario = null;
        private SELSATOR.MUNICIPIO.Municipio objMunicipio = null;
        private SELSATOR.CEP.Cep objCep = null;
        private SELSATOR.EMPRESA.Empresa objEmpresa = null;
        private SELSATOR.BIOMETRIA.Biometria objBiometria = null;
        private SELSATOR.VEICULO.MarcaModelo objMarcaModelo = null;
        private SELSATOR.VEICULO.Cor objCor = null;
        private SELSATOR.VEICULO.Tipo objTipoVeiculo = null;
        private SELSATOR.VEICULO.Especie objEspecie = null;
        private SELSATOR.VEICULO.Combustivel objCombustivel = null;
        private SELSATOR.VEICULO.Categoria objCategoria = null;
        private SELSATOR.VEICULO.Carroceria objCarroceria = null;
        private SELSATOR.VEICULO.Classificacao objClassificacao = null;
        private SELSATOR.CHECKLIST.CheckListSISCSV objCheckList = null;
        private SELSATOR.PROPRIETARIO.Proprietario objProprietario = null;
        private SELSATOR.VEICULO.Veiculo objVeiculo = null;
        private SELSATOR.LAUDO.LaudoSISCSV objLaudo = null;
        private SELSATOR.LAUDO.LaudoTO objLaudoTO = null;
        private SELSATOR.AUTENTICACAO.Autenticacao objAutenticacao = null;
        private SELSATOR.LAUDO.TipoVistoriaTO objTipoVistoriaTO = null;
        private SELSATOR.VISTORIABOX.VistoriaBox objVistoriaBox = null;
        private SELSATOR.RELATORIO.LautoTO objRelatorioTO = null;
        private SELSATOR.RELATORIO.LaudoSISCSV objRelatorioSISCSV = null;
        private SELSATOR.RELATORIO.OrdemServico objRelOs = null;
        private SELSATOR.CAMERAS.Cameras objCameras = null;
        private SELSATOR.DETRAN_PARA.DetranPara objDetranPara = null;
        private SELSATOR.DOCUMENTO.Documento objDocumento = null;
        private SELSATOR.LOCAISPERMITIDOS.LocaisPermitidos objLocausPermitidos = null;
        private SELSATOR.TIPO_LAUDO.TipoLaudo objTipoLaudo = null;
        private SELSATOR.DETRANTO.DetranTO objDetranTO = null;
        private SELSATOR.IMAGEM.TipoFotoUF objTipoFotoUF = null;
        private SELSATOR.TIPOPLACA.TipoPlaca objTipoPlaca = null;
        private SELSATOR.CAMERAS.VideoVistoria objVideo = null;
        private SELSATOR.VIDEOVISTORIA.VideoDetran objVideoDetran = null;
        private SELSATOR.BOLETO.BoletoTO objBoletoTOApi = null;
        private SELSATOR.BOLETO.Boleto objBoletoRetorno = null;
        private SELSATOR.DASHBOARD.DashBoard objDashBoard = null;
        private SELSATOR.UPDATE.Update objUpdate = null;
        private SELSATOR.VIDEOVISTORIA.VideoVistoria objVideoVistoria = null;
        private SELSATOR.IMAGEM.Imagem objImagem = null;
        private SELSATOR.IMAGEM.ImagemDetran objImagemDetran = null;
        private SELSATOR.CONFIGURACAO.Configuracao objConfiguracao = null; 
        private SELSATOR.MESAANALISE.MesaAnalise objAnalise = null;
        private SELSATOR.ORDEMSERVICO.OrdemServico objOrdemServico = null;
        private SELSATOR.PESQUISA.Pesquisa objPesquisa = null;
        private SELSATOR.SIGNATURE.SignatureDocument objSignature = null;
        private SELSATOR.PRODESP.VISTORIA_FIXA.VistoriaFixa objProdespVistoriaFixa = null;
        private SELSATOR.FINANCEIRO.FormaPagamento objFormaPagamento = null;
        private SELSATOR.FINANCEIRO.Pagamento objPagamento = null;

        //----------------CONTROLE DE PRODESP-----------------

        private SELSATOR.PRODESP.CHECKLIST.CheckList objCheckListSp = null;
        private SELSATOR.PRODESP.MOVEL.VistoriaMovel objVistoriaMovel = null;

        private SELSATOR.RETORNO.Retorno objRetorno = null;
        private SELSATOR.RF.ReceitaFederal objReceitaFederal = null;
        private SELSATOR.UGC.UGC objUGC = null;
        private SELSATOR.GRUPOUSUARIO.GrupoUsuarioUGC objGrupoUsuario = null;

        private SELSATOR.USUARIO.UsuarioWeb objUsuarioWeb = null;
        private SELSATOR.RELATORIO.LaudosEmitidosWeb objLaudosEmitidosWeb = null;

        //-----------------------------------------------------

        private SELSATOR.PROJETO.Projeto objProjeto = null;
        private SELSATOR.DF.DFIntegracao objDFIntegracao = null;

        /// <summary>
        /// Replaced with a new Captador by each captador method before its query runs.
        /// </summary>
        private SELSATOR.CAPTADOR.Captador objCaptador = null;

        /// <summary>
        /// Every posto/pátio method below assigns a new PostoPatio here, so state from a previous
        /// call is not carried into the next one.
        /// </summary>
        private SELSATOR.POSTO.PostoPatio objPostoPatio = null;

        /// <summary>
        /// Assigned by ValidarAcesso, which runs without the SOAP header check.
        /// </summary>
        private SELSATOR.VALIDAR_ACESSO.ValidarAcesso objValidarAcesso = null;

        /// <summary>
        /// Holds the helper for the access-request methods; each of them creates a new
        /// SolicitacaoAcesso after its credentials pass.
        /// </summary>
        private SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso objSolicitacao = null;
        /// <summary>
        /// Header validator, created again in every guarded method. It receives both the header and
        /// the caller's User-Agent, so its verdict depends on both values.
        /// </summary>
        private SELSATOR.SOLICITACAO_ACESSO.SoapHeader objValidarSoapHeader = null;

        private SELSATOR.INFOSERVER.InfoServer objInfoServer = null;

        private SELSATOR.CRASHES.CrashApp objAppCrash = null;

        /// <summary>
        /// Returns the string that Captador.GetCaptadorByID produces for one id. Null stands
        /// equally for a missing header, a failed validation or a lookup error.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetCaptadorByID(long captador_id)
        {
            String retorno = null;
            try
            {
                // This test runs before validation so ValidarSoapHeader is never called with a
                // null header. The message text is lost, because the catch below only sets the
                // result to null.
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                // The current HTTP request's User-Agent is passed as the second input to the
                // check. A false result throws before any helper is created.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCaptador = new SELSATOR.CAPTADOR.Captador();

                retorno = objCaptador.GetCaptadorByID(captador_id);


            }
            catch (Exception e)
            {
                // Every failure path ends here, including the two credential exceptions thrown
                // above. Nothing is logged in this method, so the exception detail is discarded.
                retorno = null;
            }

            return retorno;

        }


        /// <summary>
        /// Uses the same guarded steps as GetCaptadorByID and returns whatever Captador reports for
        /// every captador of one empresa_id.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllCaptadorByEmpresaID(long empresa_id)
        {
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCaptador = new SELSATOR.CAPTADOR.Captador();



                retorno = objCaptador.GetAllCaptadorByEmpresaID(empresa_id);


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }


        //-----*-----------------------TESTE-CAPTADOR-------------------*--------------
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetIpClient()
        {
            // This method carries the SoapHeader attribute but never reads _SoapHeader, so it
            // answers whether or not a header was sent. It returns UserHostAddress directly and,
            // unlike ValidarAcesso, ignores X-Forwarded-For, so it reports the immediate peer.
            return HttpContext.Current.Request.UserHostAddress;
        }

        //------------------------POSTO-PATIO--------------------------

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String InsertPostoPatio(String json)
        {
            // Passes the json string to PostoPatio.InsertPostoPatio without parsing it and returns
            // that method's string. The result is null if the header check or the insert throws.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                // Validation happens before PostoPatio is created, so a rejected header never
                // reaches the insert.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader,HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();

                retorno = objPostoPatio.InsertPostoPatio(json);


            }
            catch(Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String UpdatePostoPatio(String json)
        {
            // Mirrors InsertPostoPatio but calls UpdatePostoPatio. There is no separate id
            // parameter, so the json is the only input to the update.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();

                retorno = objPostoPatio.UpdatePostoPatio(json);


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetPostoPatioByID(long postoPatio_id)
        {
            // Looks up one posto/pátio by its numeric id after the header check and returns the
            // helper's string, or null on any failure.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();
                
                retorno = objPostoPatio.GetPostoPatioByID(postoPatio_id);


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllPostoPatio()
        {
            // Takes no filter, so the helper alone decides which records make up the full listing.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();

                retorno = objPostoPatio.GetAllPostoPatio();


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllPostoPatioUtlizados()
        {
            // Same guarded steps, calling PostoPatio.GetAllPostoPatioUtlizados. The method name is
            // spelled exactly as the helper method it forwards to.
            String retorno = null;
            try
            {
                if (_SoapHeader == null ) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();

                retorno = objPostoPatio.GetAllPostoPatioUtlizados();


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllPostoPatioByProjetoID(long projeto_id)
        {
            // Forwards projeto_id as the only filter to PostoPatio.GetAllPostoPatioByProjetoID.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objPostoPatio = new SELSATOR.POSTO.PostoPatio();

                retorno = objPostoPatio.GetAllPostoPatioByProjetoID(projeto_id);


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        //--------------------VALIDAR-ACESSO--------------------

         
        [WebMethod]
        public String ValidarAcesso(string token_acesso)
        {
            // Has no SOAP header requirement. The token and the resolved client address are the
            // only values passed to ValidaPermissaoAcesso, whose string becomes the response.
            string retorno = "";
            try
            {
                // Defaults to the address of the direct peer connection.
                var remoteIpAddress = HttpContext.Current.Request.UserHostAddress;

                var forwardedHeader = HttpContext.Current.Request.Headers["X-Forwarded-For"];

                // When X-Forwarded-For is present, its first comma-separated entry replaces the
                // peer address. For a header "A, B" the address used is "A". The entry is not
                // trimmed.
                if (!string.IsNullOrEmpty(forwardedHeader))
                    remoteIpAddress = forwardedHeader.Split(',')[0];
                

                objValidarAcesso = new SELSATOR.VALIDAR_ACESSO.ValidarAcesso();


                retorno = objValidarAcesso.ValidaPermissaoAcesso(token_acesso, remoteIpAddress);

            }
            catch (Exception e)
            {
                // Unlike the other methods here, the exception is rethrown, so the client receives
                // a SOAP fault instead of null.
                throw;
            }

            return retorno;

        }

        //-------------SOLICITAÇÃO-DE-ACESSO----------

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String SetStatusSolicitacaoAcesso(long solicitacao_id, string solicitacao_status)
        {
            // Forwards the request id and the new status text directly to SolicitacaoAcesso. The
            // status value is not checked in this method.
            String retorno = null;
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSolicitacao = new SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso();

                retorno = objSolicitacao.SetStatusSolicitacaoAcesso(solicitacao_id, solicitacao_status);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String SetStatusSolicitacaoAcessoMobile(long solicitacao_id, string imei, string solicitacao_status)
        {
            // Same as SetStatusSolicitacaoAcesso, with the device imei forwarded as an extra
            // argument between the id and the status.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSolicitacao = new SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso();

                retorno = objSolicitacao.SetStatusSolicitacaoAcessoMobile(solicitacao_id, imei, solicitacao_status);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetSoliciacaoByID(long solicitacaoAcesso_id)
        {
            // Fetches one access request by id through SolicitacaoAcesso after the header check.
            // The helper method is spelled GetSoliciacaoByID, like this web method.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSolicitacao = new SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso();

                retorno = objSolicitacao.GetSoliciacaoByID(solicitacaoAcesso_id);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllSolicitacoesAcesso()
        {
            // Lists every access request with no filter. The response is null when credentials are
            // missing or rejected, or when the helper throws.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objSolicitacao = new SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso();


                retorno = objSolicitacao.GetAllSolicitacoesAcesso();

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        //-----------------AUTENTICAR-QR-CODE--------------------//-

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]        
        public String AutenticarLaudoSISCSVMobile(long laudoSISCSV_id)
        {
            // The empty-string default is overwritten with the helper's result on success and with
            // null on any failure, so this method never returns the initial empty string through
            // the catch.
            string retorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objAutenticacao = new SELSATOR.AUTENTICACAO.Autenticacao();

                // The helper method is AutenticaLaudoSISECVMobile, spelled differently from this
                // web method's name.
                retorno = objAutenticacao.AutenticaLaudoSISECVMobile(laudoSISCSV_id);


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String AutenticarLaudoTOVMobile(long laudoTO_id)
        {
            // Counterpart of AutenticarLaudoSISCSVMobile for a laudoTO id, calling
            // Autenticacao.AutenticaLaudoTOMobile.
            string retorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objAutenticacao = new SELSATOR.AUTENTICACAO.Autenticacao();

                retorno = objAutenticacao.AutenticaLaudoTOMobile(laudoTO_id);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        //-----------------CONTROLLER-DE-CAMERAS-----STREAMING-----VIDEO-CAPTURA-------

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String InsertSolicitacaoStreaming(String json)
        {
            // Sends the json describing a streaming request to Cameras.InsertSolicitacaoStreaming
            // and returns its string unchanged.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objCameras = new SELSATOR.CAMERAS.Cameras();


                retorno = objCameras.InsertSolicitacaoStreaming(json);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String UpdateSolicitacaoStreaming(String json)
        {
            // Passes the json to Cameras.UpdateSolicitacaoStreaming. As with the insert, no id is
            // passed outside the json.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCameras = new SELSATOR.CAMERAS.Cameras();

                retorno = objCameras.UpdateSolicitacaoStreaming(json);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }


        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetSolicitacaoStreamingByID(long solicitacaoStreaming_id)
        {
            // Reads one streaming request by id. The response is null when credentials are missing
            // or rejected, or when the helper throws.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCameras = new SELSATOR.CAMERAS.Cameras();

                retorno = objCameras.GetSolicitacaoStreamingByID(solicitacaoStreaming_id);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }


        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public String GetAllSolicitaoStreamingPendente(long empresa_id, long cameraPanoramica_id)
        {
            // Forwards both empresa_id and cameraPanoramica_id to
            // Cameras.GetAllSolicitaoStreamingPendente, which decides how the two filters combine.
            String retorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();

                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCameras = new SELSATOR.CAMERAS.Cameras();

                retorno = objCameras.GetAllSolicitaoStreamingPendente(empresa_id, cameraPanoramica_id);

            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }


        //-----------------------

        //----------SERVER-HEALTH-REPORT----------

        [WebMethod]
        public String GetInfoServidor()
        {
            // Has no header check. It returns InfoServer's report, or null if creating the helper
            // or reading the information throws.
            string retorno = "";

            try
            {
                objInfoServer = new SELSATOR.INFOSERVER.InfoServer();

                retorno = objInfoServer.GetInfoServidor();


            }
            catch (Exception e)
            {
                retorno = null;
            }

            return retorno;

        }

        //---------------EXCEPTION-APPCRASH-----------------------

        [WebMethod]
        public String WsExceptionInsertCrash(long usuario_id, string json)
        {
            // Always returns an empty string. InsertCrashApp's outcome is never read and any
            // exception is swallowed, so a caller cannot tell whether the crash record was stored.
            string retorno = "";

            try
            {
                objAppCrash = new SELSATOR.CRASHES.CrashApp();

                objAppCrash.InsertCrashApp(usuario_id, json);


            }
            catch (Exception e)
            {
                retorno = "";
            }

            return retorno;

        }

        /// <summary>
        /// Has neither a header check nor a try/catch, so any exception from StiaucaoPlaca or from
        /// reading busca.Result reaches the caller as a SOAP fault.
        /// </summary>
        [WebMethod]
        public String GetServidorTESTE()
        {
            SELSATOR.RPA.StiaucaoPlaca testeControllerRpa = new SELSATOR.RPA.StiaucaoPlaca();

            var busca = testeControllerRpa.GetTableData();

            return busca.Result; 


        }

    }
}
