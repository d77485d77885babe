/*
 * Turns camera, box and streaming-request calls into JSON strings over one TELRERA.CAMERAS.Cameras
 * instance, which the constructor builds and every method shares. The list inserts deserialize a
 * JSON list, hand it to that instance and serialize its result. On failure, the list inserts log
 * and return the JSON text false, and the list queries log and return an empty string. The
 * remote-camera query logs and serializes null. The single streaming-request methods return a
 * SolicitacaoStreaming with codigoResultado -1 and the message, and the pending-request query
 * serializes null without logging.
 */
using System;
using System.Collections.Generic;
using LANREDOR.CAMERAS;
using TELRERA.CAMERAS;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.JSON;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;

namespace SELSATOR.CAMERAS
{
    public class Cameras
    {
        /// <summary>
        /// Created once in the constructor and reused by every call; an exception from its
        /// constructor is not caught here and reaches whoever builds Cameras.
        /// </summary>
        TELRERA.CAMERAS.Cameras banco = null;

        public Cameras()
        {
            this.banco = new TELRERA.CAMERAS.Cameras();
        }

        public string InsertCameraOcr(string cameras)
        {
            try
            {
                // Deserialization and the insert both sit inside the try, so malformed JSON also
                // yields the JSON text false.
                var objCameras = JsonConvert.DeserializeObject<List<CamerasOCR>>(cameras);
                return JsonConvert.SerializeObject(banco.InsertCameraOcr(objCameras));
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                return JsonConvert.SerializeObject(false);
            }
        }

        public string GetAllCamerasOCRByEmpresaID(Int64 empresa_id)
        {
            string resultado = "";

            try
            {
                resultado = JsonConvert.SerializeObject(this.banco.GetAllCamerasOCRByEmpresaId(empresa_id));
            }
            catch (Exception ex)
            {
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                resultado = "";
            }

            return resultado;
        }
        public string InsertCameraPanoramica(string cameras)
        {
            try
            {
                var objCameras = JsonConvert.DeserializeObject<List<CamerasPanoramicas>>(cameras);
                return JsonConvert.SerializeObject(this.banco.InsertCameraPanoramica(objCameras));
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                return JsonConvert.SerializeObject(false);
            }
        }

        public string GetAllCamerasPanoramicasByEmpresaId(Int64 empresa_id)
        {
            string cameras = "";
            List<CamerasPanoramicas> obj;

            try
            {
                // The list is held in a local and serialized as a separate step; a throw in either
                // step ends in the catch with an empty string.
                obj = this.banco.GetAllCamerasPanoramicasByEmpresaId(empresa_id);
                cameras = JsonConvert.SerializeObject(obj);
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                cameras = "";
            }

            return cameras;
        }

        public string GetAllCamerasPanoramicasByEmpresaPc(Int64 empresa_id, string cameraPanoramica_identificacaoPC)
        {
            string cameras = "";
            List<CamerasPanoramicas> obj;

            try
            {
                // The PC identification string is passed through unchanged alongside the company
                // id.
                obj = this.banco.GetAllCamerasPanoramicasByEmpresaPc(empresa_id, cameraPanoramica_identificacaoPC);
                cameras = JsonConvert.SerializeObject(obj);
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                cameras = "";
            }

            return cameras;
        }

        public string GetAllCamerasPanoramicasRemotasByProjeto(string empresa_projeto)
        {
            List<CameraPanoramicaRemota> retorno = null;
            try
            {
                retorno = this.banco.GetAllCamerasPanoramicasRemotasByProjeto(empresa_projeto);
            }
            catch (System.Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                // Unlike the list queries above, this failure path serializes null, giving the
                // text null instead of an empty string.
                retorno = null;
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(retorno);
        }

        public string InsertDadosBoxes(string boxes)
        {
            try
            {
                // Boxes arrive as a JSON list of BoxVistoriaCameras and follow the same
                // false-on-failure rule as the camera inserts.
                var objBoxes = JsonConvert.DeserializeObject<List<BoxVistoriaCameras>>(boxes);
                return JsonConvert.SerializeObject(this.banco.InsertDadosBoxes(objBoxes));
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                return JsonConvert.SerializeObject(false);
            }
        }

        public string GetAllBoxesByEmpresaId(Int64 empresa_id)
        {
            List<BoxVistoriaCameras> obj = null;
            string s = "";

            try
            {
                obj = this.banco.GetAllBoxesByEmpresaId(empresa_id);
                s = JsonConvert.SerializeObject(obj);
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.CAMERAS.Cameras).Namespace);
                // Failure returns an empty string, which is not valid JSON, whereas success
                // returns a serialized list.
                s = "";
            }

            return s;
        }

        public string InsertSolicitacaoStreaming(string json)
        {
            LANREDOR.CAMERAS.SolicitacaoStreaming retorno = null;

            try
            {
                LANREDOR.CAMERAS.SolicitacaoStreaming entrada = JsonConvert.DeserializeObject<LANREDOR.CAMERAS.SolicitacaoStreaming>(json);

                retorno = this.banco.InsertSolicitacaoStreaming(entrada);
            }
            catch (System.Exception ex)
            {
                // An exception leaves retorno unassigned, so a new SolicitacaoStreaming is built
                // to carry codigoResultado -1 and the exception message; this failure path is not
                // logged.
                if (retorno == null)
                    retorno = new LANREDOR.CAMERAS.SolicitacaoStreaming();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string UpdateSolicitacaoStreaming(string json)
        {
            LANREDOR.CAMERAS.SolicitacaoStreaming retorno = null;

            try
            {
                LANREDOR.CAMERAS.SolicitacaoStreaming entrada = JsonConvert.DeserializeObject<LANREDOR.CAMERAS.SolicitacaoStreaming>(json);
                retorno = this.banco.UpdateSolicitacaoStreaming(entrada);
            }
            catch (System.Exception ex)
            {
                // Same error shape as InsertSolicitacaoStreaming: the caller gets either the lower
                // layer's result or a SolicitacaoStreaming with code -1.
                if (retorno == null)
                    retorno = new LANREDOR.CAMERAS.SolicitacaoStreaming();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetSolicitacaoStreamingByID(Int64 solicitacaoStreaming_id)
        {
            LANREDOR.CAMERAS.SolicitacaoStreaming retorno = null;

            try
            {
                retorno = this.banco.GetSolicitacaoStreamingByID(solicitacaoStreaming_id);
            }
            catch (System.Exception ex)
            {
                if (retorno == null)
                    retorno = new LANREDOR.CAMERAS.SolicitacaoStreaming();

                // A lookup that throws still returns an object carrying code -1 and the message,
                // rather than null.
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetAllSolicitaoStreamingPendente(Int64 empresa_id, Int64 cameraPanoramica_id)
        {
            List<LANREDOR.CAMERAS.SolicitacaoStreaming> retorno = null;
            try
            {
                retorno = this.banco.GetAllSolicitaoStreamingPendente(empresa_id, cameraPanoramica_id);
            }
            catch (System.Exception)
            {
                // The pending list falls back to null without logging, so a failure and a null
                // result from the lower layer serialize alike.
                retorno = null;
            }

            return JsonConvert.SerializeObject(retorno);
        }
    }
}
