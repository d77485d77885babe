/*
 * Manages box inspection records in tblDORROVO_VistoriaBox and their images in
 * tblDORROVO_ImagemVistoriaBox. A caller first obtains an id with RequisitaIdVistoria, which
 * creates the row with an empty plate. It then fills the plate with AtualizarVistoriaBox and
 * attaches images with SalvarImagemVistoriaBox using that id. Each method opens the inherited
 * connection and closes it in finally.
 */
using LANREDOR;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.VISTORIABOX
{
    public class VistoriaBox : DataBase
    {
        #region INSERT´S
        /// <summary>
        /// Returns the new vistoriaBox_id, or 0 on failure after logging; 0 is the only failure
        /// signal.
        /// </summary>
        public long RequisitaIdVistoria(long empresaID, int numeroBox)
        {
            long ret = 0;
            string SQL = "";
            long returnid = 0;
            try
            {
                SQL = "INSERT INTO tblDORROVO_VistoriaBox";
                SQL += " (empresa_id";
                SQL += " , vistoriaBox_numero";
                SQL += " , vistoriaBox_placa)";
                // The INSERT and SELECT SCOPE_IDENTITY() run as one batch on the same connection,
                // so ExecuteScalar returns the identity generated by this insert.
                SQL += " VALUES(?,?,?);SELECT SCOPE_IDENTITY()";
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = empresaID;
                CM.Parameters.Add("vistoriaBox_numero", OleDbType.Numeric, 18).Value = numeroBox;
                // The plate starts empty and is filled in later through AtualizarVistoriaBox.
                CM.Parameters.Add("vistoriaBox_placa", OleDbType.VarChar, 10).Value = "";

                returnid = Convert.ToInt64(CM.ExecuteScalar());
                if (returnid == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO REQUISITAR ID DE VISTORIA.");

                ret = returnid;
            }
            catch (Exception e)
            {
                ret = 0;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }
        #endregion

        #region UPDATE´S
        /// <summary>
        /// Writes only vistoriaBox_placa, keyed by vistoriaBox_id, and returns the same object
        /// passed in on success. When no row matches or the update fails, it returns a new object
        /// with codigoResultado -4000 and the message.
        /// </summary>
        public LANREDOR.VistoriaBox AtualizarVistoriaBox(LANREDOR.VistoriaBox v)
        {
            LANREDOR.VistoriaBox ret = null;
            string SQL = "";
            long affectedRows = 0;
            try
            {
                SQL = "UPDATE tblDORROVO_VistoriaBox";
                SQL += " SET vistoriaBox_placa = ?";
                SQL += " WHERE vistoriaBox_id = " + v.vistoriaBox_id;
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("vistoriaBox_placa", OleDbType.VarChar, 10).Value = v.vistoriaBox_placa;
                affectedRows = CM.ExecuteNonQuery();
                if (affectedRows == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO ATUALIZAR VISTORIA BOX.");
                ret = v;
            }
            catch (Exception e)
            {
                ret = new LANREDOR.VistoriaBox();
                ret.codigoResultado = -4000;
                ret.descricaoResultado = e.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Inserts all images over one connection, each with its own command that is disposed after
        /// use. The loop stops at the first failed insert and returns false, and images saved
        /// before it stay saved. An empty list returns true.
        /// </summary>
        public bool SalvarImagemVistoriaBox(List<ImagemVistoriaBox> imgs)
        {
            bool ret = true;
            string SQL = "";
            int affectedRows = 0;
            try
            {
                SQL = "INSERT INTO tblDORROVO_ImagemVistoriaBox";
                SQL += " (vistoriaBox_id";
                SQL += " , imagemVistoriaBox_image";
                SQL += " , imagemVistoriaBox_md5";
                SQL += " , imagemVistoriaBox_tipo)";
                SQL += " VALUES(?,?,?,?)";
                openConnection();
                for (int index = 0; index < imgs.Count; index++)
                {
                    CM = new OleDbCommand(SQL, CN);
                    CM.Parameters.Add("vistoriaBox_id", OleDbType.Numeric, 18).Value = imgs[index].vistoriaBox_id;
                    // The parameter size is the length of the image text, e.g. a 120000-character
                    // string is sent with size 120000. A null image makes Length throw, and the
                    // method returns false.
                    CM.Parameters.Add("imagemVistoriaBox_image", OleDbType.LongVarWChar, imgs[index].imagemVistoriaBox_image.Length).Value = imgs[index].imagemVistoriaBox_image;
                    CM.Parameters.Add("imagemVistoriaBox_md5", OleDbType.VarChar, 50).Value = imgs[index].imagemVistoriaBox_md5;
                    CM.Parameters.Add("imagemVistoriaBox_tipo", OleDbType.VarChar, 2).Value = imgs[index].imagemVistoriaBox_tipo;

                    affectedRows = CM.ExecuteNonQuery();
                    if (affectedRows == 0)
                        throw new Exception("OCOREU UM PROBLEMA AO SALVAR IMAGEM DA VISTORIA.");

                    CM.Dispose();
                    CM = null;
                }
            }
            catch (Exception e)
            {
                ret = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }
        #endregion
    }
}
