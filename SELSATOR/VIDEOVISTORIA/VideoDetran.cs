/*
 * Returns the DETRAN videos for one inspection as JSON, passing the inspection id to the video
 * data layer. On error it logs under the data layer's namespace and returns the JSON text null.
 */
using Newtonsoft.Json;
using System;
using ECVMAXWS_UTIL.ERROR;
using System.Collections.Generic;

namespace SELSATOR.VIDEOVISTORIA
{
    public class VideoDetran
    {
        private TELRERA.VIDEO.Video objVideoDetran = null;
        public string GetAllVideoDetranByVistoriaID(long vistoria_id)
        {
            List<LANREDOR.VideoDetran> lsVideo = null;
            try
            {
                // A new data-layer object per call; the field keeps only the last instance.
                objVideoDetran = new TELRERA.VIDEO.Video();
                lsVideo = objVideoDetran.GetAllVideoDetranByVistoriaID(vistoria_id);
            } catch (Exception e) { lsVideo = null; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TELRERA.VIDEO.Video).Namespace); }
            // A null list, whether from an error or from the data layer, serializes to null.
            return JsonConvert.SerializeObject(lsVideo);
        }
    }
}
