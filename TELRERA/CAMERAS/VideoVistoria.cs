/*
 * Stores and reads camera inspection video requests, panoramic videos, panoramic photos and mobile
 * videos through the connection CN and command CM inherited from DataBase. Writes follow one
 * pattern: openConnection, a new OleDbCommand whose ? placeholders are filled by Parameters.Add,
 * ExecuteNonQuery, and closeConnection in finally. A write that affects zero rows throws. Reads
 * concatenate numeric ids into SQL text, call select, and map rows of table "TBL" to objects with
 * ClsUtil.ToObject. Each method catches its own exceptions and reports failure as false, null, or
 * codigoResultado -1 with the message, and some also log through Err.LogError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace TELRERA.CAMERAS
{
    public class VideoVistoria : DataBase
    {
        /// <summary>
        /// Inserts a request row with the caller's ids, path, status and plate, and takes the
        /// registration date from the server clock. OLE DB binds ? placeholders by position, not by
        /// name, so the Parameters.Add calls must keep the same order as the column list. Any
        /// failure, including zero affected rows, is logged and returns false.
        /// </summary>
        public bool SaveSolicitacaoVideo(LANREDOR.VideoVistoria video)
        {
            bool ret = true;
            string sql = "";
            int i = 0;
            try
            {
                sql = "INSERT INTO tblDORROVO_VideoVistoria";
                sql += @" (empresa_id
                            , usuario_id
                            , ordemservico_id
                            , cameraPanoramica_id
                            , videoVistoria_path
                            , videoVistoria_status
                            , videoVistoria_placa
                            , videoVistoria_dataCadastro)";
                sql += " VALUES(?,?,?,?,?,?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = video.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = video.usuario_id;
                CM.Parameters.Add("ordemservico_id", OleDbType.Numeric, 18).Value = video.ordemservico_id;
                CM.Parameters.Add("cameraPanoramica_id", OleDbType.Numeric, 18).Value = video.cameraPanoramica_id;
                CM.Parameters.Add("videoVistoria_path", OleDbType.VarChar, 500).Value = video.videoVistoria_path;
                CM.Parameters.Add("videoVistoria_status", OleDbType.VarChar, 1).Value = video.videoVistoria_status;
                // A null plate is stored as an empty string rather than DBNull.
                CM.Parameters.Add("videoVistoria_placa", OleDbType.VarChar, 10).Value = @video.videoVistoria_placa == null ? "" : video.videoVistoria_placa;
                // The registration date is the local server time, passed as yyyy-MM-dd HH:mm:ss
                // text.
                CM.Parameters.Add("videoVistoria_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                i = CM.ExecuteNonQuery();
                if (i == 0)
                    throw new Exception("ERRO AO SALVAR SOLICITACAO DE VIDEO.");
            }
            catch (Exception ex)
            {
                ret = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Overwrites path, status, plate and thumbnail of the row whose videoVistoria_id is
        /// concatenated into the WHERE clause. The four values are bound by position in SET order.
        /// If no row has that id, ExecuteNonQuery returns 0, and the thrown exception is logged and
        /// gives false.
        /// </summary>
        public bool UpdateSolicitacaoVideo(LANREDOR.VideoVistoria video)
        {
            bool ret = true;
            string sql = "";
            int i = 0;
            try
            {
                sql = "UPDATE tblDORROVO_VideoVistoria SET ";
                sql += @" videoVistoria_path = ?
                            , videoVistoria_status = ?
                            , videoVistoria_placa = ?
                            , videoVistoria_thumbnail = ?";
                sql += " WHERE videoVistoria_id = " + video.videoVistoria_id;

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);
                CM.Parameters.Add("videoVistoria_path", OleDbType.VarChar, 500).Value = video.videoVistoria_path;
                CM.Parameters.Add("videoVistoria_status", OleDbType.VarChar, 1).Value = video.videoVistoria_status;
                CM.Parameters.Add("videoVistoria_placa", OleDbType.VarChar, 10).Value = video.videoVistoria_placa == null ? "" : video.videoVistoria_placa;
                // A null thumbnail is written as DBNull, which clears the column, whereas a null
                // plate above becomes an empty string.
                CM.Parameters.Add("videoVistoria_thumbnail", OleDbType.LongVarChar).Value = (object)video.videoVistoria_thumbnail ?? DBNull.Value;
                i = CM.ExecuteNonQuery();
                if (i == 0)
                    throw new Exception("ERRO AO SALVAR SOLICITACAO DE VIDEO.");
            }
            catch (Exception ex)
            {
                ret = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Lists the requests of one company and camera whose status is 'P' or 'F', one object per
        /// row. A DataSet with no rows gives an empty list, while a null DataSet or any error gives
        /// null, so callers have to tell null apart from an empty list.
        /// </summary>
        public List<LANREDOR.VideoVistoria> GetAllVideoPendente(long empresa_id, long cameraPanoramica_id)
        {
            List<LANREDOR.VideoVistoria> lvideo = null;
            string sql = "";
            try
            {
                sql = "SELECT videoVistoria_id";
                sql += " , empresa_id";
                sql += " , usuario_id";
                sql += " , ordemservico_id";
                sql += " , cameraPanoramica_id";
                sql += " , videoVistoria_placa";
                sql += " , videoVistoria_path";
                sql += " , videoVistoria_status";
                sql += " , videoVistoria_dataCadastro";
                sql += " FROM tblDORROVO_VideoVistoria";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND cameraPanoramica_id = " + cameraPanoramica_id;
                sql += " AND videoVistoria_status IN('P','F')";

                var ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM SOLICITACAO ENCONTRADA.");

                lvideo = new List<LANREDOR.VideoVistoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lvideo.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VideoVistoria>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                lvideo = null;
            }
            return lvideo;
        }

        
        /// <summary>
        /// This overload also filters by usuario_id, accepts statuses 'P', 'A' and 'O', and leaves
        /// out the plate column. CONVERT style 121 cut to CHAR(10) keeps only the yyyy-mm-dd part
        /// of the registration date, so ToObject receives a string there, not a date and time.
        /// </summary>
        public List<LANREDOR.VideoVistoria> GetAllVideoPendente(long empresa_id, long cameraPanoramica_id, long usuario_id)
        {
            List<LANREDOR.VideoVistoria> lvideo = null;
            string sql = "";
            try
            {
                sql = "SELECT videoVistoria_id";
                sql += " , empresa_id";
                sql += " , usuario_id";
                sql += " , ordemservico_id";
                sql += " , cameraPanoramica_id";
                sql += " , videoVistoria_path";
                sql += " , videoVistoria_status";
                sql += " , CONVERT(CHAR(10),videoVistoria_dataCadastro,121) AS videoVistoria_dataCadastro";
                sql += " FROM tblDORROVO_VideoVistoria";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND cameraPanoramica_id = " + cameraPanoramica_id;
                sql += " AND usuario_id = " + usuario_id;
                sql += " AND videoVistoria_status IN('P','A','O')";

                var ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM SOLICITACAO ENCONTRADA.");

                lvideo = new List<LANREDOR.VideoVistoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lvideo.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VideoVistoria>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                lvideo = null;
            }
            return lvideo;
        }

        /// <summary>
        /// Lists a company's requests with status 'A' registered within the last hour, including
        /// the thumbnail. DATEDIFF(HOUR, ...) counts hour boundaries crossed, not elapsed minutes.
        /// A row from 10:59 checked at 11:00 gives 1 and is excluded, while one from 10:00 checked
        /// at 10:59 gives 0 and is included.
        /// </summary>
        public List<LANREDOR.VideoVistoria> GetAllVideoAndamento(long empresa_id)
        {
            List<LANREDOR.VideoVistoria> lvideo = null;
            string sql = "";
            try
            {
                sql = "SELECT videoVistoria_id";
                sql += " , empresa_id";
                sql += " , usuario_id";
                sql += " , ordemservico_id";
                sql += " , cameraPanoramica_id";
                sql += " , videoVistoria_placa";
                sql += " , videoVistoria_path";
                sql += " , videoVistoria_status";
                sql += " , videoVistoria_dataCadastro";
                sql += " , videoVistoria_thumbnail";
                sql += " FROM tblDORROVO_VideoVistoria";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND videoVistoria_status IN('A')";
                sql += " AND DATEDIFF(HOUR, videoVistoria_dataCadastro,GETDATE()) < 1";

                var ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM SOLICITACAO ENCONTRADA.");

                lvideo = new List<LANREDOR.VideoVistoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lvideo.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VideoVistoria>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                lvideo = null;
            }
            return lvideo;
        }

        /// <summary>
        /// Inserts a panoramic video row for an existing request and copies its empresa_id and
        /// usuario_id through GetEmpresaUsuarioByVistoriaID. If that lookup returns null, reading
        /// empresaUsuario.empresa_id throws a NullReferenceException and the method returns false.
        /// Failures here are not logged, unlike in the request methods.
        /// </summary>
        public bool SalvarVideoCameraPanoramica(LANREDOR.VideoPanoramica v)
        {
            bool ret = true;
            string sql = "";
            int i = 0;
            try
            {
                //BUSCAR EMPRESA E USUARIO DA VISTORIA
                LANREDOR.EmpresaUsuarioId empresaUsuario = GetEmpresaUsuarioByVistoriaID(v.videoVistoria_id);

                sql = "INSERT INTO tblDORROVO_VideoPanoramica";
                sql += @" (videoVistoria_id
                            , empresa_id
                            , usuario_id
                            , veiculo_placa
                            , videoPanoramica_pathLocal
                            , videoPanoramica_pathRemoto
                            , videoPanoramica_dataCadastro)";
                sql += " VALUES(?,?,?,?,?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);
                CM.Parameters.Add("videoVistoria_id", OleDbType.Numeric, 18).Value = v.videoVistoria_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = empresaUsuario.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = empresaUsuario.usuario_id;
                CM.Parameters.Add("veiculo_placa", OleDbType.VarChar, 8).Value = v.veiculo_placa;
                CM.Parameters.Add("videoPanoramica_pathLocal", OleDbType.VarChar, 500).Value = v.videoPanoramica_pathLocal;
                CM.Parameters.Add("videoPanoramica_pathRemoto", OleDbType.VarChar, 500).Value = v.videoPanoramica_pathRemoto;
                CM.Parameters.Add("videoPanoramica_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                i = CM.ExecuteNonQuery();
                if (i == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR VIDEO PANORAMICA NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                ret = false;
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Returns every panoramic video of a company, mapped row by row, or null when select
        /// yields null or any error occurs.
        /// </summary>
        public List<LANREDOR.VideoPanoramica> GetAllVideoPanoramicaByEmpresaId(long empresa_id)
        {
            List<LANREDOR.VideoPanoramica> lcam = null;
            string sql = "";
            try
            {
                sql = "SELECT videoPanoramica_id";
                sql += " ,videoVistoria_id";
                sql += " ,empresa_id";
                sql += " ,usuario_id";
                sql += " , ordemservico_id";
                sql += " ,videoPanoramica_pathLocal";
                sql += " ,videoPanoramica_pathRemoto";
                sql += " ,videoPanoramica_dataCadastro";
                sql += " FROM tblDORROVO_VideoPanoramica";
                sql += " WHERE empresa_id = " + empresa_id;

                var ds = select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA O PARAMETRO.");

                lcam = new List<LANREDOR.VideoPanoramica>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lcam.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VideoPanoramica>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                lcam = null;
            }
            return lcam;
        }

        /// <summary>
        /// Returns one panoramic video mapped from row 0 for the given id. It returns null when the
        /// DataSet is null, has no rows, or any other error occurs.
        /// </summary>
        public LANREDOR.VideoPanoramica GetAllVideoPanoramicaById(long videoPanoramica_id)
        {
            LANREDOR.VideoPanoramica cam = null;
            string sql = "";
            try
            {
                sql = "SELECT videoPanoramica_id";
                sql += " ,videoVistoria_id";
                sql += " ,empresa_id";
                sql += " ,usuario_id";
                sql += " , ordemservico_id";
                sql += " ,videoPanoramica_pathLocal";
                sql += " ,videoPanoramica_pathRemoto";
                sql += " ,videoPanoramica_dataCadastro";
                sql += " FROM tblDORROVO_VideoPanoramica";
                sql += " WHERE videoPanoramica_id = " + videoPanoramica_id;

                var ds = select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA O PARAMETRO.");

                cam = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VideoPanoramica>(ds.Tables["TBL"].Rows[0]);

            }
            catch (Exception ex)
            {
                cam = null;
            }
            return cam;
        }

        /// <summary>
        /// Reads the company and user ids of a request so that SalvarVideoCameraPanoramica can copy
        /// them. A missing id, a null DataSet or any other error is logged and yields null.
        /// </summary>
        private LANREDOR.EmpresaUsuarioId GetEmpresaUsuarioByVistoriaID(long vistoria_id)
        {
            LANREDOR.EmpresaUsuarioId g = null;
            string sql = "";
            DataSet ds = null;
            try
            {
                sql = "SELECT empresa_id, usuario_id FROM tblDORROVO_VideoVistoria WHERE videoVistoria_id = " + vistoria_id;
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA O ID INFORMADO:\nID:" + vistoria_id);
                g = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.EmpresaUsuarioId>(ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                g = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }
            return g;
        }

        /// <summary>
        /// Inserts a panoramic photo for a request and camera and returns the same object it
        /// received. On success, codigoResultado and descricaoResultado stay as the caller set
        /// them. On failure, codigoResultado becomes -1 with the message and the error is logged.
        /// The image is bound as LongVarChar, so it is sent as long text.
        /// </summary>
        public LANREDOR.CAMERAS.FotoPanoramicaVistoria InsertFotoPanoramicaVistoria(LANREDOR.CAMERAS.FotoPanoramicaVistoria fotoPanoramicaVistoria)
        {
            string sql = "";
            int i = 0;
            try
            {
                sql = "INSERT INTO tblDORROVO_FotoPanoramicaVistoria";
                sql += " (videoVistoria_id";
                sql += " , empresa_id";
                sql += " , cameraPanoramica_id";
                sql += " , fotoPanoramicaVistoria_image";
                sql += " , fotoPanoramicaVistoria_dataCadastro)";
                sql += " VALUES(?,?,?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);
                CM.Parameters.Add("videoVistoria_id", OleDbType.Numeric, 18).Value = fotoPanoramicaVistoria.videoVistoria_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = fotoPanoramicaVistoria.empresa_id;
                CM.Parameters.Add("cameraPanoramica_id", OleDbType.Numeric, 18).Value = fotoPanoramicaVistoria.cameraPanoramica_id;
                CM.Parameters.Add("fotoPanoramicaVistoria_image", OleDbType.LongVarChar).Value = fotoPanoramicaVistoria.fotoPanoramicaVistoria_image;
                CM.Parameters.Add("fotoPanoramicaVistoria_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                i = CM.ExecuteNonQuery();
                if (i == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR FOTO PANORAMICA DA VISTORIA.");
            }
            catch (Exception ex)
            {
                fotoPanoramicaVistoria.codigoResultado = -1;
                fotoPanoramicaVistoria.descricaoResultado = ex.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return fotoPanoramicaVistoria;
        }


        /// <summary>
        /// Fetches one photo for a company and camera using TOP 1 with ORDER BY
        /// fotoPanoramicaVistoria_id DESC, so the highest id counts as the latest. When nothing is
        /// found or anything fails, a new object comes back with codigoResultado -1 and the
        /// exception message. For a null DataSet, that message includes the SQL text.
        /// </summary>
        public LANREDOR.CAMERAS.FotoPanoramicaVistoria GetFotoPanoramicaVistoria(long empresa_id, long cameraPanoramica_id)
        {
            LANREDOR.CAMERAS.FotoPanoramicaVistoria f = null;
            string sql = "";
            DataSet ds = null;
            try
            {
                sql = "SELECT TOP 1 fotoPanoramicaVistoria_id";
                sql += " ,videoVistoria_id";
                sql += " ,empresa_id";
                sql += " ,cameraPanoramica_id";
                sql += " ,fotoPanoramicaVistoria_image";
                sql += " ,fotoPanoramicaVistoria_dataCadastro";
                sql += " FROM tblDORROVO_FotoPanoramicaVistoria";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND cameraPanoramica_id = " + cameraPanoramica_id;
                sql += " ORDER BY fotoPanoramicaVistoria_id DESC";

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUMA FOTO PANORAMICA ENCONTRADA PARA OS PARAMETROS INFORMADOS.\n" + sql);
                f = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.CAMERAS.FotoPanoramicaVistoria>(ds.Tables["TBL"].Rows[0]);

            }
            catch (Exception ex)
            {
                if (f == null)
                    f = new LANREDOR.CAMERAS.FotoPanoramicaVistoria();
                f.codigoResultado = -1;
                f.descricaoResultado = ex.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }
            return f;
        }



        /// <summary>
        /// Saves a base64 mobile video to disk, then records it. The incoming laudo_id is first
        /// used to load the service order, whose empresa_id names the folder under the PATH key of
        /// the VIDEO_MOBILE section in filecnfg.ini. laudo_id is then replaced by the report id
        /// found for that order's ordemServico_id. That replacement must come after the lookup, and
        /// it is the value both inserted and returned.
        /// </summary>
        public LANREDOR.VideoMobile SaveVideoPanoramicaNew(LANREDOR.VideoMobile videoMobile)
        {
            string sql = "";
            int i = 0;
            string path = "";
            LANREDOR.OrdemServicoEmitida ordemServicoEmitida = null;
            TELRERA.ORDEMSERVICO.OrdemServico db = null;
            TELRERA.LAUDO.TipoVistoriaTO db2 = null; 
            try
            {
                // BUSCAR PATH PARA SALVAR O VÍDEO
                db = new TELRERA.ORDEMSERVICO.OrdemServico();
                ordemServicoEmitida = db.GetOrdemServicoById(videoMobile.laudo_id);
                path = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "VIDEO_MOBILE", "PATH");
                // For example, a configured path C:\videos and empresa_id 7 give the folder
                // C:\videos\7.
                path += "\\" + ordemServicoEmitida.ordemServico.empresa_id;

                // BUSCAR LAUDO ID DA TABELA LAUDO TO
                db2 = new TELRERA.LAUDO.TipoVistoriaTO();
                videoMobile.laudo_id = db2.GetLaudoIDByOrdemServico(ordemServicoEmitida.ordemServico.ordemServico_id);

                //TRATAR SE O DIRETÓRIO NÃO EXISTIR
                if( !System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);

                //TRATAMENTO DE NOME DE ARQUIVO
                string videoNome = Guid.NewGuid().ToString() + ".mp4";

                //SALVAR VIDEO
                path = ECVMAXWS_UTIL.Video.SalvarVideoBase64(videoMobile.videomobile_video, path, videoNome);

                // SalvarVideoBase64 returns the full file path. A null result and a path with no
                // file behind it both abort with the same message before any database row is
                // written.
                if(path == null)
                    throw new Exception("Não foi possível salvar o video no diretorio no servidor.");

                if (!System.IO.File.Exists(path))
                    throw new Exception("Não foi possível salvar o video no diretorio no servidor.");

                sql = "INSERT INTO tblDORROVO_VideoMobile";
                sql += " (laudo_id";
                sql += " ,videomobile_tipo";
                sql += " ,videomobile_video";
                sql += " ,videomobile_datacadastro)";
                sql += " VALUES(?,?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);
                CM.Parameters.Add("laudo_id", OleDbType.Numeric).Value = videoMobile.laudo_id;
                CM.Parameters.Add("videomobile_tipo", OleDbType.Integer).Value = videoMobile.videomobile_tipo;
                // The stored video value is the server file path returned above, not the base64
                // content.
                CM.Parameters.Add("videomobile_video", OleDbType.VarChar).Value = path;
                CM.Parameters.Add("videomobile_datacadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                i = CM.ExecuteNonQuery();
                if (i == 0)
                    throw new Exception("Ocorreu um problema ao salvar video panoramico no servidor.");
            }
            catch (Exception ex)
            {
                // videoMobile is null here only when the caller passed null; in that case a new
                // object carries the error. A failure after the file was written leaves the file
                // on disk with no matching row.
                if (videoMobile == null)
                    videoMobile = new LANREDOR.VideoMobile();
                videoMobile.codigoResultado = -1;
                videoMobile.descricaoResultado = ex.Message.ToString();
            }
            finally
            {
                closeConnection();
            }

            return videoMobile;
        }
    }
}
