/*
 * Exposes SOAP web methods that each authenticate the caller from a SOAP header and then pass
 * their arguments to one business object, returning that object's result as-is. Every method
 * follows the same order: reject a missing _SoapHeader, build a new
 * SELSATOR.SOLICITACAO_ACESSO.SoapHeader validator, check the header together with the current
 * request's User-Agent, and only then create the domain object and call it. Each call assigns the
 * instance fields anew, so no business object is reused from an earlier call. A failure becomes an
 * empty string, null or false depending on the method, and only the video and boleto methods log
 * it through Err.LogError. Two laudo-type listings rethrow instead.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using LANREDOR;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;

namespace CYTELIX
{
    /// <summary>
    /// Descrição resumida de wsecvmax
    /// </summary>
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region :: PROPRIEDADES ::


        /// <summary>
        /// Holds the Boleto used by VerificaBoletoTO. It starts null and that method replaces it on
        /// every call. VerificaBoletoRetorno uses objBoletoRetorno instead, so this field is read
        /// nowhere else.
        /// </summary>
        private SELSATOR.BOLETO.Boleto objBoleto = null;
        #endregion


        #region :: TIPO LAUDO ::

        /// <summary>
        /// Looks up a laudo type by id through TipoLaudo. The SoapHeader attribute binds the
        /// incoming header to _SoapHeader. Because the direction is InOut, that field is also
        /// written back into the response header.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTipoLaudoTOById(long tipoVistoriaTO_id)
        {
            // Starts as the empty string, which is also what the catch sets, so every failure path
            // returns the same empty text.
            string strRetorno = "";

            try
            {
                // A null _SoapHeader means the request carried no header. Throwing here jumps
                // straight to the catch, so the caller gets an empty string rather than an
                // authentication error.
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                // The validator is created new on every call and is given both the header and the
                // User-Agent of the current HTTP request, so both values affect whether the call
                // goes on.
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                // HttpContext.Current is read inside the try, so any exception raised while
                // reading it is handled the same way as a failed validation.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                // The business object is created only after validation succeeds, so an
                // unauthenticated call never reaches TipoLaudo.
                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetTipoLaudoTOById(tipoVistoriaTO_id);
            }
            catch (Exception e)
            {
                // The exception is dropped without being logged. A rejected credential and a
                // failed lookup both give the caller the same empty string.
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Uses the same guard and the same empty-string failure value as GetTipoLaudoTOById, but
        /// looks up by name. The name is passed on unchanged, so any matching rules belong to
        /// TipoLaudo.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTipoLaudoTOByName(string tipoVistoriaTO_name)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetTipoLaudoTOByName(tipoVistoriaTO_name);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Lists laudo types for a project and passes the denatran flag straight to TipoLaudo.
        /// Unlike the lookups above, this method rethrows, so missing or rejected credentials and
        /// any data error reach the client as a SOAP fault.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoLaudoByProjeto(long projeto_id, bool denatran)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetAllTipoLaudoByProjeto(projeto_id, denatran);
            }
            catch (Exception e)
            {
                // The bare throw keeps the original stack trace. On this path strRetorno is never
                // returned.
                throw;
            }

            return strRetorno;
        }

        /// <summary>
        /// Variant without the denatran flag. It rethrows like GetAllTipoLaudoByProjeto, so callers
        /// must handle SOAP faults here too.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoLaudoByProjetoAll(long projeto_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetAllTipoLaudoByProjetoAll(projeto_id);
            }
            catch (Exception e)
            {
                throw;
            }

            return strRetorno;
        }

        #endregion



        #region :: Motivo Vistoria DF :: 

        /// <summary>
        /// Returns every DF inspection reason through TipoLaudo, which also serves this group.
        /// Failure gives null, not an empty string, so clients of these two methods must test for
        /// null.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllMotivoVistoriaDF()
        {
            string strRetorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetAllMotivoVistoriaDF();
            }
            catch (Exception e)
            {
                // Null on failure matches the initial value. This differs from the empty string
                // returned by the other groups.
                strRetorno = null;
            }

            return strRetorno;
        }

        /// <summary>
        /// Fetches one inspection reason by id through TipoLaudo. Like GetAllMotivoVistoriaDF, it
        /// returns null when validation or the lookup throws.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetMotivoVistoriaDFByMovitoId(long motivoVistoria_id)
        {
            string strRetorno = null;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoLaudo = new SELSATOR.TIPO_LAUDO.TipoLaudo();
                strRetorno = objTipoLaudo.GetMotivoVistoriaDFByMovitoId(motivoVistoria_id);
            }
            catch (Exception e)
            {
                strRetorno = null;
            }

            return strRetorno;
        }

        #endregion



        #region :: DETRANTO ::
        /// <summary>
        /// Queries a new vehicle by placa, renavam, chassi and motor for a given vistoriador_id and
        /// delegates to DetranTO. Any exception, including a failed credential check, is swallowed
        /// with no log entry and becomes an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultarVeiculoNovo(string placa, string renavam, string chassi, string motor, long vistoriador_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                // A new DetranTO is built on each call, so objDetranTO never holds an instance
                // from an earlier call.
                objDetranTO = new SELSATOR.DETRANTO.DetranTO();
                strRetorno = objDetranTO.ConsultarVeiculoNovo(placa, renavam, chassi, motor, vistoriador_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }


        /// <summary>
        /// Runs the same credential check and the same DetranTO.ConsultarVeiculoNovo call, with
        /// identical arguments, as ConsultarVeiculoNovo. The two web methods differ only in their
        /// published name, so a change to one should be mirrored in the other.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultarVeiculoNovo_Suporte(string placa, string renavam, string chassi, string motor, long vistoriador_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDetranTO = new SELSATOR.DETRANTO.DetranTO();
                strRetorno = objDetranTO.ConsultarVeiculoNovo(placa, renavam, chassi, motor, vistoriador_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }


        /// <summary>
        /// Forwards an inspection result, given as a JSON string, along with the laudo number and
        /// the inspector. The JSON is not parsed here, so only DetranTO checks its shape. Any
        /// failure inside it comes back as an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InformarResultadoLaudo(string json, long vistoriador_id, long numerolaudo)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDetranTO = new SELSATOR.DETRANTO.DetranTO();
                strRetorno = objDetranTO.InformarResultadoLaudo(json, vistoriador_id, numerolaudo);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Looks up a laudo by year and number. It calls DetranTO.ConsultaLaudo, a method whose
        /// name differs from this web method's name.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultaLaudoDentrannet(int anoLaudo, int numeroLaudo)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDetranTO = new SELSATOR.DETRANTO.DetranTO();
                // anoLaudo and numeroLaudo are forwarded in the same order and unchanged. Both are
                // int here, so the caller must send values that fit that type.
                strRetorno = objDetranTO.ConsultaLaudo(anoLaudo, numeroLaudo);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }


        /// <summary>
        /// Same as ConsultaLaudoDentrannet: it calls the same ConsultaLaudo with the same arguments
        /// under a second published name.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string ConsultaLaudoDentrannet_suporte(int anoLaudo, int numeroLaudo)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDetranTO = new SELSATOR.DETRANTO.DetranTO();
                strRetorno = objDetranTO.ConsultaLaudo(anoLaudo, numeroLaudo);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }


        #endregion



        #region :: TIPO FOTO UF ::

        /// <summary>
        /// Lists photo types for a state code through TipoFotoUF. The UF string is forwarded
        /// without being normalised, so any handling of case or blanks happens in TipoFotoUF.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoFotoUF(string UF)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                // TipoFotoUF comes from SELSATOR.IMAGEM, and each photo-type method builds its own
                // instance.
                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.GetAllTipoFotoUF(UF);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Calls a different TipoFotoUF method from GetAllTipoFotoUF, even though both endpoints
        /// take only a state code. The two endpoints are therefore not aliases of each other.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoFotoByUF(string uf)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.GetAllTipoFotoByUF(uf);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }
        /// <summary>
        /// Narrows the photo-type list by state and by vehicle-type code, and passes both values to
        /// TipoFotoUF unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoFotoByUFTipoVeiculo(string uf, long tipoVeiculo_codigo)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.GetAllTipoFotoByUFTipoVeiculo(uf, tipoVeiculo_codigo);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Fetches one photo type by id. For an id with no match, the caller gets whatever
        /// TipoFotoUF returns. Only an exception forces the empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTipoFotoByID(long tipoFotoUF_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.GetTipoFotoByID(tipoFotoUF_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Creates a photo type from a JSON payload parsed by TipoFotoUF. Failures are not logged
        /// and become an empty string, so a client cannot tell a rejected credential from a failed
        /// insert.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertTipoFotoUF(string json)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.InsertTipoFotoUF(json);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        /// <summary>
        /// Updates a photo type from JSON. It uses the same validation, and the same unlogged
        /// empty-string failure, as InsertTipoFotoUF.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateTipoFotoUF(string json)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoFotoUF = new SELSATOR.IMAGEM.TipoFotoUF();
                strRetorno = objTipoFotoUF.UpdateTipoFotoUF(json);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        #endregion



        #region :: TIPO_PLACA ::

        /// <summary>
        /// Returns the plate types returned by TipoPlaca.GetAllTipoPlacaInutilizada. It takes no
        /// argument, so any filtering happens inside TipoPlaca.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoPlacaInutilizada()
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoPlaca = new SELSATOR.TIPOPLACA.TipoPlaca();
                strRetorno = objTipoPlaca.GetAllTipoPlacaInutilizada();
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        #endregion


        #region :: Código de Erro DENATRAN ::

        /// <summary>
        /// Looks up the DENATRAN error entry for a numeric code through CodigoErroDENATRAN and
        /// forwards the long code unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetErroDENATRANByCodigo(long codigo)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objErro = new SELSATOR.ERRODENATRAN.CodigoErroDENATRAN();
                strRetorno = objErro.GetErroDENATRANByCodigo(codigo);
            }
            catch (Exception e)
            {
                strRetorno = "";
            }

            return strRetorno;
        }

        #endregion



        #region :: Videos Vistoriador ::

        /// <summary>
        /// Saves a video request from JSON through VideoVistoria. This group differs from the
        /// earlier ones by logging each swallowed exception before it returns an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SaveSolicitacaoVideo(string json)
        {
            string strRetorno = "";

            try
            {

                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.SaveSolicitacaoVideo(json);
            }
            catch (Exception e)
            {
                strRetorno = "";
                // MethodBase.GetCurrentMethod().Name gives this web method's name, here
                // "SaveSolicitacaoVideo". GetType().Namespace gives the namespace of the
                // instance's runtime type, so each log entry names the endpoint that failed.
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;

        }
        /// <summary>
        /// Updates an existing video request from JSON. Validation, logging and the empty-string
        /// failure value match SaveSolicitacaoVideo.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateSolicitacaoVideo(string json)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.UpdateSolicitacaoVideo(json);
            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }
        /// <summary>
        /// Lists pending videos for a company and a panoramic camera by calling the two-argument
        /// GetAllVideoPendente.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideoPendente(long empresa_id, long cameraPanoramica_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.GetAllVideoPendente(empresa_id, cameraPanoramica_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }
        /// <summary>
        /// Mobile variant that calls the three-argument GetAllVideoPendente, so usuario_id also
        /// reaches VideoVistoria along with the company and camera ids.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideoPendenteMobile(long empresa_id, long cameraPanoramica_id, long usuario_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.GetAllVideoPendente(empresa_id, cameraPanoramica_id, usuario_id);

            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }

        #endregion



        #region :: VIDEO PANORAMICA ::

        /// <summary>
        /// Unlike its neighbours, this method returns a Boolean and deserialises the payload
        /// itself: v must be JSON matching VideoPanoramica, and the resulting object is handed to
        /// VideoVistoria.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public Boolean SalvarVideoCameraPanoramica(string v)
        {
            // Starts at true but is always overwritten, by the business result on success or by
            // false in the catch.
            Boolean retorno = true;

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Json.NET throws on malformed JSON, which lands in the catch and returns false.
                // The credential checks fail the same way, so the caller cannot tell bad
                // credentials from bad JSON.
                VideoPanoramica videoPanoramica = Newtonsoft.Json.JsonConvert.DeserializeObject<VideoPanoramica>(v);
                
                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                // The business method receives the deserialised object, not the raw text, and its
                // Boolean is returned directly.
                retorno = objVideo.SalvarVideoCameraPanoramica(videoPanoramica);

            }
            catch (Exception e)
            {
                // False covers every failure path here, including a missing or rejected header,
                // and each failure is logged first.
                retorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Lists panoramic videos for a company. Failures are logged and return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideoPanoramicaByEmpresaId(long empresa_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.GetAllVideoPanoramicaByEmpresaId(empresa_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);

            }
            return strRetorno;
        }

        /// <summary>
        /// Fetches panoramic video data for one videoPanoramica_id through
        /// VideoVistoria.GetAllVideoPanoramicaById and returns its text unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideoPanoramicaById(long videoPanoramica_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.GetAllVideoPanoramicaById(videoPanoramica_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);

            }

            return strRetorno;
        }

        /// <summary>
        /// Lists videos in progress for a company through VideoVistoria.GetAllVideoAndamento.
        /// Validation, logging and the empty-string failure value match the rest of the video
        /// group.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideoAndamento(long empresa_id)
        {
            string strRetorno = "";

            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.GetAllVideoAndamento(empresa_id);
            }
            catch (Exception e)
            {
                strRetorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);

            }
            return strRetorno;
        }

        /// <summary>
        /// Saves a panoramic video from a JSON string. Unlike SalvarVideoCameraPanoramica, it does
        /// not parse the JSON here: it passes the raw text to SaveVideoPanoramicaNew and returns a
        /// string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SaveVideoPanoramicaNew(string json)
        {
            string strRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                strRetorno = objVideo.SaveVideoPanoramicaNew(json);
            }
            catch (Exception ex)
            {
                strRetorno = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }

        #endregion



        #region :: BOLETO ::

        /// <summary>
        /// Checks a boleto number through Boleto.VerificaBoletoUsado. This is the only method that
        /// serialises the business result itself: Json.NET turns whatever VerificaBoletoUsado
        /// returns into JSON text, so a bool, for example, arrives as "true" or "false".
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaBoletoTO(string numeroBoleto)
        {
            string strRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // This method alone assigns the objBoleto field declared above.
                objBoleto = new SELSATOR.BOLETO.Boleto();
                // If serialisation throws, the catch logs the error and returns an empty string,
                // the same as a failed lookup.
                strRetorno = JsonConvert.SerializeObject(objBoleto.VerificaBoletoUsado(numeroBoleto));
            }
            catch (Exception ex)
            {
                strRetorno = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }
        /// <summary>
        /// Checks a boleto for a company. The business method already returns a string, so nothing
        /// is serialised here. The call goes through objBoletoRetorno rather than objBoleto.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaBoletoRetorno(long empresa_id, string numeroBoleto)
        {
            string strRetorno = "";
            try
            {
                if (_SoapHeader == null) throw new Exception("Credenciais não informadas.");
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBoletoRetorno = new SELSATOR.BOLETO.Boleto();
                strRetorno = objBoletoRetorno.VerificaBoletoRetorno(empresa_id,numeroBoleto);
            }
            catch (Exception ex)
            {
                // The failure value is the empty string, and the logged entry carries this
                // method's name and namespace, as in VerificaBoletoTO.
                strRetorno = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
            }

            return strRetorno;
        }
        #endregion

    }
}
