/*
 * Stores and reads camera configuration for a company through OLE DB: OCR cameras, panoramic
 * cameras, inspection boxes with their linked panoramic cameras, and streaming requests. Every
 * method opens the inherited connection, builds its SQL into the shared command field CM, runs it
 * and closes the connection in a finally block, so one method's command never outlives its own
 * call. The bulk save methods replace a company's rows in a fixed order: take a snapshot with a
 * GetAll method, delete, insert item by item and stop at the first failure. Where a snapshot
 * exists, a failure deletes again and reinserts the snapshot. Most errors are logged through
 * Err.LogError and turned into false, null or a result code of -1 instead of propagating.
 */
using LANREDOR.CAMERAS;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.CAMERAS
{
    /// <summary>
    /// Classe que trata acesso de banco de dados referente as cameras
    /// </summary>
    public class Cameras : DataBase
    {
        /// <summary>
        /// Replaces all OCR cameras of the company named by the first item with the given list;
        /// every item is assumed to share that empresa_id. An empty list makes cameras[0] throw
        /// inside the try, so the result is false and nothing is deleted, because the snapshot was
        /// never taken. A null list fails the same way.
        /// </summary>
        public bool InsertCameraOcr(List<CamerasOCR> cameras)
        {
            bool sucesso = true;
            List<CamerasOCR> anteriores = null;

            try
            {
                // Guardar dados atuais para restaurar em caso de erro
                anteriores = GetAllCamerasOCRByEmpresaId(cameras[0].empresa_id);

                // Delete errors are only logged inside DeleteAllCamerasOcrByEmpresaId, so the
                // inserts below run even if the old rows are still there.
                DeleteAllCamerasOcrByEmpresaId(cameras[0].empresa_id);

                // Stops at the first camera that fails to save; cameras saved before it stay in
                // the table until the restore step below removes them.
                for (int i = 0; i < cameras.Count; i++) { 

                    if (!SalvarDadosCameraOcr(cameras[i])) { 
                        sucesso = false; 
                        break; 
                    }

                }

            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }

            // Restore runs only when the snapshot query succeeded; if GetAllCamerasOCRByEmpresaId
            // returned null, a failed save leaves whatever was inserted so far. The restore
            // deletes the partial rows and reinserts the previous cameras one by one, ignoring
            // individual failures. Since the insert does not send cameraOcr_id or
            // cameraOcr_dataCadastro, restored rows get whatever the table assigns for those
            // columns.
            if (!sucesso && anteriores != null)
            {
                DeleteAllCamerasOcrByEmpresaId(cameras[0].empresa_id);
                foreach (CamerasOCR camera in anteriores)
                    SalvarDadosCameraOcr(camera);
            }

            return sucesso;
        }

        /// <summary>
        /// Método que salva dados da câmera OCR
        /// </summary>
        /// <param name="camerasOCR">Objeto da classe CamerasOCR</param>
        /// <returns>True para sucesso / False para falha</returns>
        private bool SalvarDadosCameraOcr(CamerasOCR camerasOCR)
        {
            bool sucesso = true;
            string SQL = "";
            int iRet = 0;

            try
            {

                #region Insert

                // OLE DB binds '?' placeholders by position, not by name, so the Parameters.Add
                // calls below must follow the same order as this column list.
                SQL = "INSERT INTO tblECVMAX_CamerasOCR";
                SQL += " (empresa_id";
                SQL += " , cameraOcr_ip";
                SQL += " , cameraOcr_port";
                SQL += " , cameraOcr_user";
                SQL += " , cameraOcr_pwd";
                SQL += " , cameraOcr_name)";
                SQL += " VALUES(?,?,?,?,?,?)";

                openConnection();

                CM = new OleDbCommand(SQL, CN);

                CM.Parameters.Add("empresa_id", OleDbType.Numeric,18).Value = camerasOCR.empresa_id;
                CM.Parameters.Add("cameraOcr_ip", OleDbType.VarChar, 20).Value = camerasOCR.cameraOcr_ip;
                CM.Parameters.Add("cameraOcr_port", OleDbType.Numeric,18).Value = camerasOCR.cameraOcr_port;
                CM.Parameters.Add("cameraOcr_user", OleDbType.VarChar, 20).Value = camerasOCR.cameraOcr_user;
                CM.Parameters.Add("cameraOcr_pwd", OleDbType.VarChar, 20).Value = camerasOCR.cameraOcr_pwd;
                CM.Parameters.Add("cameraOcr_name", OleDbType.VarChar, 100).Value = camerasOCR.cameraOcr_name;

                // ExecuteNonQuery returns the number of affected rows; an INSERT of one VALUES row
                // that succeeds returns 1.
                iRet = CM.ExecuteNonQuery();

                if (iRet == 0)
                {
                    // The password value is replaced before the parameters are serialized into the
                    // exception text, so the logged message does not carry the stored password.
                    CM.Parameters["cameraOcr_pwd"].Value = "****";
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DA CAMERA OCR.\nCM: " + JsonConvert.SerializeObject(CM.Parameters));
                }

                #endregion
                
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }
            finally
            {
                // Runs on success and failure alike, so a failed insert still releases the
                // connection before the next camera is tried.
                closeConnection();
            }

            return sucesso;
        }

        /// <summary>
        /// Método que apaga todas as câmeras OCR da empresa
        /// </summary>
        /// <param name="empresa_id">Id da Empresa</param>
        private void DeleteAllCamerasOcrByEmpresaId(long empresa_id)
        {
            string SQL = "";

            try
            {
                // Removes every OCR camera of the company in one statement; any error is logged
                // and swallowed, so callers get no signal that rows remain.
                SQL = "DELETE FROM tblECVMAX_CamerasOCR WHERE empresa_id = " + empresa_id;

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Método que busca cameras do OCR da empresa por empresa_id
        /// </summary>
        /// <param name="empresa_id">Código da Empresa</param>
        /// <returns>Lista de CamerasOCR</returns>
        public List<CamerasOCR> GetAllCamerasOCRByEmpresaId(long empresa_id)
        {
            List<CamerasOCR> cameras = null;
            string SQL = "";

            try
            {
                SQL = "SELECT cameraOcr_id";
                SQL += " ,empresa_id";
                SQL += " ,cameraOcr_ip";
                SQL += " ,cameraOcr_port";
                SQL += " ,cameraOcr_user";
                SQL += " ,cameraOcr_pwd";
                SQL += " ,cameraOcr_name";
                SQL += " ,cameraOcr_dataCadastro";
                SQL += " FROM tblECVMAX_CamerasOCR";
                SQL += " WHERE empresa_id = " + empresa_id;

                // select comes from DataBase; this code treats a null DataSet as a failed query
                // and expects the rows in a table named "TBL".
                DataSet ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CAMERAS OCR");

                // The list is created only after a successful query, so a company with no cameras
                // yields an empty list, while a failed query yields null.
                cameras = new List<CamerasOCR>();

                // Each row is converted to a CamerasOCR by ClsUtil.ToObject, in the order the
                // database returns them; no ORDER BY is given.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                    cameras.Add(ClsUtil.ToObject<CamerasOCR>(ds.Tables["TBL"].Rows[i]));


            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                // A conversion error on any row discards the rows already read, and the caller
                // sees null rather than a partial list.
                cameras = null;
            }

            return cameras;
        }

        /// <summary>
        /// Método que salva os dados das câmeras no banco de dados
        /// </summary>
        /// <param name="cameras">Objeto do tipo list contendo lista de CamerasPanoramicas</param>
        /// <returns>True para sucesso / False para falha</returns>
        public bool InsertCameraPanoramica(List<CamerasPanoramicas> cameras)
        {
            // Unlike the OCR and box methods, no snapshot is taken here, so a failed insert leaves
            // the table with only the cameras saved before the failure.
            bool sucesso = true;

            try
            {
                // The delete is scoped to the company and the PC identification of the first
                // camera, so cameras registered for other PCs of the same company are kept. An
                // empty list throws at cameras[0] and returns false before anything is deleted.
                DeleteAllCamerasPanoramicas(cameras[0].empresa_id, cameras[0].cameraPanoramica_identificacaoPC);

                // Saving stops at the first failed camera; the rest of the list is not attempted.
                for (int i = 0; i < cameras.Count; i++)
                {

                    if (!SalvarDadosCameraPanoramica(cameras[i]))
                    {
                        sucesso = false;
                        break;
                    }

                }

            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }

            return sucesso;
        }

        /// <summary>
        /// Método que apaga todas as câmeras panorâmicas da empresa
        /// </summary>
        /// <param name="empresa_id">Id da Empresa</param>
        private void DeleteAllCamerasPanoramicas(long empresa_id, string cameraPanoramica_identificacaoPC)
        {
            string SQL = "";

            try
            {
                // A null identification is turned into an empty string, so it matches rows stored
                // with '' but not rows whose column is NULL.
                if (cameraPanoramica_identificacaoPC == null)
                    cameraPanoramica_identificacaoPC = "";

                // empresa_id is a long and is concatenated into the SQL, while the PC
                // identification, a free string, goes through a positional parameter.
                SQL = "DELETE FROM tblECVMAX_CamerasPanoramicas WHERE empresa_id = " + empresa_id + " AND cameraPanoramica_identificacaoPC = ?";

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("cameraPanoramica_identificacaoPC", OleDbType.VarChar, 100).Value = cameraPanoramica_identificacaoPC;
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Método que salva dados da câmera panorâmica
        /// </summary>
        /// <param name="camerasOCR">Objeto da classe CamerasPanoramicas</param>
        /// <returns>True para sucesso / False para falha</returns>
        private bool SalvarDadosCameraPanoramica(CamerasPanoramicas camerasOCR)
        {
            bool sucesso = true;
            string SQL = "";
            int iRet = 0;

            try
            {

                #region Insert

                // The thirteen columns here must line up with the thirteen '?' placeholders and
                // with the thirteen Parameters.Add calls below, all in the same order.
                SQL = "INSERT INTO tblECVMAX_CamerasPanoramicas";
                SQL += " (empresa_id";
                SQL += " , cameraPanoramica_tipo";
                SQL += " , cameraPanoramica_ip";
                SQL += " , cameraPanoramica_port";
                SQL += " , cameraPanoramica_portRemota";
                SQL += " , cameraPanoramica_user";
                SQL += " , cameraPanoramica_pwd";
                SQL += " , cameraPanoramica_name";
                SQL += " , cameraPanoramica_iframe";
                SQL += " , cameraPanoramica_identificacaoPC";
                SQL += " , cameraPanoramica_isVLC";
                SQL += " , cameraPanoramica_videosSimultaneos";
                SQL += " , cameraPanoramica_remota)";
                SQL += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?)";

                openConnection();

                CM = new OleDbCommand(SQL, CN);

                // The parameter is named camerasOCR but holds a CamerasPanoramicas; every value is
                // read from it.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = camerasOCR.empresa_id;
                CM.Parameters.Add("cameraPanoramica_tipo", OleDbType.Numeric, 18).Value = camerasOCR.cameraPanoramica_tipo;
                CM.Parameters.Add("cameraPanoramica_ip", OleDbType.VarChar, 250).Value = camerasOCR.cameraPanoramica_ip;
                CM.Parameters.Add("cameraPanoramica_port", OleDbType.Numeric, 18).Value = camerasOCR.cameraPanoramica_port;
                CM.Parameters.Add("cameraPanoramica_portRemota", OleDbType.Numeric, 18).Value = camerasOCR.cameraPanoramica_portRemota;
                CM.Parameters.Add("cameraPanoramica_user", OleDbType.VarChar, 20).Value = camerasOCR.cameraPanoramica_user;
                CM.Parameters.Add("cameraPanoramica_pwd", OleDbType.VarChar, 150).Value = camerasOCR.cameraPanoramica_pwd;
                CM.Parameters.Add("cameraPanoramica_name", OleDbType.VarChar, 100).Value = camerasOCR.cameraPanoramica_name;
                CM.Parameters.Add("cameraPanoramica_iframe", OleDbType.VarChar, 100).Value = camerasOCR.cameraPanoramica_iframe;
                CM.Parameters.Add("cameraPanoramica_identificacaoPC", OleDbType.VarChar, 100).Value = camerasOCR.cameraPanoramica_identificacaoPC;
                // cameraPanoramica_isVLC and cameraPanoramica_remota are sent as OLE DB booleans.
                // The remota flag is what SetIpClientEmpresa and the remote-camera query filter on
                // with = 1.
                CM.Parameters.Add("cameraPanoramica_isVLC", OleDbType.Boolean).Value = camerasOCR.cameraPanoramica_isVLC;
                CM.Parameters.Add("cameraPanoramica_videosSimultaneos", OleDbType.Numeric).Value = camerasOCR.cameraPanoramica_videosSimultaneos;
                CM.Parameters.Add("cameraPanoramica_remota", OleDbType.Boolean).Value = camerasOCR.cameraPanoramica_remota;

                iRet = CM.ExecuteNonQuery();

                // A zero row count is turned into an exception so the catch logs it, with the
                // password masked, and the method returns false.
                if (iRet == 0)
                {
                    CM.Parameters["cameraPanoramica_pwd"].Value = "****";
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DA CAMERA PANORAMICA.\nCM: " + JsonConvert.SerializeObject(CM.Parameters));
                }

                #endregion
                
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }
            finally
            {
                closeConnection();
            }

            return sucesso;
        }

        /// <summary>
        /// Método que busca cameras panorâmicas da empresa por empresa_id
        /// </summary>
        /// <param name="empresa_id">Código da Empresa</param>
        /// <returns>Lista de CamerasPanoramicas</returns>
        public List<CamerasPanoramicas> GetAllCamerasPanoramicasByEmpresaId(long empresa_id)
        {
            List<CamerasPanoramicas> cameras = null;
            string SQL = "";
            DataSet ds = null;

            try
            {
                // This query does not read portRemota, iframe or identificacaoPC, so the objects
                // built from it carry no values from those columns.
                SQL = "SELECT cameraPanoramica_id";
                SQL += " ,empresa_id";
                SQL += " ,cameraPanoramica_tipo";
                SQL += " ,cameraPanoramica_ip";
                SQL += " ,cameraPanoramica_port";
                SQL += " ,cameraPanoramica_user";
                SQL += " ,cameraPanoramica_pwd";
                SQL += " ,cameraPanoramica_name";
                SQL += " ,cameraPanoramica_dataCadastro";
                SQL += " ,cameraPanoramica_isVLC";
                SQL += " ,cameraPanoramica_videosSimultaneos";
                SQL += " ,cameraPanoramica_remota";
                SQL += " FROM tblECVMAX_CamerasPanoramicas";
                SQL += " WHERE empresa_id = " + empresa_id;

                ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CAMERAS PANORAMICAS");

                cameras = new List<CamerasPanoramicas>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                    cameras.Add(ClsUtil.ToObject<CamerasPanoramicas>(ds.Tables["TBL"].Rows[i]));


            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                cameras = null;
            }

            return cameras;
        }

        /// <summary>
        /// Same as GetAllCamerasPanoramicasByEmpresaId, but limited to the cameras registered for
        /// one PC identification of the company.
        /// </summary>
        public List<CamerasPanoramicas> GetAllCamerasPanoramicasByEmpresaPc(long empresa_id, string cameraPanoramica_identificacaoPC)
        {
            List<CamerasPanoramicas> cameras = null;
            string SQL = "";
            DataSet ds = null;

            try
            {
                SQL = "SELECT cameraPanoramica_id";
                SQL += " ,empresa_id";
                SQL += " ,cameraPanoramica_tipo";
                SQL += " ,cameraPanoramica_ip";
                SQL += " ,cameraPanoramica_port";
                SQL += " ,cameraPanoramica_user";
                SQL += " ,cameraPanoramica_pwd";
                SQL += " ,cameraPanoramica_name";
                SQL += " ,cameraPanoramica_dataCadastro";
                SQL += " ,cameraPanoramica_isVLC";
                SQL += " ,cameraPanoramica_videosSimultaneos";
                SQL += " ,cameraPanoramica_remota";
                SQL += " FROM tblECVMAX_CamerasPanoramicas";
                SQL += " WHERE empresa_id = " + empresa_id;
                // A null identification becomes '', and each single quote is doubled so the value
                // stays inside the SQL string literal. For example, PC'1 is sent as 'PC''1'.
                SQL += " AND cameraPanoramica_identificacaoPC = '" + (cameraPanoramica_identificacaoPC ?? "").Replace("'", "''") + "'";

                ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CAMERAS PANORAMICAS");

                cameras = new List<CamerasPanoramicas>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                    cameras.Add(ClsUtil.ToObject<CamerasPanoramicas>(ds.Tables["TBL"].Rows[i]));


            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                cameras = null;
            }

            return cameras;
        }

        /// <summary>
        /// Returns one row per company, optionally limited to one project, with the ids of that
        /// company's remote panoramic cameras joined into a single string in cameraPanoramica_id.
        /// </summary>
        public List<CameraPanoramicaRemota> GetAllCamerasPanoramicasRemotasByProjeto(string empresa_projeto)
        {
            List<CameraPanoramicaRemota> cameras = null;
            string SQL = "";
            DataSet ds = null;

            try
            {
                SQL = "SELECT";
                SQL += " empresa_id,";
                SQL += " empresa_cnpj,";
                SQL += " empresa_razao,";
                SQL += " empresa_nomeFantasia,";
                // The inner SELECT with FOR XML PATH('') concatenates ';' plus each remote camera
                // id, newest id first. STUFF(..., 1, 1, '') then removes the leading separator.
                // For example, ids 3 and 7 give ";7;3" and then "7;3".
                SQL += " ISNULL(";
                SQL += " STUFF(";
                SQL += " (";
                SQL += " SELECT ';' + CAST(cameraPanoramica_id AS VARCHAR(20))";
                SQL += " FROM tblECVMAX_CamerasPanoramicas";
                SQL += " WHERE empresa_id = tblECVMAX_Empresa.empresa_id";
                SQL += " AND cameraPanoramica_remota = 1";
                SQL += " ORDER BY cameraPanoramica_id DESC";
                SQL += " FOR XML PATH('')";
                SQL += " ), 1, 1, ''";
                SQL += " ),";
                // With no remote cameras the subquery yields NULL, and ISNULL replaces it with
                // '0', so a company without remote cameras still appears with cameraPanoramica_id
                // "0".
                SQL += " '0'";
                SQL += " ) AS cameraPanoramica_id";
                SQL += " FROM tblECVMAX_Empresa";
                // A null or empty project lists every company; otherwise quotes in the project are
                // doubled before it is embedded in the SQL.
                if (empresa_projeto != null && empresa_projeto != "")
                    SQL += " WHERE empresa_projeto = '" + empresa_projeto.Replace("'", "''") + "'";
                SQL += " ORDER BY empresa_nomeFantasia";

                ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CAMERAS PANORAMICAS");

                // The whole "TBL" table is converted by ClsUtil.DataTableToList instead of row by
                // row.
                cameras = ClsUtil.DataTableToList<CameraPanoramicaRemota>(ds.Tables["TBL"]);

            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                cameras = null;
            }

            return cameras;
        }

        /// <summary>
        /// Método que salva os dados dos boxes no banco de dados
        /// </summary>
        /// <param name="boxes">Objeto do tipo list contendo lista de BoxVistoriaCameras</param>
        /// <returns>True para sucesso / False para falha</returns>
        public bool InsertDadosBoxes(List<BoxVistoriaCameras> boxes)
        {
            // Replaces all boxes of the company named by the first item, together with their
            // box–camera links, and restores the previous boxes if any save fails. An empty or
            // null list throws before the snapshot is taken, so the result is false and nothing
            // changes.
            bool sucesso = true;
            List<BoxVistoriaCameras> anteriores = null;
            long box_id;

            try
            {
                // Guardar dados atuais para restaurar em caso de erro
                anteriores = GetAllBoxesByEmpresaId(boxes[0].box.empresa_id);

                // Boxes and their links are both deleted by empresa_id before reinserting;
                // deleting only one of them would leave stale rows in the other table.
                DeleteAllBoxesByEmpresaId(boxes[0].box.empresa_id);
                DeleteAllCamerasBoxesByEmpresaId(boxes[0].box.empresa_id);

                // Each box is inserted first to get its new id from the database, and only then
                // are its camera links written with that id.
                for (int i = 0; i < boxes.Count; i++)
                {

                    // box_id is set by SalvaDadosBox and stays 0 when the insert fails, so links
                    // are never written for a box that was not saved.
                    if (!SalvaDadosBox(boxes[i].box, out box_id))
                    {
                        sucesso = false;
                        break;
                    }

                    // A box whose cameras list is null makes InsertDadosCamerasBox fail on
                    // cameras.Count, which marks the whole operation as failed and triggers the
                    // restore.
                    if (!InsertDadosCamerasBox(boxes[i].cameras, box_id))
                    {
                        sucesso = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }

            // Restoration needs the snapshot; if GetAllBoxesByEmpresaId returned null, partial
            // results are left as they are.
            if (!sucesso && anteriores != null)
            {
                // Clears both tables again before reinserting so no partially saved boxes or links
                // remain next to the restored ones.
                DeleteAllBoxesByEmpresaId(boxes[0].box.empresa_id);
                DeleteAllCamerasBoxesByEmpresaId(boxes[0].box.empresa_id);
                // Each previous box is reinserted and gets a new id. Its cameras are relinked to
                // that new id, but only if the box insert succeeded and the camera list was read
                // for it. Failures here are not reported.
                foreach (BoxVistoriaCameras anterior in anteriores)
                    if (SalvaDadosBox(anterior.box, out box_id) && anterior.cameras != null)
                        InsertDadosCamerasBox(anterior.cameras, box_id);
            }

            return sucesso;
        }

        /// <summary>
        /// Método que salva dados do box
        /// </summary>
        /// <param name="box">Objeto da classe BoxVistoria</param>
        /// <returns>True para sucesso / False para falha</returns>
        private bool SalvaDadosBox(BoxVistoria box, out long box_id)
        {
            // The out parameter box_id is set to 0 first, so callers see 0 whenever the method
            // returns false.
            bool sucesso = true;
            long ret = 0;
            string SQL = "";
            box_id = 0;
            try
            {
                // The INSERT and SELECT @@IDENTITY go in one batch on the same connection, so the
                // identity read back belongs to this session's latest insert.
                SQL = "INSERT INTO tblECVMAX_BoxVistoria";
                SQL += " (empresa_id";
                SQL += " , boxVistoria_name)";
                SQL += " VALUES(?,?);";
                SQL += " SELECT @@IDENTITY AS 'Identity';";

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric,18).Value = box.empresa_id;
                CM.Parameters.Add("boxVistoria_name", OleDbType.VarChar,20).Value = box.boxVistoria_name;

                // ExecuteScalar reads the value produced by SELECT @@IDENTITY, and Convert.ToInt64
                // turns it into the new boxVistoria_id.
                ret = Convert.ToInt64(CM.ExecuteScalar());

                // A zero id is treated as a failed insert and logged with the parameter values;
                // the box has no password field, so nothing is masked.
                if (ret == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO BOX.\nCM:" + JsonConvert.SerializeObject(CM.Parameters));

                box_id = ret;

            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }
            finally
            {
                closeConnection();
            }

            return sucesso;
        }

        /// <summary>
        /// Método que salva as cameras do box
        /// </summary>
        /// <param name="cameras">Lista de objetos da classe CamerasPanoramicas</param>
        /// <returns>True para sucesso / False para falha</returns>
        private bool InsertDadosCamerasBox(List<CamerasPanoramicas> cameras, long box_id)
        {
            // Inserts one link row per camera for the given box; an empty list inserts nothing and
            // returns true.
            bool sucesso = true;
            string SQL;
            int iRet = 0;
            try
            {
                SQL = "INSERT INTO tblECVMAX_CamerasBox";
                SQL += " (empresa_id";
                SQL += " , boxVistoria_id";
                SQL += " , cameraPanoramica_id)";
                SQL += " VALUES(?,?,?)";

                // One connection is opened for the whole loop and closed once in the finally
                // block.
                openConnection();

                for (int c = 0; c < cameras.Count; c++)
                {
                    // A new command is built for each camera because parameters are added every
                    // time; reusing CM would accumulate parameters across iterations.
                    CM = new OleDbCommand(SQL, CN);

                    // The link row's empresa_id is taken from each camera, not from the box, and
                    // cameraPanoramica_id must already exist on the camera object.
                    CM.Parameters.Add("empresa_id", OleDbType.Numeric,18).Value = cameras[c].empresa_id;
                    CM.Parameters.Add("boxVistoria_id", OleDbType.Numeric,18).Value = box_id;
                    CM.Parameters.Add("cameraPanoramica_id", OleDbType.Numeric,18).Value = cameras[c].cameraPanoramica_id;

                    iRet = CM.ExecuteNonQuery();

                    // The first link that inserts no row stops the loop; links written before it
                    // remain.
                    if (iRet == 0)
                        throw new Exception("OCORREU UM PROBLEMA AO SALVAR CAMERA DO BOX.\n" + JsonConvert.SerializeObject(CM.Parameters));
                }

            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                sucesso = false;
            }
            finally
            {
                closeConnection();
            }

            return sucesso;
        }

        /// <summary>
        /// Método que apaga todos os boxes da empresa
        /// </summary>
        /// <param name="empresa_id">Id da Empresa</param>
        private void DeleteAllBoxesByEmpresaId(long empresa_id)
        {
            string SQL = "";

            try
            {
                // Deletes only the box rows of the company; the link rows are removed separately
                // by DeleteAllCamerasBoxesByEmpresaId.
                SQL = "DELETE FROM tblECVMAX_BoxVistoria WHERE empresa_id = " + empresa_id;

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Método que apaga todas as cameras dos boxes da empresa
        /// </summary>
        /// <param name="empresa_id">Id da Empresa</param>
        private void DeleteAllCamerasBoxesByEmpresaId(long empresa_id)
        {
            string SQL = "";

            try
            {
                // Links are matched by their own empresa_id column, the value
                // InsertDadosCamerasBox copied from each camera.
                SQL = "DELETE FROM tblECVMAX_CamerasBox WHERE empresa_id = " + empresa_id;

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Método que busca os boxes da empresa por empresa_id
        /// </summary>
        /// <param name="empresa_id">Código da Empresa</param>
        /// <returns>Lista de BoxVistoriaCameras</returns>
        public List<BoxVistoriaCameras> GetAllBoxesByEmpresaId(long empresa_id)
        {
            // Builds each box with its cameras: one query for the boxes, then one more query per
            // box for its linked cameras.
            List<BoxVistoriaCameras> boxes = null;
            string SQL = "";

            try
            {
                SQL = "SELECT boxVistoria_id";
                SQL += " ,empresa_id";
                SQL += " ,boxVistoria_name";
                SQL += " ,boxVistoria_dataCadastro";
                SQL += " FROM tblECVMAX_BoxVistoria";
                SQL += " WHERE empresa_id = " + empresa_id;

                DataSet ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA A BUSCAR BOXES DA EMPRESA");

                boxes = new List<BoxVistoriaCameras>();

                // With N boxes this loop runs N extra queries through
                // GetAllCamerasPanoramicasByBoxId.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++ )
                {
                    BoxVistoriaCameras box = new BoxVistoriaCameras();
                    box.box = ClsUtil.ToObject<BoxVistoria>(ds.Tables["TBL"].Rows[i]);
                    // If the camera query for a box fails, cameras is null but the box is still
                    // added; InsertDadosBoxes checks for that null when restoring.
                    box.cameras = GetAllCamerasPanoramicasByBoxId(box.box.boxVistoria_id);

                    boxes.Add(box);
                }
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                boxes = null;
            }

            return boxes;
        }
        
        /// <summary>
        /// Método que busca as cameras panoramicas por boxVistoria_id
        /// </summary>
        /// <param name="boxVistoria_id">Código do Box</param>
        /// <returns>Lista de CamerasPanoramicas</returns>
        private List<CamerasPanoramicas> GetAllCamerasPanoramicasByBoxId(long boxVistoria_id)
        {
            List<CamerasPanoramicas> cameras = null;
            string SQL = "";

            try
            {
                // Reads camera columns through the link table, so only cameras linked to this box
                // are returned. portRemota, iframe, identificacaoPC, isVLC and videosSimultaneos
                // are not read.
                SQL = "SELECT tblECVMAX_CamerasPanoramicas.cameraPanoramica_id";
                SQL += " , tblECVMAX_CamerasPanoramicas.empresa_id";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_ip";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_port";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_user";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_pwd";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_name";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_dataCadastro";
                SQL += " , tblECVMAX_CamerasPanoramicas.cameraPanoramica_remota";
                SQL += " FROM tblECVMAX_CamerasBox";
                // The INNER JOIN drops link rows whose camera id no longer exists in
                // tblECVMAX_CamerasPanoramicas.
                SQL += " INNER JOIN tblECVMAX_CamerasPanoramicas ON tblECVMAX_CamerasBox.cameraPanoramica_id = tblECVMAX_CamerasPanoramicas.cameraPanoramica_id";
                SQL += " WHERE tblECVMAX_CamerasBox.boxVistoria_id = " + boxVistoria_id;

                DataSet ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR DADOS DAS CAMERAS DO BOX");

                cameras = new List<CamerasPanoramicas>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                    cameras.Add(ClsUtil.ToObject<CamerasPanoramicas>(ds.Tables["TBL"].Rows[i]));
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
                cameras = null;
            }

            return cameras;
        }

        /// <summary>
        /// Points every remote panoramic camera of the company at the given client IP, as the
        /// existing comment inside explains; local cameras are left unchanged.
        /// </summary>
        public void SetIpClientEmpresa(long empresa_id, string ipClient)
        {
            string SQL = "";

            try
            {
                // AS CAMERAS REMOTAS DA EMPRESA SAO ACESSADAS PELO IP DE ONDE A EMPRESA CONSULTA O SERVIDOR
                SQL = "UPDATE tblECVMAX_CamerasPanoramicas SET cameraPanoramica_ip = ?";
                // Only rows flagged cameraPanoramica_remota = 1 are changed, and zero matching
                // rows is not treated as an error.
                SQL += " WHERE empresa_id = " + empresa_id;
                SQL += " AND cameraPanoramica_remota = 1";

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("cameraPanoramica_ip", OleDbType.VarChar, 250).Value = ipClient;
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Errors are logged but not returned, so callers cannot tell whether the IP was
                // stored.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Método que salva os dados da solicitação de streaming
        /// </summary>
        /// <param name="solicitacaoStreaming">Objeto da classe SolicitacaoStreaming</param>
        /// <returns>Se -1 = Falha ao salvar</returns>
        public SolicitacaoStreaming InsertSolicitacaoStreaming(SolicitacaoStreaming solicitacaoStreaming)
        {
            // Creates a pending streaming request and returns the same object with its new id
            // filled in, or with codigoResultado -1 and the error text when it fails. Unlike the
            // update method, this catch does not log.
            string SQL = "";
            int ret = 0;
            long solicitacaoStreaming_id = 0;

            try
            {

                #region Insert 

                SQL = "INSERT INTO tblECVMAX_SolicitacaoStreaming";
                SQL += " (empresa_id";
                SQL += " ,cameraPanoramica_id";
                SQL += " ,solicitacaoStreaming_status";
                SQL += " ,solicitacaoStreaming_dataCadastro)";
                // The INSERT and SELECT @@IDENTITY run in one batch so the new
                // solicitacaoStreaming_id can be read back with ExecuteScalar.
                SQL += " VALUES(?,?,?,?);";
                SQL += " SELECT @@IDENTITY AS 'IDENTITY'";

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = solicitacaoStreaming.empresa_id;
                CM.Parameters.Add("cameraPanoramica_id", OleDbType.Numeric).Value = solicitacaoStreaming.cameraPanoramica_id;
                // Every new request starts with status "P"; GetAllSolicitaoStreamingPendente
                // treats "P" and "F" as open.
                CM.Parameters.Add("solicitacaoStreaming_status", OleDbType.VarChar).Value = "P";
                // The creation time is the web server's local clock, formatted as text and sent as
                // an OLE DB Date parameter. The 300-minute window in
                // GetAllSolicitaoStreamingPendente compares it with the database's GETDATE().
                CM.Parameters.Add("solicitacaoStreaming_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                solicitacaoStreaming_id = Convert.ToInt64(CM.ExecuteScalar());

                // A zero identity is turned into an exception so the catch below reports -1.
                if (solicitacaoStreaming_id == 0)
                    throw new Exception("Ocorreu um problema ao salvar solicitacao de streaming");

                solicitacaoStreaming.solicitacaoStreaming_id = solicitacaoStreaming_id;

                #endregion
            }
            catch (Exception ex)
            {

                // A null argument throws when its empresa_id is read, and this branch replaces it
                // with a new object so the caller still receives the error code and message.
                if (solicitacaoStreaming == null)
                    solicitacaoStreaming = new SolicitacaoStreaming(); ;
                solicitacaoStreaming.codigoResultado = -1;
                solicitacaoStreaming.descricaoResultado = ex.Message;
            }
            finally
            {
                closeConnection();
            }

            return solicitacaoStreaming;
        }

        /// <summary>
        /// Método que atualiza os dados da solicitação de streaming
        /// </summary>
        /// <param name="solicitacaoStreaming">Objeto da classe SolicitacaoStreaming</param>
        /// <returns>Se -1 = Falha ao atualizar</returns>
        public SolicitacaoStreaming UpdateSolicitacaoStreaming(SolicitacaoStreaming solicitacaoStreaming)
        {
            string SQL = "";
            int ret = 0;

            try
            {

                #region Update 

                // Only empresa_id, cameraPanoramica_id and status are updated; the creation date
                // is kept, and the row is located by solicitacaoStreaming_id.
                SQL = "UPDATE tblECVMAX_SolicitacaoStreaming SET";
                SQL += " empresa_id = ?";
                SQL += " , cameraPanoramica_id = ?";
                SQL += " , solicitacaoStreaming_status = ?";
                SQL += " WHERE solicitacaoStreaming_id = " + solicitacaoStreaming.solicitacaoStreaming_id;

                openConnection();

                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = solicitacaoStreaming.empresa_id;
                CM.Parameters.Add("cameraPanoramica_id", OleDbType.Numeric).Value = solicitacaoStreaming.cameraPanoramica_id;
                CM.Parameters.Add("solicitacaoStreaming_status", OleDbType.VarChar).Value = solicitacaoStreaming.solicitacaoStreaming_status;

                ret = CM.ExecuteNonQuery();

                // Zero affected rows, for example when no request has that id, is reported as a
                // failure with code -1.
                if (ret == 0)
                    throw new Exception("Ocorreu um problema ao atualizar solicitacao de streaming");

                #endregion
            }
            catch (Exception ex)
            {
                // A null argument fails at solicitacaoStreaming_id while the SQL is built, and a
                // fresh object is returned carrying the error.
                if (solicitacaoStreaming == null)
                    solicitacaoStreaming = new SolicitacaoStreaming(); ;
                solicitacaoStreaming.codigoResultado = -1;
                solicitacaoStreaming.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Cameras).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return solicitacaoStreaming;
        }

        /// <summary>
        /// Método que busca solicitacao de streaming por id
        /// </summary>
        /// <param name="solicitacaoStreaming_id">Id da solicitacao</param>
        /// <returns>Objeto do tipo SolicitacaoStreaming</returns>
        public SolicitacaoStreaming GetSolicitacaoStreamingByID(long solicitacaoStreaming_id)
        {
            string SQL = "";
            SolicitacaoStreaming solStreaming = null;
            DataSet ds = null;

            try
            {

                // SQL starts as an empty string, so += builds the same statement that = would.
                SQL += "SELECT solicitacaoStreaming_id";
                SQL += " ,empresa_id";
                SQL += " ,cameraPanoramica_id";
                SQL += " ,solicitacaoStreaming_status";
                SQL += " ,solicitacaoStreaming_dataCadastro";
                SQL += " FROM tblECVMAX_SolicitacaoStreaming";
                SQL += " WHERE solicitacaoStreaming_id = " + solicitacaoStreaming_id;

                ds = select(SQL);
                if (ds == null)
                    throw new Exception("Nenhum solicitacao encontrada no servidor.");

                // Only the first row is read. When no request has the id, Rows[0] throws and the
                // catch returns an object with code -1 and that exception's message, not the
                // "Nenhum" text.
                solStreaming = ClsUtil.ToObject<SolicitacaoStreaming>(ds.Tables["TBL"].Rows[0]);

            }
            catch (Exception ex)
            {
                // Failures here are not logged; the caller must check codigoResultado.
                if (solStreaming == null)
                    solStreaming = new SolicitacaoStreaming(); ;
                solStreaming.codigoResultado = -1;
                solStreaming.descricaoResultado = ex.Message;

            }

            return solStreaming;
        }

        /// <summary>
        /// Lists the still-open streaming requests of one camera of a company, or returns null on
        /// any error without logging it.
        /// </summary>
        public List<SolicitacaoStreaming> GetAllSolicitaoStreamingPendente(long empresa_id, long cameraPanoramica_id) 
        {
            string SQL = "";
            List<SolicitacaoStreaming> lstSolStreaming = null;
            DataSet ds = null;

            try
            {

                SQL = "SELECT solicitacaoStreaming_id";
                SQL += " ,empresa_id";
                SQL += " ,cameraPanoramica_id";
                SQL += " ,solicitacaoStreaming_status";
                SQL += " ,solicitacaoStreaming_dataCadastro";
                SQL += " FROM tblECVMAX_SolicitacaoStreaming";
                SQL += " WHERE empresa_id = " + empresa_id;
                SQL += " AND cameraPanoramica_id = " + cameraPanoramica_id;
                // "P" is the status set on creation, and "F" is also accepted as open.
                SQL += " AND solicitacaoStreaming_status IN ('P','F')";
                // DATEDIFF(MINUTE, ...) counts minute boundaries crossed between creation and the
                // database's current time. A request created at 10:00 is still listed at 14:59
                // (299) and dropped at 15:00 (300).
                SQL += " AND DATEDIFF(MINUTE, solicitacaoStreaming_dataCadastro, GETDATE()) < 300";

                ds = select(SQL);
                if (ds == null)
                    throw new Exception("Nenhum solicitacao encontrada no servidor.");

                lstSolStreaming = ClsUtil.DataTableToList<SolicitacaoStreaming>(ds.Tables["TBL"]);

            }
            catch (Exception)
            {
                // A null result means the query failed; no open requests gives an empty list,
                // provided DataTableToList returns one for an empty table.
                lstSolStreaming = null;
            }

            return lstSolStreaming;
        }
    }
}
