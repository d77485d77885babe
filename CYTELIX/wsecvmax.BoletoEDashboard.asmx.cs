/*
 * Exposes boleto, dashboard, version-check, video-inspection, image, configuration and
 * analysis-desk operations as SOAP web methods on the partial wsecvmax service. Each method runs
 * the same sequence. First it requires the _SoapHeader credentials. Then it validates them,
 * together with the request's User-Agent, through a freshly created SoapHeader object. Finally, in
 * all but GetDataHora, it creates the matching SELSATOR helper, stores it in an instance field and
 * returns the helper's string unchanged. Exceptions raised inside each method's try block are
 * caught there and turned into a null or empty reply, and only some of the catch blocks record the
 * error through Err.LogError.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using LANREDOR;
using System.Web;
using System.Web.Services;
using SoapHeaderAttribute = System.Web.Services.Protocols.SoapHeaderAttribute;
using SoapHeaderDirection = System.Web.Services.Protocols.SoapHeaderDirection;
using SELSATOR.SOLICITACAO_ACESSO;
using ECVMAXWS_UTIL.ERROR;
using System.Net.Mail;
using SELSATOR.BOLETO;
using SELSATOR.DASHBOARD;
using SELSATOR.UPDATE;
using SELSATOR.VIDEOVISTORIA;
using SELSATOR.IMAGEM;
using SELSATOR.CONFIGURACAO;
using SELSATOR.MESAANALISE;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region BOLETO_TO

        /// <summary>
        /// Passes numeroBoleto unchanged to BoletoTO.VerificaStatusBoleto once the credential
        /// checks succeed; this layer does no validation of the number, so an empty or null value
        /// reaches the helper as it arrived.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerificaStatusBoleto(string numeroBoleto)
        {
            // Starting from null means that any failure before the helper returns leaves null as
            // the answer, and a rejected header and a helper error look identical to the caller.
            string ret = null;
            try
            {
                // The SoapHeader attribute fills _SoapHeader from the incoming envelope; when the
                // client sends no header the field stays null, and throwing here sends control to
                // the catch block, which produces the null reply.
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                // Validation receives the caller's User-Agent along with the header; a false
                // result is turned into an exception so that rejection takes the same catch path
                // as every other failure.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // A new BoletoTO is created on every call and kept in objBoletoTOApi; each boleto
                // method assigns this field before using it, so no helper state from an earlier
                // call is read here.
                objBoletoTOApi = new BoletoTO();
                ret = objBoletoTOApi.VerificaStatusBoleto(numeroBoleto);

            }
            catch (Exception ex)
            {
                // Failures end here with a null result, and this catch block does not call
                // Err.LogError.
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// traz a lista de unidades do pagarme
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetUnidades()
        {
            // Unlike the other boleto methods, this one JSON-encodes the helper's string before
            // returning it, so the client receives a quoted JSON string literal instead of the raw
            // text: a helper result of {"a":1} comes back as "{\"a\":1}", with outer quotes added
            // and inner quotes escaped.
            string ret = null;
            try
            {
                //valida sessão
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objBoletoTOApi = new BoletoTO();
                ret = objBoletoTOApi.GetUnidades();

            }
            catch (Exception ex)
            {
                // The null set here still reaches SerializeObject below, which turns it into the
                // four-character text null rather than a null reference.
                ret = null;
            }
            // Serialization sits outside the try block, so it runs on the success path and the
            // failure path alike and is the last step either way.
            return JsonConvert.SerializeObject(ret);
        }

        /// <summary>
        /// Cria boleto no pagarme
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GerarBoleto(string json)
        {
            // The json argument goes to BoletoTO.GerarBoleto as raw text; unlike the configuration
            // and analysis save methods, this layer does no deserialization, so how malformed JSON
            // is handled depends entirely on the helper.
            string ret = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objBoletoTOApi = new BoletoTO();
                ret = objBoletoTOApi.GerarBoleto(json);

            }
            catch (Exception ex)
            {
                // A failed creation returns null with nothing logged, so a null reply does not
                // tell whether the credentials or the creation step failed.
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// busca o arquivo pdf do boleto
        /// </summary>
        /// <param name="numeroBoleto"></param>
        /// <returns></returns>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetPdfBoleto(string numeroBoleto)
        {
            // Returns the PDF in whatever string form BoletoTO.GetPdfBoleto produces; this method
            // adds no encoding or wrapping of its own, unlike GetUnidades.
            string ret = null;
            try
            {
                //valida sessão
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objBoletoTOApi = new BoletoTO();
                ret = objBoletoTOApi.GetPdfBoleto(numeroBoleto);

            }
            catch (Exception ex)
            {
                // Null is the failure reply here as well, with no log entry.
                ret = null;
            }
            return ret;
        }

        #endregion BOLETO_TO

        #region DASHBOARD

        /// <summary>
        /// Each dashboard method takes a company id and a date string and passes both untouched to
        /// DashBoard; the date is not parsed in this layer, so its accepted format is set by the
        /// helper.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoSISCSV(long empresa_id, string date)
        {
            // Dashboard results default to the empty string rather than null, and a failure also
            // returns the empty string.
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // A new DashBoard replaces whatever objDashBoard held, so each dashboard call
                // works with its own helper instance.
                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoSISCSV(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
                // MethodBase.GetCurrentMethod().Name yields this web method's own name,
                // GetTotalLaudoSISCSV, and typeof(wsecvmax).Namespace yields CYTELIX, so the log
                // entry identifies the endpoint without a hand-written string.
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Same flow as GetTotalLaudoSISCSV but calling the Conforme variant; because the logging
        /// call finds the method name by reflection, a copy of this method needs no change to its
        /// catch block.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoSISCSVConforme(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoSISCSVConforme(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Returns an empty string on failure like its siblings, but its catch block does not call
        /// Err.LogError, so failures of this count leave no log entry.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoSISCSVNaoConforme(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoSISCSVNaoConforme(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Repeats the SISCSV pattern for the TO totals, with identical credential checks,
        /// empty-string default and logging on failure.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoTO(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoTO(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Conforme variant of the TO total; apart from the helper method called, the flow and
        /// logging match GetTotalLaudoTO.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoTOConforme(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoTOConforme(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Like GetTotalLaudoSISCSVNaoConforme, this non-conforming count returns an empty string
        /// on failure without calling Err.LogError.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetTotalLaudoTONaoConforme(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetTotalLaudoTONaoConforme(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Chart data comes back as the single string DashBoard.GetDadosChartDashBoard builds from
        /// the company id and date; this method does not inspect or reshape it.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDadosChartDashBoard(long empresa_id, string date)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objDashBoard = new DashBoard();
                ret = objDashBoard.GetDadosChartDashBoard(empresa_id, date);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        #endregion DASHBOARD

        #region UPDATE

        /// <summary>
        /// Calls the parameterless Update.GetVersion overload; VerifcaVersaoSistemaUpdate below
        /// calls the overload that takes a system name, and the two endpoints differ only in that
        /// argument.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VeirifcaVersaoUpdate()
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // A new Update helper is stored in objUpdate on each call, replacing any earlier
                // instance.
                objUpdate = new Update();
                ret = objUpdate.GetVersion();
            }
            catch (Exception ex)
            {
                // Here logging comes before ret is reset, the reverse of the dashboard methods;
                // the order has no effect because ret is only read after the catch block.
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// The sistema text is forwarded unchanged to Update.GetVersion(string); a null or unknown
        /// name is handled only by that helper, and any exception it raises is logged and answered
        /// with an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string VerifcaVersaoSistemaUpdate(string sistema)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objUpdate = new Update();
                ret = objUpdate.GetVersion(sistema);
            }
            catch (Exception ex)
            {
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                ret = "";
            }

            return ret;
        }

        #endregion UPDATE

        #region VIDEO_VISTORIA

        /// <summary>
        /// filtros stays a raw string here and is interpreted by VideoVistoria, whereas
        /// GetAllListaAnaliseByFiltro deserializes its filter text into Filtros before calling its
        /// helper.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetRelatorioVideoVistoria(string filtros)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // The helper type is written with its full namespace; it is the same
                // SELSATOR.VIDEOVISTORIA type imported at the top of the file.
                objVideoVistoria = new SELSATOR.VIDEOVISTORIA.VideoVistoria();
                ret = objVideoVistoria.GetRelatorioVideoVistoria(filtros);
            }
            catch (Exception ex)
            {
                // A failed report request returns an empty string and is not logged.
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Unlike the other video methods, this one defaults to null and returns null on failure,
        /// so callers must check for null rather than empty text.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetVideosVistoriaWeb(long laudo_id, long empresa_id)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objVideoVistoria = new SELSATOR.VIDEOVISTORIA.VideoVistoria();
                ret = objVideoVistoria.GetVideosVistoriaWeb(laudo_id, empresa_id);
            }
            catch (Exception ex)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Looks up the 360-degree video by inspection report id alone, with no company id, unlike
        /// GetVideosVistoriaWeb; failures return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetVideo360ByLaudoId(long laudo_id)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objVideoVistoria = new SELSATOR.VIDEOVISTORIA.VideoVistoria();
                ret = objVideoVistoria.GetVideo360ByLaudoId(laudo_id);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// tipo is an int passed through unchanged; which values are accepted is decided by
        /// VideoVistoria.GetImagensByLaudoId, not here.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetImagensByLaudoId(long laudo_id, int tipo)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objVideoVistoria = new SELSATOR.VIDEOVISTORIA.VideoVistoria();
                ret = objVideoVistoria.GetImagensByLaudoId(laudo_id, tipo);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Returns the server clock only after the credential check succeeds; this is the only
        /// method in the file that creates no helper object.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDataHora()
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }
                // DateTime.Now is the server's local time and the text carries no offset; the
                // pattern gives year, month, day, 24-hour hour, minutes and seconds in
                // fixed-width, zero-padded fields, 19 characters in all, so plain string
                // comparison orders two such values by time.
                ret = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception ex)
            {
                // A rejected header yields an empty string instead of a timestamp, so callers must
                // check for empty text before parsing.
                ret = "";
            }

            return ret;
        }

        #endregion VIDEO_VISTORIA

        #region IMAGEM

        /// <summary>
        /// The brand-model code, photo type and inspection id go straight to
        /// Imagem.GetImagensComparacaoByMarcaModeloId; failures return an empty string without a
        /// log entry.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetImagensComparacaoByMarcaModeloId(long marcamodelo_codigo, string tipoFoto, long vistoria_id)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // objImagem is reassigned on each call, so no helper state is shared between
                // requests through this field.
                objImagem = new Imagem();
                ret = objImagem.GetImagensComparacaoByMarcaModeloId(marcamodelo_codigo, tipoFoto, vistoria_id);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        #endregion IMAGEM

        #region IMAGEM_DETRAN

        /// <summary>
        /// Defaults to null, so a failed credential check or helper error reaches the caller as
        /// null rather than as empty text.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetImagemDetran(long vistoria_id, string imagemVistoria_tipo)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // A new ImagemDetran is created and kept in objImagemDetran before the lookup by
                // inspection id and image type.
                objImagemDetran = new ImagemDetran();
                ret = objImagemDetran.GetImagemDetran(vistoria_id, imagemVistoria_tipo);
            }
            catch (Exception ex)
            {
                ret = null;
            }

            return ret;
        }

        #endregion IMAGEM_DETRAN

        #region CONFIGURACAO

        /// <summary>
        /// _configuracoes must be JSON text that Json.NET can map onto a
        /// List&lt;ConfiguracaoGeral&gt;, normally an array of objects; the typed list, not the
        /// text, is what reaches the helper.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarConfiguracoesGerais(string _configuracoes)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                // The helper is created before the JSON is parsed, so a parse failure still leaves
                // a new Configuracao in objConfiguracao.
                objConfiguracao = new Configuracao();
                // Parsing happens in this layer, so malformed JSON raises a Json.NET exception
                // that is logged and answered with an empty string; the JSON text null yields a
                // null list, which is passed on to the helper as it is.
                var configuracoes = JsonConvert.DeserializeObject<List<ConfiguracaoGeral>>(_configuracoes);
                ret = objConfiguracao.SalvarConfiguracoesGerais(configuracoes);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Reads every general configuration entry for one company id and returns the helper's
        /// string unchanged; failures are logged and answered with an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllConfiguracaoGeralByEmpresaId(long empresa_id)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objConfiguracao = new Configuracao();
                ret = objConfiguracao.GetAllConfiguracaoGeralByEmpresaId(empresa_id);
            }
            catch (Exception ex)
            {
                ret = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return ret;
        }

        #endregion CONFIGURACAO

        #region MESA_ANALISE

        /// <summary>
        /// The filtros text is deserialized into Filtros here; with Json.NET's default settings,
        /// JSON properties that match no Filtros member are ignored and members absent from the
        /// JSON keep their default values.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllListaAnaliseByFiltro(string filtros)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                // A malformed filter string throws during this call, before the helper runs, and
                // the caller receives an empty string without a log entry.
                var config = JsonConvert.DeserializeObject<Filtros>(filtros);
                ret = objAnalise.GetAllListaAnaliseByFiltro(config);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Takes raw json and lets MesaAnalise.GetAllListaAnaliseByWeb do any parsing, unlike
        /// GetAllListaAnaliseByFiltro, which builds a Filtros object first.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllListaAnaliseByWeb(string json)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                ret = objAnalise.GetAllListaAnaliseByWeb(json);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Lists analyses for one company and user id pair; both ids pass through unchanged, and
        /// failures return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllListaAnalisePRByUsuario(long empresa_id, long usuario_id)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                ret = objAnalise.GetAllListaAnalisePRByUsuario(empresa_id, usuario_id);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Both save methods parse the same AnaliseRealizada shape in this layer and differ only in
        /// which MesaAnalise method receives the object.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarAnaliseRealizada(string analise)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                // Deserialization errors are caught below like any other failure, so a malformed
                // analysis payload and a failed save both return an empty string.
                var config = JsonConvert.DeserializeObject<AnaliseRealizada>(analise);
                ret = objAnalise.SalvarAnaliseRealizada(config);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Web counterpart of SalvarAnaliseRealizada; it uses the same parsing and the same
        /// empty-string failure reply but calls SalvarAnaliseRealizadaWeb on the helper.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarAnaliseRealizadaWeb(string analise)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                var config = JsonConvert.DeserializeObject<AnaliseRealizada>(analise);
                ret = objAnalise.SalvarAnaliseRealizadaWeb(config);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Fetches the analysis video for a report id and project id pair and returns the helper's
        /// string; failures return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetVideoAnalise(long laudo_id, long projeto_id)
        {
            string ret = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                ret = objAnalise.GetVideoAnalise(laudo_id, projeto_id);
            }
            catch (Exception ex)
            {
                ret = "";
            }

            return ret;
        }

        /// <summary>
        /// Insert and update of an in-progress analysis keep json as raw text for MesaAnalise and,
        /// unlike the other analysis methods, default to null and return null on failure.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertAnaliseEmAndamento(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                ret = objAnalise.InsertAnaliseEmAndamento(json);
            }
            catch (Exception ex)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Mirrors InsertAnaliseEmAndamento but calls the update method; any exception, including a
        /// rejected header, ends in a null reply with no log entry.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateAnaliseEmAndamento(string json)
        {
            string ret = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                //valida credenciais
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                {
                    throw new Exception("Credenciais informadas não foram validadas.");
                }

                objAnalise = new MesaAnalise();
                ret = objAnalise.UpdateAnaliseEmAndamento(json);
            }
            catch (Exception ex)
            {
                ret = null;
            }

            return ret;
        }

        #endregion MESA_ANALISE

    }
}
