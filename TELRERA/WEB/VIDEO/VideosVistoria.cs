/*
 * Collects the video paths stored for one report and one company, tags each path as '360' or
 * 'PANORAMICA', and maps every result row to a VideoVistoriaWeb. It builds a single UNION ALL
 * query over four sources, runs it through the inherited select, and returns null when the query
 * fails or finds no rows.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;

namespace TELRERA.WEB.VIDEO
{
    public class VideosVistoria : DataBase
    {
        public List<VideoVistoriaWeb> GetVideosVistoriaWeb(long laudo_id, long empresa_id)
        {
            List<VideoVistoriaWeb> LISTVIDEO = null;
            string sql = "";
            DataSet dt = null;
            try
            {
                sql = "SELECT '360' AS tipo , laudoTO_video AS pathVideo FROM tblDORROVO_LaudoTO WHERE laudoTO_id =" + laudo_id + " AND empresa_id = " + empresa_id;
                sql += " UNION ALL ";
                sql += " SELECT '360' AS tipo , laudoSISCSV_video AS pathVideo FROM tblDORROVO_LaudoSISCSV WHERE laudoSISCSV_id = " + laudo_id + " AND empresa_id =" + empresa_id;
                sql += " UNION ALL";
                // This mobile-video branch filters only on laudo_id and has no empresa_id
                // condition.
                sql += " SELECT '360' AS tipo, videomobile_video AS pathVideo FROM tblDORROVO_VideoMobile WHERE laudo_id = " + laudo_id;
                sql += " UNION ALL ";
                // Panoramic videos are found through the videoVistoria_id of the LaudoTO row with
                // the same id and company.
                sql += " SELECT 'PANORAMICA' AS tipo , videoPanoramica_pathRemoto AS pathVideo FROM tblDORROVO_VideoPanoramica INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_VideoPanoramica.videoVistoria_id = tblDORROVO_LaudoTO.videoVistoria_id WHERE laudoTO_id = " + laudo_id + " AND tblDORROVO_LaudoTO.empresa_id = " + empresa_id;

                dt = select(sql);
                // A null here covers both a failed query and an empty result, since select returns
                // null in both cases.
                if (dt == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA O LAUDO INFORMADO.");
                LISTVIDEO = new List<VideoVistoriaWeb>();

                for (int i = 0; i < dt.Tables["TBL"].Rows.Count; i++)
                {
                    // Each row is converted by ClsUtil.ToObject, and the list keeps the row order
                    // returned by the query.
                    LISTVIDEO.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<VideoVistoriaWeb>(dt.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception xe)
            {
                // Any error discards a partly built list, so callers receive either the full list
                // or null.
                LISTVIDEO = null;
                Err.LogError(xe, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideosVistoria).Namespace);
            }
            return LISTVIDEO;
        }
    }
}
