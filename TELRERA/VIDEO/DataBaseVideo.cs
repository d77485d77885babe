/*
 * Stores and retrieves inspection videos. GetAllVideoDetranByVistoriaID lists the video paths of a
 * report from two sources, each tagged by type. The mobile methods keep one row per uploaded video
 * in tblDORROVO_VideoMobile, and its video column holds a server file path. Saving writes each
 * base64 video into a folder read from filecnfg.ini plus the company id, then records the path.
 * Reading loads those files back as base64 text. SaveVideosMobile replaces a report's mobile
 * videos by deleting its rows before inserting the new ones.
 */
using ECVMAXWS_UTIL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using LANREDOR;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.ERROR;
using ECVMAXWS_UTIL.INI;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.VIDEO
{
    public class Video : DataBase
    {
        #region METODOS PUBLICOS
        /// <summary>
        /// The parameter is matched against laudoTO_id. The UNION ALL combines the panoramic video
        /// paths of the report's linked video record, tagged 'P', with the report's own
        /// laudoTO_video, tagged 'M'. So a report with two panoramic rows yields three entries. It
        /// returns null on a null DataSet or any error.
        /// </summary>
        public List<VideoDetran> GetAllVideoDetranByVistoriaID(long vistoria_id)
        {
            List<VideoDetran> ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT tblDORROVO_VideoPanoramica.videoPanoramica_pathRemoto AS video_video";
                SQL += " , 'P' as video_tipo";
                SQL += " FROM tblDORROVO_VideoPanoramica ";
                SQL += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_VideoPanoramica.videoVistoria_id = tblDORROVO_LaudoTO.videoVistoria_id";
                SQL += " WHERE tblDORROVO_LaudoTO.laudoTO_id = " + vistoria_id;
                SQL += " UNION ALL";
                SQL += " SELECT laudoTO_video AS video_video";
                SQL += " , 'M' as video_tipo";
                SQL += " FROM tblDORROVO_LaudoTO WHERE laudoTO_id = " + vistoria_id;

                ds = select(SQL);

                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para os parâmetros informados.");

                ret = new List<VideoDetran>();
                for (int index = 0; index < ds.Tables["TBL"].Rows.Count; index++) { ret.Add(ClsUtil.ToObject<VideoDetran>(ds.Tables["TBL"].Rows[index])); }
            }
            catch (Exception e)
            {
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Video).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Returns the rows with videomobile_video replaced by the base64 content of the file at
        /// the stored path. Any failure, such as a missing file, makes the whole result null, and
        /// nothing is logged.
        /// </summary>
        public List<VideoMobile> GetAllVideoVistoriaMobile(long laudo_id)
        {
            List<VideoMobile> ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT videomobile_id";
                SQL += " ,laudo_id";
                SQL += " ,videomobile_tipo";
                SQL += " ,videomobile_video";
                SQL += " ,videomobile_datacadastro";
                SQL += " FROM tblDORROVO_VideoMobile";
                SQL += " WHERE laudo_id = " + laudo_id;

                openConnection();
                ds = select(SQL);

                if (ds == null)
                    throw new Exception("Nenhum video de vistoria mobile encontrado para o laudo informado.");

                ret = ClsUtil.DataTableToList<VideoMobile>(ds.Tables["TBL"]);
                for (int index = 0; index < ret.Count; index++)
                {
                    ret[index].videomobile_video = Convert.ToBase64String(File.ReadAllBytes(ret[index].videomobile_video));
                }

            }
            catch (Exception)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// A null list means nothing to save and leaves existing videos in place, while an empty
        /// list deletes them all. Inserts stop at the first failure; rows already inserted stay,
        /// and false is returned.
        /// </summary>
        public bool SaveVideosMobile(long empresa_id, long laudo_id, List<VideoMobile> videos)
        {
            bool ret = true;
            try
            {
                if (videos == null)
                    return true;

                // Only database rows are deleted here; the files they point to stay on disk.
                DeleteAllVideosByLaudoID(laudo_id);
                for (int index = 0; index < videos.Count; index++)
                {
                    if (!InsertVideoVistoriaMobile(empresa_id, laudo_id, videos[index]))
                        throw new Exception("Ocorreu um problema ao salvar video da vistoria mobile.");
                }
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Video).Namespace);
            }
            return ret;
        }
        #endregion

        #region METODOS PRIVADOS
        /// <summary>
        /// Writes the video file before inserting its row, so a failed insert leaves the file
        /// without a row. It returns false after logging on any error.
        /// </summary>
        private bool InsertVideoVistoriaMobile(long empresa_id, long laudo_id, VideoMobile video)
        {
            bool ret = true;
            string SQL = "";
            string pathServidor = "";
            int linhasAfetadas = 0;
            try
            {
                pathServidor = FileIni.IniReadValue(ClsUtil.PATHCONFIG + "filecnfg.ini", "VIDEO_MOBILE", "PATH");
                // For example, a configured PATH of base and empresa_id 7 give the folder base\7,
                // which is created on first use.
                pathServidor = pathServidor + "\\" + empresa_id;
                if (!Directory.Exists(pathServidor))
                    Directory.CreateDirectory(pathServidor);

                // A new GUID per file keeps names distinct, so repeated saves for the same report
                // do not overwrite each other.
                String nomeArquivo = Guid.NewGuid().ToString() + ".mp4";

                // The returned value replaces pathServidor with the full file path, and that path
                // is what gets stored. A null result or a missing file counts as failure.
                pathServidor = ECVMAXWS_UTIL.Video.SalvarVideoBase64(video.videomobile_video, pathServidor, nomeArquivo);
                if (pathServidor == null)
                    throw new Exception("Não foi possível salvar o video no diretorio no servidor.");

                if (!File.Exists(pathServidor))
                    throw new Exception("Não foi possível salvar o video no diretorio no servidor.");

                SQL = "INSERT INTO tblDORROVO_VideoMobile";
                SQL += " (laudo_id";
                SQL += ",videomobile_tipo";
                SQL += ",videomobile_video";
                SQL += ",videomobile_datacadastro)";
                SQL += " VALUES(?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("laudo_id", OleDbType.Numeric).Value = laudo_id;
                CM.Parameters.Add("videomobile_tipo", OleDbType.Integer).Value = video.videomobile_tipo;
                CM.Parameters.Add("videomobile_video", OleDbType.LongVarChar).Value = pathServidor;
                CM.Parameters.Add("videomobile_datacadastro", OleDbType.Date).Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                linhasAfetadas = CM.ExecuteNonQuery();
                if (linhasAfetadas == 0)
                    throw new Exception("Ocorreu um problema ao salvar video mobile no servidor.");

            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Video).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Errors are logged and swallowed, so SaveVideosMobile goes on to the inserts even if this
        /// delete failed.
        /// </summary>
        private void DeleteAllVideosByLaudoID(long laudo_id)
        {
            string SQL = "";
            int affectedRows = 0;
            try
            {
                SQL = "DELETE FROM tblDORROVO_VideoMobile WHERE laudo_id = " + laudo_id;
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                affectedRows = CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Video).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }
        #endregion
    }
}
