/*
 * Forwards video requests, VideoPanoramica records and FotoPanoramicaVistoria photos to
 * TELRERA.CAMERAS.VideoVistoria, building a new instance into the shared field at each call.
 * Newtonsoft turns JSON inputs into LANREDOR objects and serializes results back. Most failures
 * are logged with Err.LogError and return an empty string. SalvarVideoCameraPanoramica instead
 * takes an object and returns false, and SaveVideoPanoramicaNew returns a VideoMobile carrying
 * codigoResultado -1 without logging.
 */
using System;
using LANREDOR.CAMERAS;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;

namespace SELSATOR.CAMERAS
{
    public class VideoVistoria
    {
        /// <summary>
        /// Reassigned at the start of every method, so it only ever holds the instance from the
        /// latest call.
        /// </summary>
        TELRERA.CAMERAS.VideoVistoria objVideo;

        public string SaveSolicitacaoVideo(string json)
        {
            string retorno = "";

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // The input is deserialized as LANREDOR.VideoVistoria, not as the TELRERA class of
                // the same name that does the saving.
                retorno = JsonConvert.SerializeObject(objVideo.SaveSolicitacaoVideo(
                    JsonConvert.DeserializeObject<LANREDOR.VideoVistoria>(json)));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string UpdateSolicitacaoVideo(string json)
        {
            string retorno = "";

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // Uses the same input type as SaveSolicitacaoVideo; a parse failure and an update
                // failure both end as an empty string.
                retorno = JsonConvert.SerializeObject(objVideo.UpdateSolicitacaoVideo(
                    JsonConvert.DeserializeObject<LANREDOR.VideoVistoria>(json)));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string GetAllVideoPendente(Int64 empresa_id, Int64 cameraPanoramica_id)
        {
            string retorno = "";
            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // Pending videos are requested by company and camera; the overload below also
                // passes a user id through.
                retorno = JsonConvert.SerializeObject(objVideo.GetAllVideoPendente(empresa_id, cameraPanoramica_id));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string GetAllVideoPendente(Int64 empresa_id, Int64 cameraPanoramica_id, Int64 usuario_id)
        {
            string retorno = "";
            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                retorno = JsonConvert.SerializeObject(objVideo.GetAllVideoPendente(empresa_id, cameraPanoramica_id, usuario_id));
            }
            catch (Exception e)
            {
                retorno = "";
                // Both overloads log under the name GetAllVideoPendente, so the log entry alone
                // does not show which one failed.
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string GetAllVideoAndamento(Int64 empresa_id)
        {
            string retorno = "";

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // In-progress videos are queried by company only, without a camera id.
                retorno = JsonConvert.SerializeObject(objVideo.GetAllVideoAndamento(empresa_id));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Takes an already built VideoPanoramica rather than JSON and returns a plain bool, not a
        /// string.
        /// </summary>
        public bool SalvarVideoCameraPanoramica(LANREDOR.VideoPanoramica videoPanoramica)
        {
            // Starts true but is always overwritten, by the lower layer's result or by false on
            // failure, so the initial value is never returned.
            bool retorno = true;

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                retorno = objVideo.SalvarVideoCameraPanoramica(videoPanoramica);
            }
            catch (Exception e)
            {
                retorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }
            return retorno;
        }

        public string GetAllVideoPanoramicaByEmpresaId(Int64 empresa_id)
        {
            string retorno = "";

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // Results are serialized as returned; an empty string signals a failure, not an
                // empty list.
                retorno = JsonConvert.SerializeObject(objVideo.GetAllVideoPanoramicaByEmpresaId(empresa_id));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string GetAllVideoPanoramicaById(Int64 videoPanoramica_id)
        {
            string retorno = "";

            try
            {
                objVideo = new TELRERA.CAMERAS.VideoVistoria();
                retorno = JsonConvert.SerializeObject(objVideo.GetAllVideoPanoramicaById(videoPanoramica_id));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string InsertFotoPanoramicaVistoria(string json)
        {
            string retorno = "";
            LANREDOR.CAMERAS.FotoPanoramicaVistoria foto = null;

            try
            {
                // The photo is deserialized before the lower-layer object is created, so malformed
                // JSON ends in the catch before any save is attempted.
                foto = JsonConvert.DeserializeObject<LANREDOR.CAMERAS.FotoPanoramicaVistoria>(json);

                this.objVideo = new TELRERA.CAMERAS.VideoVistoria();
                retorno = JsonConvert.SerializeObject(this.objVideo.InsertFotoPanoramicaVistoria(foto));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string GetFotoPanoramicaVistoria(Int64 empresa_id, Int64 cameraPanoramica_id)
        {
            string retorno = "";
            try
            {
                this.objVideo = new TELRERA.CAMERAS.VideoVistoria();
                retorno = JsonConvert.SerializeObject(objVideo.GetFotoPanoramicaVistoria(empresa_id, cameraPanoramica_id));
            }
            catch (Exception e)
            {
                retorno = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.VideoVistoria).Namespace);
            }

            return retorno;
        }

        public string SaveVideoPanoramicaNew(string json)
        {
            LANREDOR.VideoMobile retorno = null;
            try
            {
                LANREDOR.VideoMobile entrada = JsonConvert.DeserializeObject<LANREDOR.VideoMobile>(json);

                this.objVideo = new TELRERA.CAMERAS.VideoVistoria();
                // The lower layer's VideoMobile is returned as received; a new one is built only
                // when an exception leaves retorno unset.
                retorno = this.objVideo.SaveVideoPanoramicaNew(entrada);
            }
            catch (System.Exception ex)
            {
                if (retorno == null)
                    retorno = new LANREDOR.VideoMobile();

                // Failures here are not logged; the message reaches the caller in
                // descricaoResultado with codigoResultado -1.
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }
    }
}
