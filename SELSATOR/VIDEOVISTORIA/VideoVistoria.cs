/*
 * Exposes inspection video reporting: a report filtered by JSON criteria, a 360 video looked up by
 * report id, images by report id and kind, and web videos by report and company. The report and
 * image reads return an empty string both when the data layer returns null and when anything
 * throws, without logging. The 360 video string is passed through as is. The web video read logs
 * errors and returns the JSON text null.
 */
using TELRERA.RELATORIO;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SELSATOR.VIDEOVISTORIA
{
    public class VideoVistoria
    {
        private TELRERA.RELATORIO.VideoVistoria banco;
        public string GetRelatorioVideoVistoria(string filtros)
        {
            string retorno = "";
            List<RelatorioLaudoTO> lstBancoDados = null;
            try
            {
                banco = new TELRERA.RELATORIO.VideoVistoria();
                // filtros must be JSON for a Filtros object; malformed text throws and yields the
                // empty string.
                lstBancoDados = banco.GetRelatorioVideoVistoria(JsonConvert.DeserializeObject<Filtros>(filtros));
                // A null list returns early with an empty string rather than the JSON text null.
                if (lstBancoDados == null)
                    return "";
                retorno = JsonConvert.SerializeObject(lstBancoDados);
            }
            catch (Exception)
            {
                retorno = "";
            }
            return retorno;
        }

        public string GetVideo360ByLaudoId(long laudo_id)
        {
            string retorno = "";

            try
            {
                banco = new TELRERA.RELATORIO.VideoVistoria();
                // The data layer already returns a string, so no serialization happens; errors
                // produce an empty string.
                retorno = banco.GetVideo360ByLaudoId(laudo_id);
            }
            catch (Exception)
            {
                retorno = "";
            }
            return retorno;
        }
        public string GetImagensByLaudoId(long laudo_id, int tipo)
        {
            string retorno = "";
            List<ImagemVistoria> List = null;
            try
            {
                banco = new TELRERA.RELATORIO.VideoVistoria();
                // tipo is forwarded unchanged to choose which images are returned; a null list
                // gives an empty string.
                List = banco.GetImagensByLaudoId(laudo_id,tipo);
                if (List == null)
                    return "";
                retorno = JsonConvert.SerializeObject(List);
            }
            catch (Exception)
            {
                retorno = "";
            }
            return retorno;
        }

        /// <summary>
        /// Separate data-layer object for web videos, recreated on each call to
        /// GetVideosVistoriaWeb.
        /// </summary>
        private TELRERA.WEB.VIDEO.VideosVistoria objVideosVistoria = null;
        public string GetVideosVistoriaWeb(long laudo_id, long empresa_id)
        {
            List<VideoVistoriaWeb> lsVideo = null;
            try
            {
                objVideosVistoria = new TELRERA.WEB.VIDEO.VideosVistoria();
                // Both the report id and the company id are sent to the data layer, which applies
                // them to the query.
                lsVideo = objVideosVistoria.GetVideosVistoriaWeb(laudo_id, empresa_id);                
            } catch (Exception e) { lsVideo = null; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace); }
            return JsonConvert.SerializeObject(lsVideo);
        }
    }
}
