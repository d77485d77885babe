/*
 * Exposes SOAP web methods that all follow one pattern: check, then forward. The header bound to
 * _SoapHeader must be present and must pass ValidarSoapHeader, which also receives the request's
 * User-Agent. Only then are the arguments handed unchanged to a newly created Cameras,
 * VideoVistoria, DetranPara, Documento, LocaisPermitidos, Biometria or TipoLaudo object, and its
 * string result is returned as is. Credential problems are thrown as exceptions, so they land in
 * the same catch as downstream errors. A failure comes back as an empty string, as null, or, for
 * SalvarVideoBiometria, as a serialized error object; some catch blocks log through Err.LogError
 * and others discard the exception.
 */
using SELSATOR.BIOMETRIA;
using SELSATOR.CAMERAS;
using SELSATOR.DETRAN_PARA;
using SELSATOR.DOCUMENTO;
using SELSATOR.LOCAISPERMITIDOS;
using SELSATOR.SOLICITACAO_ACESSO;
using SELSATOR.TIPO_LAUDO;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Web;
using System.Web.Services;
using SoapHeaderAttribute = System.Web.Services.Protocols.SoapHeaderAttribute;
using SoapHeaderDirection = System.Web.Services.Protocols.SoapHeaderDirection;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region CAMERA OCR
        /// <summary>
        /// Inserts through Cameras.InsertCameraOcr and passes the json text on without parsing it,
        /// so malformed input fails only inside Cameras and is then logged and answered with an
        /// empty string. The [SoapHeader] attribute resolves to SoapHeaderAttribute through the
        /// alias among the usings. InOut makes the framework fill _SoapHeader from the request and
        /// also write that member back into the response.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertCameraOcr(string json)
        {
            // Empty string is this method's failure value. A successful call returns the output of
            // Cameras verbatim, so an empty reply is ambiguous unless Cameras never returns one.
            string toReturn = "";
            try
            {
                // A request sent without the header leaves _SoapHeader null. Throwing here instead
                // of returning routes this case through the catch below, so it is logged under
                // this method's name like any other failure.
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    // SoapHeader here is created with new, so it is not the abstract protocol
                    // header class; it is the type that offers ValidarSoapHeader. The aliases
                    // above import only SoapHeaderAttribute and SoapHeaderDirection, so the two
                    // names do not clash. A fresh instance is stored in objValidarSoapHeader
                    // before it is read.
                    objValidarSoapHeader = new SoapHeader();

                    // HttpContext.Current.Request is the ASP.NET request being served. Its
                    // UserAgent is null when the client sent no User-Agent header, and that null
                    // is passed to the check as is. A false result becomes an exception that takes
                    // the same path as a missing header.
                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader,HttpContext.Current.Request.UserAgent))
                    {
                        // Cameras is constructed only after validation succeeds, so no downstream
                        // object exists for rejected calls.
                        objCameras = new Cameras();
                        toReturn = objCameras.InsertCameraOcr(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception ex)
            {
                toReturn = "";
                // For example, MethodBase.GetCurrentMethod().Name yields InsertCameraOcr and
                // typeof(wsecvmax).Namespace yields CYTELIX, so the entry names the web method
                // without hard-coded strings. The exception message separates "Credenciais não
                // informadas." and "Credenciais informadas não foram validadas." from errors
                // raised inside Cameras.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Read counterpart of InsertCameraOcr, returning the Cameras.GetAllCamerasOCRByEmpresaID
        /// output for empresa_id. The catch takes no exception variable and logs nothing. A missing
        /// header, rejected credentials and a query error all yield the same empty string and leave
        /// no log entry.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllCamerasOCRByEmpresaID(long empresa_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.GetAllCamerasOCRByEmpresaID(empresa_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception)
            {
                toReturn = "";
            }
            return toReturn;
        }
        #endregion


        #region CAMERAS PANORÂMICAS
        /// <summary>
        /// Same flow as InsertCameraOcr, but forwards the json to Cameras.InsertCameraPanoramica.
        /// Failures are logged under the name InsertCameraPanoramica and answered with an empty
        /// string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertCameraPanoramica(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    // A rejection here throws "Credenciais informadas não foram validadas.", which
                    // becomes the logged exception message; the caller sees only the empty string.
                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.InsertCameraPanoramica(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the Cameras.GetAllCamerasPanoramicasByEmpresaId output for empresa_id. As in the
        /// other reads whose catch has no variable, every failure becomes an empty string without a
        /// call to Err.LogError.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllCamerasPanoramicasByEmpresaId(long empresa_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.GetAllCamerasPanoramicasByEmpresaId(empresa_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception)
            {
                toReturn = "";
            }
            return toReturn;
        }

        /// <summary>
        /// Plain [WebMethod] without a Description, so the service help page shows no text for it.
        /// Both arguments go to Cameras.GetAllCamerasPanoramicasByEmpresaPc in the same order. A
        /// cameraPanoramica_identificacaoPC element left out of the request arrives as null and is
        /// forwarded without a check.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllCamerasPanoramicasByEmpresaPc(long empresa_id, string cameraPanoramica_identificacaoPC)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.GetAllCamerasPanoramicasByEmpresaPc(empresa_id, cameraPanoramica_identificacaoPC);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception)
            {
                // Unlogged failure path: the empty string is the only signal the client gets.
                toReturn = "";
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards empresa_projeto to Cameras.GetAllCamerasPanoramicasRemotasByProjeto. Unlike the
        /// neighbouring camera reads, its failure value is null rather than an empty string, and
        /// the exception is not logged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllCamerasPanoramicasRemotasByProjeto(string empresa_projeto)
        {
            // Starts as null, so every path that does not complete the Cameras call returns null,
            // including both credential checks.
            string toReturn = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // The string from Cameras, null included, is returned untouched.
                        objCameras = new Cameras();
                        toReturn = objCameras.GetAllCamerasPanoramicasRemotasByProjeto(empresa_projeto);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception)
            {
                toReturn = null;
            }
            return toReturn;
        }
        #endregion


        #region FOTOS PANORÂMICAS
        /// <summary>
        /// Hands the json to VideoVistoria.InsertFotoPanoramicaVistoria rather than to Cameras.
        /// Failures are logged and returned as an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertFotoPanoramicaVistoria(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // The fully qualified name fixes VideoVistoria to SELSATOR.CAMERAS
                        // whatever other namespaces are imported. The instance goes into objVideo,
                        // not objCameras.
                        objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                        toReturn = objVideo.InsertFotoPanoramicaVistoria(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Fetches through VideoVistoria.GetFotoPanoramicaVistoria with empresa_id and
        /// cameraPanoramica_id in that order. Both are long, so a request value that is not a valid
        /// Int64 fails during SOAP deserialization. That happens before this method runs, so it
        /// never reaches the catch or Err.LogError here.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetFotoPanoramicaVistoria(long empresa_id, long cameraPanoramica_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objVideo = new SELSATOR.CAMERAS.VideoVistoria();
                        toReturn = objVideo.GetFotoPanoramicaVistoria(empresa_id, cameraPanoramica_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                // Example: with a valid header, an exception from VideoVistoria is logged with
                // method name GetFotoPanoramicaVistoria and namespace CYTELIX, and the client
                // receives an empty string.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return toReturn;
        }
        #endregion

        #region BOULAS OCR
        /// <summary>
        /// Forwards json to Cameras.InsertDadosBoxes. Failures are logged and returned as an empty
        /// string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertDadosBoxes(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.InsertDadosBoxes(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the Cameras.GetAllBoxesByEmpresaId output for empresa_id. The catch discards the
        /// exception, so failures leave no log entry.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL CAMERAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllBoxesByEmpresaId(long empresa_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objCameras = new Cameras();
                        toReturn = objCameras.GetAllBoxesByEmpresaId(empresa_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }
            }
            catch (Exception)
            {
                toReturn = "";
            }
            return toReturn;
        }
        #endregion

        #region DETRAN PARA
        /// <summary>
        /// Forwards laudo, cnpjCredenciada and codigoDenatran unchanged and in order to
        /// DetranPara.EnviarLaudoVistoria and returns its string. The two strings are not checked
        /// here, so null or empty values reach DetranPara as they are. codigoDenatran is an int, so
        /// a non-numeric or out-of-range value is rejected by the SOAP layer before this method is
        /// entered.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM VALIDAR USUARIO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string EnviarLaudoVistoria(string laudo, string cnpjCredenciada, int codigoDenatran)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // DetranPara is never constructed for calls whose credentials fail.
                        objDetranPara = new DetranPara();
                        toReturn = objDetranPara.EnviarLaudoVistoria(laudo, cnpjCredenciada, codigoDenatran);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                // Logged under EnviarLaudoVistoria. The empty string returned cannot be told apart
                // from an empty reply from DetranPara.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }
        #endregion

        #region DOCUMENTOS
        /// <summary>
        /// Passes json to Documento.SalvarDocumento without inspecting the content. Failures are
        /// logged and returned as an empty string.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarDocumento(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // Each method assigns a new Documento to objDocumento before use, so no
                        // call reads an instance left by another.
                        objDocumento = new Documento();
                        toReturn = objDocumento.SalvarDocumento(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Passes documento_id to Documento.DesativarDocumento and returns its reply. Failures are
        /// logged and return an empty string.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DesativarDocumento(long documento_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.DesativarDocumento(documento_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the Documento.GetAllDOcumentoByEmpresaId output for empresa_id. On failure the
        /// exception is logged first and then null is returned, not an empty string.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDOcumentoByEmpresaId(long empresa_id)
        {
            // null is both the starting value and the failure value, so callers must handle a null
            // result.
            string toReturn = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.GetAllDOcumentoByEmpresaId(empresa_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }
        #endregion

        #region DOCUMENTOS VISTORIADOR
        /// <summary>
        /// Same shape as SalvarDocumento, but forwards json to
        /// Documento.SalvarDocumentoVistoriador.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarDocumentoVistoriador(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.SalvarDocumentoVistoriador(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards documento_id to Documento.DesativarDocumentoVistoriador. Failures are logged
        /// and return an empty string.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DesativarDocumentoVistoriador(long documento_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.DesativarDocumentoVistoriador(documento_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// The exposed name ends in ID while the Documento method it calls ends in Id. Clients call
        /// GetAllDOcumentoByVistoriadorID, and that is also the name written to the log. Failure
        /// returns null after logging.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDOcumentoByVistoriadorID(long usuario_id)
        {
            string toReturn = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.GetAllDOcumentoByVistoriadorId(usuario_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards empresa_id, vistoriador_id and uf in that order to
        /// Documento.GetAllVistoriadoresBYFiltro. No filter value is checked or defaulted here, so
        /// an omitted uf reaches Documento as null. Failures are logged and return null.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVistoriadoresBYFiltro(long empresa_id, long vistoriador_id, string uf)
        {
            string toReturn = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.GetAllVistoriadoresBYFiltro(empresa_id, vistoriador_id, uf);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards uf to Documento.GetAllECVsByProjeto. It is the only Documento-backed method in
        /// this class whose catch does not log, so a failure returns null with no trace.
        /// </summary>
        [WebMethod(Description = "DOCUMENTO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllECVsByProjeto(string uf)
        {
            string toReturn = null;
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objDocumento = new Documento();
                        toReturn = objDocumento.GetAllECVsByProjeto(uf);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception)
            {
                toReturn = null;
            }
            return toReturn;
        }
        #endregion

        #region LOCIAS PERMITIDOS
        /// <summary>
        /// Takes no arguments and returns the LocaisPermitidos.GetAllLocaisPermitidos output, so
        /// the credentials are the only input checked. Failures are logged and return an empty
        /// string.
        /// </summary>
        [WebMethod(Description = "LOCIAS PERMITIDOS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllLocaisPermitidos()
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // Stored in objLocausPermitidos. The fully qualified name fixes the type
                        // to SELSATOR.LOCAISPERMITIDOS.
                        objLocausPermitidos = new SELSATOR.LOCAISPERMITIDOS.LocaisPermitidos();
                        toReturn = objLocausPermitidos.GetAllLocaisPermitidos();
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards json to LocaisPermitidos.SalvarLocalPermitido. Failures are logged and return
        /// an empty string.
        /// </summary>
        [WebMethod(Description = "LOCIAS PERMITIDOS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarLocalPermitido(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objLocausPermitidos = new SELSATOR.LOCAISPERMITIDOS.LocaisPermitidos();
                        toReturn = objLocausPermitidos.SalvarLocalPermitido(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards localPermitido_id to LocaisPermitidos.DesativarLocalPermitido. Failures are
        /// logged and return an empty string.
        /// </summary>
        [WebMethod(Description = "LOCIAS PERMITIDOS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string DesativarLocalPermitido(long localPermitido_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objLocausPermitidos = new SELSATOR.LOCAISPERMITIDOS.LocaisPermitidos();
                        toReturn = objLocausPermitidos.DesativarLocalPermitido(localPermitido_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }
        #endregion

        #region VIDEO BIOMETRIA
        /// <summary>
        /// Forwards json to Biometria.SalvarVideoBiometria. It is the only method here whose
        /// failure reply carries detail: instead of an empty string the caller gets a serialized
        /// VideoBiometria with codigoResultado -1 and the exception message.
        /// </summary>
        [WebMethod(Description = "VIDEO BIOMETRIA")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarVideoBiometria(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        // Biometria is created per call and only after the credentials pass.
                        objBiometria = new Biometria();
                        toReturn = objBiometria.SalvarVideoBiometria(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                // Built only on failure. Members not set here keep whatever defaults
                // VideoBiometria gives them.
                VideoBiometria objVideoBiometria = new VideoBiometria();
                objVideoBiometria.codigoResultado = -1;
                // Example: a request without the header yields codigoResultado -1 and
                // descricaoResultado "Credenciais não informadas.". The reason for a credential
                // failure therefore reaches the client, as does the message of any exception
                // thrown by Biometria.
                objVideoBiometria.descricaoResultado = ex.Message;

                // JsonConvert.SerializeObject runs with its default settings, so the output shape
                // follows VideoBiometria's public members and any serialization attributes on
                // them.
                toReturn = JsonConvert.SerializeObject(objVideoBiometria);

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the Biometria.GetAllVideosBiometriaByUsuarioId output for usuario_id. toReturn
        /// starts as an empty string, but the catch sets it to null, so failures return null after
        /// being logged.
        /// </summary>
        [WebMethod(Description = "VIDEO BIOMETRIA")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVideosBiometriaByUsuarioId(long usuario_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objBiometria = new Biometria();
                        // Nothing inspects the result: whatever Biometria returns, including an
                        // empty string, is the successful reply.
                        toReturn = objBiometria.GetAllVideosBiometriaByUsuarioId(usuario_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }
        #endregion

        #region TIPO LAUDO TO
        /// <summary>
        /// Forwards json to TipoLaudo.SalvarTipoLaudoTO. Failures are logged and return an empty
        /// string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SalvarTipoLaudoTO(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objTipoLaudo = new TipoLaudo();
                        toReturn = objTipoLaudo.SalvarTipoLaudoTO(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Update counterpart of SalvarTipoLaudoTO: forwards json to
        /// TipoLaudo.AtualizarTipoLaudoTO. Validation is the same, and failures are logged and
        /// return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AtualizarTipoLaudoTO(string json)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objTipoLaudo = new TipoLaudo();
                        toReturn = objTipoLaudo.AtualizarTipoLaudoTO(json);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception ex)
            {
                toReturn = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the TipoLaudo.GetAllTipoLaudoTO output for projeto_id. The catch discards the
        /// exception, so failures give an empty string and no log entry.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoLaudoTO(long projeto_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objTipoLaudo = new TipoLaudo();
                        toReturn = objTipoLaudo.GetAllTipoLaudoTO(projeto_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception)
            {
                toReturn = "";
            }
            return toReturn;
        }

        /// <summary>
        /// Forwards status and projeto_id, in that order, to TipoLaudo.GetAllTipoLaudoTOByStatus.
        /// status is a bool, so the request must carry a valid xsd boolean (true, false, 1 or 0),
        /// or deserialization fails before this method runs. Failures inside are not logged and
        /// return an empty string.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllTipoLaudoTOByStatus(bool status, long projeto_id)
        {
            string toReturn = "";
            try
            {
                if (_SoapHeader == null)
                {
                    throw new Exception("Credenciais não informadas.");
                }
                else
                {
                    objValidarSoapHeader = new SoapHeader();

                    // The credential check completes before status or projeto_id is used anywhere.
                    if (objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    {
                        objTipoLaudo = new TipoLaudo();
                        toReturn = objTipoLaudo.GetAllTipoLaudoTOByStatus(status, projeto_id);
                    }
                    else
                        throw new Exception("Credenciais informadas não foram validadas.");
                }

            }
            catch (Exception)
            {
                toReturn = "";
            }
            return toReturn;
        }
        #endregion
    }
}
