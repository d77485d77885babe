/*
 * Stores and reads inspection photos in two parallel image tables, one keyed by a SISCSV
 * inspection id and one by a TO inspection id, and maintains a catalogue of photo types per state
 * and vehicle type. Each save method first deletes every image of the inspection and then inserts
 * the given list row by row, so the stored set replaces the previous one; only salvarImagensSISCSV
 * runs both steps in one transaction. The Mobile variants exchange images as Base64 text and carry
 * latitude and longitude, while the others pass raw byte arrays. Writes open and close the
 * inherited CN connection themselves and reuse the inherited CM command field, while reads go
 * through the inherited select helper and take their rows from the table named TBL. Failures are
 * caught inside each method and reported as false, null or a TipoFotoUF with codigoResultado -1,
 * and most methods also log them through Err.LogError.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.IMAGENS
{
    /// <summary>
    /// Data access for inspection images and photo types, built on the DataBase base class whose
    /// CN, CM, openConnection, closeConnection and select members are used throughout.
    /// </summary>
    public class Imagens : TELRERA.DataBase
    {
        /// <summary>
        /// Doubles every single quote so the value can sit between quotes in a concatenated SQL
        /// literal, e.g. D'OESTE becomes D''OESTE; a null input returns null, which string
        /// concatenation turns into nothing.
        /// </summary>
        private static string EscapeSql(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Replaces all SISCSV images of idVistoria with lista atomically: the delete and every
        /// insert share one transaction, so any failure rolls back and the previously stored images
        /// remain. Returns true only when the commit completed.
        /// </summary>
        public bool salvarImagensSISCSV(long idVistoria, List<ImagemVistoria> lista)
        {
            // Starts true and is cleared only in the catch block.
            bool _resultado = true;
            string _sql = "";
            OleDbTransaction _transacao = null;

            try
            {

                openConnection();
                // The transaction is begun on the connection just opened, and every command below
                // is given it, because ADO.NET rejects commands without the transaction on a
                // connection that has one pending.
                _transacao = CN.BeginTransaction();

                // Deleting inside the same transaction makes the save a full replacement: an empty
                // lista leaves the inspection with no images once committed. idVistoria is a long,
                // so the concatenated value is a plain integer.
                CM = new OleDbCommand("DELETE FROM tblECVMAX_ImagemVistoriaSISCSV WHERE vistoriaSISCSV_id = " + idVistoria, CN, _transacao);
                CM.ExecuteNonQuery();

                // OLE DB parameters are positional: the four ? markers are filled in the order the
                // Parameters.Add calls run, not by the names given to them.
                _sql = "INSERT INTO tblECVMAX_ImagemVistoriaSISCSV";
                _sql += " (vistoriaSISCSV_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem)";
                _sql += " VALUES(?,?,?,?)";

                int _resExe;

                // A new command is built for each image, so each insert has its own parameter
                // collection and produces one row.
                for (int i = 0; i < lista.Count; i++)
                {
                    CM = new OleDbCommand(_sql, CN, _transacao);

                    CM.Parameters.Add("vistoriaSISCSV_id", OleDbType.Numeric, 18).Value = idVistoria;
                    CM.Parameters.Add("imagemVistoria_tipo", OleDbType.VarChar, 3).Value = lista[i].imagemVistoria_tipo;
                    CM.Parameters.Add("imagemVistoria_md5", OleDbType.VarChar, 100).Value = lista[i].imagemVistoria_md5;
                    // The size argument is the byte count of the image, so the whole array is sent
                    // as the binary value. A null imagemVistoria_imagem throws here, which aborts
                    // and rolls back the whole save.
                    CM.Parameters.Add("imagemVistoria_imagem", OleDbType.VarBinary, lista[i].imagemVistoria_imagem.Length).Value = lista[i].imagemVistoria_imagem;

                    _resExe = CM.ExecuteNonQuery();

                    // An insert reporting zero affected rows is turned into an exception so it
                    // follows the same rollback path as a database error.
                    if (_resExe == 0)
                        throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR IMAGENS DA VISTORIA.");
                }

                // Reached only after every image was inserted; before this point neither the
                // delete nor any insert is committed.
                _transacao.Commit();
            }
            catch (Exception ex)
            {
                _resultado = false;
                // The error is logged with the method name and namespace; the caller only sees
                // false.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
                if (_transacao != null)
                {
                    // Rollback can itself throw, for example when the connection is already
                    // broken; that exception is ignored so the logged original error stands and
                    // closeConnection still runs.
                    try { _transacao.Rollback(); }
                    catch (Exception) { }
                }
            }
            finally
            {
                // Runs on success and on failure, so the connection opened above is closed before
                // returning.
                closeConnection();
            }
            return _resultado;
        }

        /// <summary>
        /// GRAVA IMAGENS PARA O CELULAR
        /// </summary>
        public bool salvarImagensSISCSVMobile(long idVistoria, List<ImagemVistoriaMobile> lista)
        {
            // Starts true and is cleared only when the catch block runs.
            bool _resultado = true;
            string _sql = "";

            try
            {
                // Unlike salvarImagensSISCSV, the delete runs through deleteAllImagensByVistoriaId
                // on its own connection and no transaction spans it and the inserts: the delete is
                // final before the inserts start, and a failure on image n leaves only images 0 to
                // n-1 stored. Errors in the delete are logged there and not rethrown, so the
                // inserts go ahead anyway.
                deleteAllImagensByVistoriaId(idVistoria);

                // Six positional markers; the Parameters.Add calls below follow the same column
                // order tipo, md5, latitude, longitude, imagem.
                _sql = "INSERT INTO tblECVMAX_ImagemVistoriaSISCSV";
                _sql += " (vistoriaSISCSV_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " , imagemVistoria_imagem)";
                _sql += " VALUES(?,?,?,?,?,?)";

                // Opened here because the delete helper closes the connection it used in its own
                // finally block.
                openConnection();

                int _resExe;

                // Each insert stands alone with no transaction, so rows already inserted stay if a
                // later one fails.
                for (int i = 0; i < lista.Count; i++)
                {
                    CM = new OleDbCommand(_sql, CN);

                    CM.Parameters.Add("vistoriaSISCSV_id", OleDbType.Numeric, 18).Value = idVistoria;
                    CM.Parameters.Add("imagemVistoria_tipo", OleDbType.VarChar, 3).Value = lista[i].imagemVistoria_tipo;
                    CM.Parameters.Add("imagemVistoria_md5", OleDbType.VarChar, 100).Value = lista[i].imagemVistoria_md5;

                    // When the device sent no coordinates, both columns are stored as empty
                    // strings, keeping all six markers filled in order.
                    if (lista[i].coordenadas != null)
                    {
                        CM.Parameters.Add("imagemVistoria_latitude", OleDbType.VarChar, 50).Value = lista[i].coordenadas.latitude;
                        CM.Parameters.Add("imagemVistoria_longitude", OleDbType.VarChar, 50).Value = lista[i].coordenadas.longitude;
                    }
                    else
                    {
                        CM.Parameters.Add("imagemVistoria_latitude", OleDbType.VarChar, 50).Value = "";
                        CM.Parameters.Add("imagemVistoria_longitude", OleDbType.VarChar, 50).Value = "";
                    }

                    // The image arrives as Base64 text and is decoded to bytes here; text that is
                    // not valid Base64 makes Convert.FromBase64String throw a FormatException,
                    // which ends the loop and makes the method return false with earlier images
                    // kept.
                    CM.Parameters.Add("imagemVistoria_imagem", OleDbType.VarBinary, lista[i].imagemVistoria_imagem.Length).Value = Convert.FromBase64String(lista[i].imagemVistoria_imagem);

                    _resExe = CM.ExecuteNonQuery();

                    // Zero affected rows is treated as a failure and goes to the catch block like
                    // a database error.
                    if (_resExe == 0)
                        throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR IMAGENS DA VISTORIA.");
                }
            }
            catch (Exception ex)
            {
                _resultado = false;
                // Reported only through the false return; rows already written are not removed.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return _resultado;
        }

        /// <summary>
        /// Removes every SISCSV image row of the inspection with its own open and close cycle.
        /// Failures are logged and swallowed, so callers cannot tell whether the delete happened.
        /// </summary>
        private void deleteAllImagensByVistoriaId(long idVistoria)
        {
            string _sql = "";
            try
            {
                // idVistoria is a long, so the concatenated WHERE value is a plain integer.
                _sql = "DELETE FROM tblECVMAX_ImagemVistoriaSISCSV WHERE vistoriaSISCSV_id = " + idVistoria;

                openConnection();

                CM = new OleDbCommand(_sql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                // Because the connection is closed here, a caller that needs it afterwards opens
                // it again, as the save methods do.
                closeConnection();
            }
        }

        /// <summary>
        /// SALVAR IMAGENS DE VISTORIA RECEBIDA VIA LAUDOTO
        /// </summary>
        public bool salvarImagensTO(long idVistoria, List<ImagemVistoria> lista)
        {
            // Same delete-then-insert sequence as salvarImagensSISCSVMobile, but on the TO image
            // table with raw byte arrays and no coordinates; without a transaction the deletion is
            // final before the inserts begin.
            bool _resultado = true;
            string _sql = "";
            try
            {

                // Clears the TO images first; a failed delete is only logged inside the helper, so
                // the inserts still run.
                deleteAllImagensByVistoriaTOId(idVistoria);

                // Four positional markers filled in the order of the Parameters.Add calls in the
                // loop.
                _sql = "INSERT INTO tblECVMAX_ImagemVistoriaTO";
                _sql += " (vistoriaTO_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem)";
                _sql += " VALUES(?,?,?,?)";

                openConnection();

                int _resExe;

                for (int i = 0; i < lista.Count; i++)
                {
                    CM = new OleDbCommand(_sql, CN);

                    CM.Parameters.Add("vistoriaTO_id", OleDbType.Numeric, 18).Value = idVistoria;
                    CM.Parameters.Add("imagemVistoria_tipo", OleDbType.VarChar, 3).Value = lista[i].imagemVistoria_tipo;
                    CM.Parameters.Add("imagemVistoria_md5", OleDbType.VarChar, 100).Value = lista[i].imagemVistoria_md5;
                    // The byte array is sent as it is and its Length sets the parameter size; a
                    // null image throws and the save ends with false.
                    CM.Parameters.Add("imagemVistoria_imagem", OleDbType.VarBinary, lista[i].imagemVistoria_imagem.Length).Value = lista[i].imagemVistoria_imagem;

                    _resExe = CM.ExecuteNonQuery();

                    // A zero row count is raised as an exception so it is logged and reported as
                    // false like a database error.
                    if (_resExe == 0)
                        throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR IMAGENS DA VISTORIA TO.");
                }
            }
            catch (Exception ex)
            {
                _resultado = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return _resultado;
        }

        /// <summary>
        /// GRAVA IMAGENS VIA LAUDO TO MOBILE
        /// </summary>
        public bool salvarImagensTOMobile(long idVistoria, List<ImagemVistoriaMobile> lista)
        {
            // Replaces the TO images of idVistoria with Base64 images from a mobile client,
            // storing coordinates too; as in the other saves without a transaction, the delete is
            // final and a failure partway keeps only the images before it.
            bool _resultado = true;
            string _sql = "";
            try
            {

                deleteAllImagensByVistoriaTOId(idVistoria);

                // The column list puts imagem before latitude and longitude, and the
                // Parameters.Add calls in the loop follow that same order because OLE DB binds the
                // ? markers by position.
                _sql = "INSERT INTO tblECVMAX_ImagemVistoriaTO";
                _sql += " (vistoriaTO_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude)";
                _sql += " VALUES(?,?,?,?,?,?)";

                openConnection();

                int _resExe;
                byte[] testData;

                for (int i = 0; i < lista.Count; i++)
                {
                    CM = new OleDbCommand(_sql, CN);

                    CM.Parameters.Add("vistoriaTO_id", OleDbType.Numeric, 18).Value = idVistoria;
                    CM.Parameters.Add("imagemVistoria_tipo", OleDbType.VarChar, 3).Value = lista[i].imagemVistoria_tipo;
                    CM.Parameters.Add("imagemVistoria_md5", OleDbType.VarChar, 100).Value = lista[i].imagemVistoria_md5;
                    // Decoded once into testData so the same array supplies both the parameter
                    // size and its value; invalid Base64 throws a FormatException and the method
                    // returns false.
                    testData = Convert.FromBase64String(lista[i].imagemVistoria_imagem);
                    CM.Parameters.Add("imagemVistoria_imagem", OleDbType.VarBinary, testData.Length).Value = testData;

                    // Missing coordinates become two empty strings, so the row is still written
                    // with all six values.
                    if (lista[i].coordenadas != null)
                    {
                        CM.Parameters.Add("imagemVistoria_latitude", OleDbType.VarChar, 50).Value = lista[i].coordenadas.latitude;
                        CM.Parameters.Add("imagemVistoria_longitude", OleDbType.VarChar, 50).Value = lista[i].coordenadas.longitude;
                    }
                    else
                    {
                        CM.Parameters.Add("imagemVistoria_latitude", OleDbType.VarChar, 50).Value = "";
                        CM.Parameters.Add("imagemVistoria_longitude", OleDbType.VarChar, 50).Value = "";
                    }

                    _resExe = CM.ExecuteNonQuery();

                    // Zero affected rows is treated as a failure.
                    if (_resExe == 0)
                        throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR IMAGENS DA VISTORIA TO MOBILE.");
                }
            }
            catch (Exception ex)
            {
                _resultado = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return _resultado;
        }

        /// <summary>
        /// TO counterpart of deleteAllImagensByVistoriaId: deletes every image row with the given
        /// vistoriaTO_id on its own connection, logging and swallowing any error.
        /// </summary>
        private void deleteAllImagensByVistoriaTOId(long idVistoria)
        {
            string _sql = "";
            try
            {
                _sql = "DELETE FROM tblECVMAX_ImagemVistoriaTO WHERE vistoriaTO_id = " + idVistoria;

                openConnection();

                CM = new OleDbCommand(_sql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }
        /// <summary>
        /// CONSULTA IMAGENS VINDO DO LAUDOTO
        /// </summary>
        public List<ImagemVistoria> getImagensByIdLaudoTO(long idLaudo)
        {
            // Reads every TO image of a laudo into ImagemVistoria objects with raw bytes. Returns
            // an empty list when there are no rows and null on any error, including a null DataSet
            // from select.
            List<ImagemVistoria> _resultado;
            string _sql = "";

            try
            {
                _sql = "SELECT vistoriaTO_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " FROM tblECVMAX_ImagemVistoriaTO";
                // idLaudo is a long, so only an integer is concatenated.
                _sql += " WHERE vistoriaTO_id = " + idLaudo;

                DataSet _ds = select(_sql);

                // A null DataSet is turned into an exception so the catch block logs it and the
                // method returns null.
                if (_ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR IMAGENS DO LAUDO.");

                _resultado = new List<ImagemVistoria>();

                ImagemVistoria _imagemVistoria;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _imagemVistoria = new ImagemVistoria();
                    // The direct byte[] cast throws when the column holds DBNull, which discards
                    // the whole list and returns null.
                    _imagemVistoria.imagemVistoria_imagem = (byte[])_ds.Tables["TBL"].Rows[i]["imagemVistoria_imagem"];
                    _imagemVistoria.imagemVistoria_md5 = _ds.Tables["TBL"].Rows[i]["imagemVistoria_md5"].ToString();
                    _imagemVistoria.imagemVistoria_tipo = _ds.Tables["TBL"].Rows[i]["imagemVistoria_tipo"].ToString();

                    // ToString on a DBNull value yields an empty string, so missing coordinates
                    // come back as empty text.
                    _imagemVistoria.imagemVistoria_latitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_latitude"].ToString();
                    _imagemVistoria.imagemVistoria_longitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_longitude"].ToString();
                    // The TO id is stored in the vistoriaSISCSV_id property; ImagemVistoria is
                    // used for both image tables, so this property holds whichever inspection id
                    // was queried.
                    _imagemVistoria.vistoriaSISCSV_id = Convert.ToInt64(_ds.Tables["TBL"].Rows[i]["vistoriaTO_id"]);

                    _resultado.Add(_imagemVistoria);
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// RETORNO IMAGENS E INFORMAÇÔES PARA DISPOSITIVOS MOVEL
        /// </summary>
        public List<ImagemVistoriaMobile> getImagensByIdLaudoTOMobile(long idLaudo)
        {
            // Same query as getImagensByIdLaudoTO, but each image is returned as Base64 text in an
            // ImagemVistoriaMobile; an empty list for no rows and null on error.
            List<ImagemVistoriaMobile> _resultado;
            string _sql = "";

            try
            {
                _sql = "SELECT vistoriaTO_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " FROM tblECVMAX_ImagemVistoriaTO";
                _sql += " WHERE vistoriaTO_id = " + idLaudo;

                DataSet _ds = select(_sql);

                if (_ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR IMAGENS DO LAUDO.");

                _resultado = new List<ImagemVistoriaMobile>();

                ImagemVistoriaMobile _imagemVistoria;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _imagemVistoria = new ImagemVistoriaMobile();
                    // Encodes the stored bytes as Base64, e.g. the three bytes 0x01 0x02 0x03
                    // become AQID; a DBNull image throws and the method returns null.
                    _imagemVistoria.imagemVistoria_imagem = Convert.ToBase64String((byte[])_ds.Tables["TBL"].Rows[i]["imagemVistoria_imagem"]);
                    _imagemVistoria.imagemVistoria_md5 = _ds.Tables["TBL"].Rows[i]["imagemVistoria_md5"].ToString();
                    _imagemVistoria.imagemVistoria_tipo = _ds.Tables["TBL"].Rows[i]["imagemVistoria_tipo"].ToString();
                    _imagemVistoria.imagemVistoria_latitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_latitude"].ToString();
                    _imagemVistoria.imagemVistoria_longitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_longitude"].ToString();
                    // vistoriaTO_id is carried in the vistoriaSISCSV_id property, as in the
                    // non-mobile reader.
                    _imagemVistoria.vistoriaSISCSV_id = Convert.ToInt64(_ds.Tables["TBL"].Rows[i]["vistoriaTO_id"]);

                    _resultado.Add(_imagemVistoria);
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        public List<ImagemVistoria> getImagensByIdLaudoSISCSV(long idLaudo)
        {
            // Reads the SISCSV images of the inspection as raw bytes, mirroring
            // getImagensByIdLaudoTO on the SISCSV table: an empty list for no rows and null on
            // error.
            List<ImagemVistoria> _resultado;
            string _sql = "";

            try
            {
                _sql = "SELECT vistoriaSISCSV_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " FROM tblECVMAX_ImagemVistoriaSISCSV";
                _sql += " WHERE vistoriaSISCSV_id = " + idLaudo;

                DataSet _ds = select(_sql);

                if (_ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR IMAGENS DO LAUDO.");

                _resultado = new List<ImagemVistoria>();

                ImagemVistoria _imagemVistoria;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _imagemVistoria = new ImagemVistoria();
                    // DBNull in the image column makes this cast throw, which turns the whole
                    // result into null.
                    _imagemVistoria.imagemVistoria_imagem = (byte[])_ds.Tables["TBL"].Rows[i]["imagemVistoria_imagem"];
                    _imagemVistoria.imagemVistoria_md5 = _ds.Tables["TBL"].Rows[i]["imagemVistoria_md5"].ToString();
                    _imagemVistoria.imagemVistoria_tipo = _ds.Tables["TBL"].Rows[i]["imagemVistoria_tipo"].ToString();

                    // salvarImagensSISCSV does not write these columns; whatever they hold is
                    // converted with ToString, and DBNull becomes empty text.
                    _imagemVistoria.imagemVistoria_latitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_latitude"].ToString();
                    _imagemVistoria.imagemVistoria_longitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_longitude"].ToString();
                    _imagemVistoria.vistoriaSISCSV_id = Convert.ToInt64(_ds.Tables["TBL"].Rows[i]["vistoriaSISCSV_id"]);

                    _resultado.Add(_imagemVistoria);
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        public List<ImagemVistoriaMobile> getImagensByIdLaudoMobileSISCSV(long idLaudo)
        {
            // SISCSV counterpart of getImagensByIdLaudoTOMobile, returning Base64 images with md5,
            // type and coordinates; null on any error.
            List<ImagemVistoriaMobile> _resultado;
            string _sql = "";

            try
            {
                _sql = "SELECT vistoriaSISCSV_id";
                _sql += " , imagemVistoria_tipo";
                _sql += " , imagemVistoria_md5";
                _sql += " , imagemVistoria_imagem";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " FROM tblECVMAX_ImagemVistoriaSISCSV";
                _sql += " WHERE vistoriaSISCSV_id = " + idLaudo;

                DataSet _ds = select(_sql);

                if (_ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR IMAGENS DO LAUDO.");

                _resultado = new List<ImagemVistoriaMobile>();

                ImagemVistoriaMobile _imagemVistoria;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _imagemVistoria = new ImagemVistoriaMobile();
                    // The stored bytes are re-encoded to Base64 text, the inverse of the decoding
                    // in salvarImagensSISCSVMobile.
                    _imagemVistoria.imagemVistoria_imagem = Convert.ToBase64String((byte[])_ds.Tables["TBL"].Rows[i]["imagemVistoria_imagem"]);
                    _imagemVistoria.imagemVistoria_md5 = _ds.Tables["TBL"].Rows[i]["imagemVistoria_md5"].ToString();
                    _imagemVistoria.imagemVistoria_tipo = _ds.Tables["TBL"].Rows[i]["imagemVistoria_tipo"].ToString();
                    _imagemVistoria.imagemVistoria_latitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_latitude"].ToString();
                    _imagemVistoria.imagemVistoria_longitude = _ds.Tables["TBL"].Rows[i]["imagemVistoria_longitude"].ToString();
                    _imagemVistoria.vistoriaSISCSV_id = Convert.ToInt64(_ds.Tables["TBL"].Rows[i]["vistoriaSISCSV_id"]);

                    _resultado.Add(_imagemVistoria);
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// METODO UTILIZADO PELA AREA DE VISTORIA AVULSA
        /// RETORNA TODAS VISTORIAS DISPONIVEIS PARA A EMPRESA INFORMADA
        /// </summary>
        public List<VitoriaWithImages> getAllVistoriaDisponiveis(long idEmpresa)
        {
            // Builds one VitoriaWithImages per VistoriaBox row of the company that passes the
            // filter below, each with its image list from GetAllImagensVistoria, issuing one extra
            // query per row.
            List<VitoriaWithImages> _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT vistoriaBox_id";
                _sql += " , empresa_id";
                _sql += " , vistoriaBox_numero";
                _sql += " , vistoriaBox_placa";
                _sql += " , vistoriaBox_dataCadastro";
                _sql += " , vistoriaBox_utilizada";
                _sql += " FROM tblECVMAX_VistoriaBox";
                // idEmpresa is a long; combined with vistoriaBox_utilizada = 0 this keeps only the
                // company's rows whose used flag is 0.
                _sql += " WHERE empresa_id = " + idEmpresa;
                _sql += " AND vistoriaBox_utilizada = 0";

                DataSet _ds = select(_sql);

                if (_ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR VISTORIAS DISPONIVEIS PARA A EMPRESA.");

                _resultado = new List<VitoriaWithImages>();

                VitoriaWithImages _vitoriaWithImages;
                List<ImagemVistoriaBox> _listaImagens;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _vitoriaWithImages = new VitoriaWithImages();
                    // ClsUtil.ToObject maps the DataRow into a VistoriaBox, whose vistoriaBox_id
                    // then drives the image query.
                    _vitoriaWithImages.vistoria = ClsUtil.ToObject<VistoriaBox>(_ds.Tables["TBL"].Rows[i]);
                    _listaImagens = GetAllImagensVistoria(_vitoriaWithImages.vistoria.vistoriaBox_id);

                    // GetAllImagensVistoria returns null only when its own query failed, so such
                    // inspections are left out, while an inspection with no images gets an empty
                    // list and is kept.
                    if (_listaImagens != null)
                    {
                        _vitoriaWithImages.imagens = _listaImagens;

                        _resultado.Add(_vitoriaWithImages);
                    }
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// BUSCA TODAS AS IMAGENS POR NUMERO DA VISTORIA
        /// </summary>
        private List<ImagemVistoriaBox> GetAllImagensVistoria(long idVistoria)
        {
            // Loads every image row of one VistoriaBox, mapped by ClsUtil.ToObject into
            // ImagemVistoriaBox; returns an empty list when there are none and null when the query
            // fails, which getAllVistoriaDisponiveis uses to drop that inspection.
            List<ImagemVistoriaBox> _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT imagemVistoriaBox_id";
                _sql += " , vistoriaBox_id";
                _sql += " , imagemVistoriaBox_image";
                _sql += " , imagemVistoria_latitude";
                _sql += " , imagemVistoria_longitude";
                _sql += " , imagemVistoriaBox_md5";
                _sql += " , imagemVistoriaBox_tipo";
                _sql += " , imagemVistoriaBox_dataCadastro";
                _sql += " FROM tblECVMAX_ImagemVistoriaBox";
                _sql += " WHERE vistoriaBox_id = " + idVistoria;

                DataSet _ds = select(_sql);

                if (_ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR IMAGENS DA VISTORIA.\n" + _sql);

                _resultado = new List<ImagemVistoriaBox>();

                ImagemVistoriaBox _imagemVistoria;

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _imagemVistoria = ClsUtil.ToObject<ImagemVistoriaBox>(_ds.Tables["TBL"].Rows[i]);
                    _resultado.Add(_imagemVistoria);
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// RETORNA TODOS TIPOS DE FOTOS POR UF INFORMADO
        /// </summary>
        public List<TipoFotoUF> GetAllTipoFotoUF(string UF)
        {
            // Lists the photo types for a state, leaving out rows whose tipoveiculo_codigo is 0
            // and ordering by tipoFotoUF_id; null on error.
            List<TipoFotoUF> _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT tipoFotoUF_id";
                _sql += " ,tipoFotoUF_nome";
                _sql += " ,tipoFotoUF_descricao";
                _sql += " ,tipoFotoUF_required";
                _sql += " ,tipoFotoUF_UF";
                _sql += " ,tipoFotoUF_sigla";
                _sql += " ,tipoveiculo_codigo";
                _sql += " FROM tblECVMAX_TipoFotoUF";
                // The UF is placed between quotes after EscapeSql doubles any single quotes in it.
                _sql += " WHERE tipoFotoUF_UF = '" + EscapeSql(UF) + "'";
                // Rows with vehicle type code 0 are filtered out here, which is what separates
                // this method from GetAllTipoFotoByUF.
                _sql += " AND tipoveiculo_codigo <> 0";
                _sql += " ORDER BY tipoFotoUF_id";

                DataSet _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR TIPOS DE FOTO POR UF\nUF:" + UF);
                }

                _resultado = new List<TipoFotoUF>();

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _resultado.Add(ClsUtil.ToObject<TipoFotoUF>(_ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// RETORNAR FOTOS DE COMPRACAO
        /// </summary>
        public List<string> GetImagensComparacaoByMarcaModeloId(long marcamodelo_codigo, string tipoFoto, long vistoria_id)
        {
            // Returns stored images, as Base64 strings, of the given photo type from other
            // inspections of vehicles with the same marcaModelo_codigo: at most two from the
            // SISCSV tables and at most two from the TO tables.
            List<string> _resultado = null;

            string _sql = "";
            DataSet _ds = null;

            try
            {
                // TOP 2 applies to each SELECT of the UNION ALL separately, so the combined result
                // has 0 to 4 rows; with no ORDER BY, which two rows each side yields is left to
                // the database.
                _sql = "SELECT TOP 2 tblECVMAX_ImagemVistoriaSISCSV.imagemVistoria_imagem";
                _sql += " FROM tblECVMAX_ImagemVistoriaSISCSV";
                // Image rows are joined to their laudo through vistoriaSISCSV_id = laudoSISCSV_id,
                // then to the vehicle to reach its marcaModelo_codigo.
                _sql += " INNER JOIN tblECVMAX_LaudoSISCSV ON tblECVMAX_ImagemVistoriaSISCSV.vistoriaSISCSV_id = tblECVMAX_LaudoSISCSV.laudoSISCSV_id";
                _sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                _sql += " WHERE tblECVMAX_ImagemVistoriaSISCSV.imagemVistoria_tipo = '" + EscapeSql(tipoFoto) + "'";
                _sql += " AND tblECVMAX_Veiculo.marcaModelo_codigo = " + marcamodelo_codigo;
                // Excludes the inspection being compared, so its own photos are not returned as
                // references; the TO branch below excludes the same vistoria_id.
                _sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_id <> " + vistoria_id;
                // Only laudos with situacaoChassi 'O' and a status other than 'D' supply
                // comparison images, in both branches.
                _sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_situacaoChassi = 'O'";
                _sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status <> 'D'";
                _sql += " ";
                // UNION ALL keeps duplicate images instead of merging them.
                _sql += " UNION ALL";
                _sql += " ";
                _sql += " SELECT TOP 2 tblECVMAX_ImagemVistoriaTO.imagemVistoria_imagem";
                _sql += " FROM tblECVMAX_ImagemVistoriaTO";
                _sql += " INNER JOIN tblECVMAX_LaudoTO ON tblECVMAX_ImagemVistoriaTO.vistoriaTO_id = tblECVMAX_LaudoTO.laudoTO_id";
                _sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                _sql += " WHERE tblECVMAX_ImagemVistoriaTO.imagemVistoria_tipo = '" + EscapeSql(tipoFoto) + "'";
                _sql += " AND tblECVMAX_Veiculo.marcaModelo_codigo = " + marcamodelo_codigo;
                _sql += " AND tblECVMAX_LaudoTO.laudoTO_id <> " + vistoria_id;
                _sql += " AND tblECVMAX_LaudoTO.laudoTO_situacaoChassi = 'O'";
                _sql += " AND tblECVMAX_LaudoTO.laudoTO_status <> 'D'";

                _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR FOTOS DE COMPARAÇÂO.");
                }

                _resultado = new List<string>();
                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    // Each image column is cast to byte[] and encoded to Base64; a DBNull image
                    // throws and the whole result becomes null.
                    _resultado.Add(Convert.ToBase64String((byte[])_ds.Tables["TBL"].Rows[i]["imagemVistoria_imagem"]));
                }
            }
            catch (Exception)
            {
                // Unlike the other methods, the error is not logged here; the caller only receives
                // null.
                _resultado = null;
            }

            return _resultado;
        }

        /// <summary>
        /// RETORNA TODAS TIPOS DE FOTOS PARA A UF INFORMADA
        /// </summary>
        public List<TipoFotoUF> GetAllTipoFotoByUF(string uf)
        {
            // Lists every photo type of the state, including those with tipoveiculo_codigo 0 and
            // without ordering, unlike GetAllTipoFotoUF; null on error.
            List<TipoFotoUF> _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT tipoFotoUF_id";
                _sql += " ,tipoFotoUF_nome";
                _sql += " ,tipoFotoUF_descricao";
                _sql += " ,tipoFotoUF_required";
                _sql += " ,tipoFotoUF_UF";
                _sql += " ,tipoFotoUF_sigla";
                _sql += " ,tipoveiculo_codigo";
                _sql += " FROM tblECVMAX_TipoFotoUF";
                _sql += " WHERE tipoFotoUF_UF = '" + EscapeSql(uf) + "'";

                DataSet _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR TIPOS DE FOTO POR UF\nUF:" + uf);
                }

                _resultado = new List<TipoFotoUF>();

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _resultado.Add(ClsUtil.ToObject<TipoFotoUF>(_ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// DADO UF E CODIGO DO TIPO DE VEICULO RETORNAR LISTA DE TIPO DE FOTOS
        /// </summary>
        public List<TipoFotoUF> GetAllTipoFotoByUFTipoVeiculo(string uf, long tipoVeiculo_codigo)
        {
            // Narrows the state's photo types to one vehicle type code; passing 0 selects exactly
            // the rows GetAllTipoFotoUF leaves out.
            List<TipoFotoUF> _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT tipoFotoUF_id";
                _sql += " ,tipoFotoUF_nome";
                _sql += " ,tipoFotoUF_descricao";
                _sql += " ,tipoFotoUF_required";
                _sql += " ,tipoFotoUF_UF";
                _sql += " ,tipoFotoUF_sigla";
                _sql += " ,tipoveiculo_codigo";
                _sql += " FROM tblECVMAX_TipoFotoUF";
                _sql += " WHERE tipoFotoUF_UF = '" + EscapeSql(uf) + "'";
                // The vehicle code is a long and is concatenated directly.
                _sql += " AND tipoveiculo_codigo = " + tipoVeiculo_codigo;

                DataSet _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR TIPOS DE FOTO POR UF\nUF:" + uf);
                }

                _resultado = new List<TipoFotoUF>();

                for (int i = 0; i < _ds.Tables["TBL"].Rows.Count; i++)
                {
                    _resultado.Add(ClsUtil.ToObject<TipoFotoUF>(_ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                _resultado = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// BUSCAR TIPO FOTO POR ID
        /// </summary>
        public TipoFotoUF GetTipoFotoByID(long tipoFotoUF_id)
        {
            // Returns the photo type with the given id, or on any failure a new TipoFotoUF
            // carrying codigoResultado -1 and the error text in descricaoResultado, so callers
            // check codigoResultado rather than null.
            TipoFotoUF _resultado = null;
            string _sql = "";

            try
            {
                _sql = "SELECT tipoFotoUF_id";
                _sql += " ,tipoFotoUF_nome";
                _sql += " ,tipoFotoUF_descricao";
                _sql += " ,tipoFotoUF_required";
                _sql += " ,tipoFotoUF_UF";
                _sql += " ,tipoFotoUF_sigla";
                _sql += " ,tipoveiculo_codigo";
                _sql += " FROM tblECVMAX_TipoFotoUF";
                _sql += " WHERE tipoFotoUF_id = " + tipoFotoUF_id;

                DataSet _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR TIPOS DE FOTO POR UF\tipoFotoUF_id:" + tipoFotoUF_id);
                }

                // Rows[0] throws when no row has that id, so an unknown id also ends in the -1
                // result.
                _resultado = ClsUtil.ToObject<TipoFotoUF>(_ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                _resultado = new TipoFotoUF();
                _resultado.codigoResultado = -1;
                _resultado.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// METODO RESPONSAVEL SALVAR TIPO DE FOTO NO DATA CENTER
        /// </summary>
        public TipoFotoUF InsertTipoFotoUF(TipoFotoUF tipoFotoUF)
        {
            // Inserts a new photo type after the duplicate check and returns the same object it
            // was given; on failure codigoResultado is set to -1 and descricaoResultado to the
            // message, otherwise those fields keep the caller's values.
            string _sql = "";
            long _retornoSQL = 0;

            try
            {
                // VerificaTipoFotoUF returns false both for an existing match and for its own
                // query errors, so either case surfaces here as the already-registered message.
                if (!VerificaTipoFotoUF(tipoFotoUF))
                    throw new Exception("OPS! FOTO INFORMADA JÁ ENCONTRA-SE CADASTRADA.");

                _sql = "INSERT INTO tblECVMAX_TipoFotoUF";
                _sql += " (tipoFotoUF_nome";
                _sql += " , tipoFotoUF_descricao";
                _sql += " , tipoFotoUF_required";
                _sql += " , tipoFotoUF_UF";
                _sql += " , tipoFotoUF_sigla";
                _sql += " , tipoveiculo_codigo)";
                // The INSERT and SELECT @@IDENTITY run as one batch on the same command, so
                // ExecuteScalar yields the identity value the insert generated.
                _sql += " VALUES(?,?,?,?,?,?);";
                _sql += " SELECT @@IDENTITY AS 'Identity';";

                openConnection();

                CM = new OleDbCommand(_sql, CN);

                CM.Parameters.Add("tipoFotoUF_nome", OleDbType.VarChar, 30).Value = tipoFotoUF.tipoFotoUF_nome;
                CM.Parameters.Add("tipoFotoUF_descricao", OleDbType.VarChar, 150).Value = tipoFotoUF.tipoFotoUF_descricao;
                // The bool is sent as 1 or 0 in a Boolean parameter.
                CM.Parameters.Add("tipoFotoUF_required", OleDbType.Boolean).Value = tipoFotoUF.tipoFotoUF_required ? 1 : 0;
                CM.Parameters.Add("tipoFotoUF_UF", OleDbType.VarChar, 2).Value = tipoFotoUF.tipoFotoUF_UF;
                CM.Parameters.Add("tipoFotoUF_sigla", OleDbType.VarChar, 3).Value = tipoFotoUF.tipoFotoUF_sigla;
                CM.Parameters.Add("tipoveiculo_codigo", OleDbType.Numeric, 18).Value = tipoFotoUF.tipoveiculo_codigo;

                // The new id is only checked against zero and is not copied into tipoFotoUF, so
                // the returned object keeps the tipoFotoUF_id it came in with.
                _retornoSQL = Convert.ToInt64(CM.ExecuteScalar());

                if (_retornoSQL == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR TIPO DE FOTO NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                tipoFotoUF.codigoResultado = -1;
                tipoFotoUF.descricaoResultado = ex.Message;
                // The message is wrapped with the object serialised to JSON so the log shows the
                // exact values submitted.
                Err.LogError(new Exception(ex.Message + "\n" + JsonConvert.SerializeObject(tipoFotoUF)), MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                // Also runs when the duplicate check threw before openConnection was called.
                closeConnection();
            }
            return tipoFotoUF;
        }

        /// <summary>
        /// VERIFICA SE FOTO JA ESTA CADASTRA
        /// DEVERA TER FOTO COM ESSE MESMO UF, NOME, É TIPO DE VEICULO, FAZ SENTIDO PRA GENTE MSMO!
        /// </summary>
        private bool VerificaTipoFotoUF(TipoFotoUF tipoFotoUF)
        {
            // Returns true when no photo type exists with the same UF, name and vehicle type code,
            // and false when one exists or the lookup fails, logging the reason in both false
            // cases.
            string _sql = "";
            DataSet _ds = null;
            bool _resultado = true;

            try
            {
                _sql = "SELECT COUNT(tipoFotoUF_id) AS TOTAL";
                _sql += " FROM tblECVMAX_TipoFotoUF";
                // The UF is upper-cased and the name trimmed and upper-cased before comparison,
                // e.g. a name of " frente " with UF sp is searched as FRENTE and SP; stored values
                // are compared as they are. A null UF or name throws here and yields false.
                _sql += " WHERE tipoFotoUF_UF = '" + EscapeSql(tipoFotoUF.tipoFotoUF_UF.ToUpper()) + "'";
                _sql += " AND tipoFotoUF_nome = '" + EscapeSql(tipoFotoUF.tipoFotoUF_nome.Trim().ToUpper()) + "'";
                _sql += " AND tipoveiculo_codigo = " + tipoFotoUF.tipoveiculo_codigo;

                _ds = select(_sql);

                if (_ds == null)
                {
                    throw new Exception("OCORREU UM PROBLEMA AO VERIFICAR TIPO DE FOTO NO SERVIDOR.\n" + JsonConvert.SerializeObject(tipoFotoUF));
                }

                // A count other than zero is thrown as an exception so the catch block both logs
                // it and returns false.
                if (Convert.ToInt32(_ds.Tables["TBL"].Rows[0]["TOTAL"]) != 0)
                    throw new Exception("TIPO DE FOTO JA CADASTRADO.\n" + JsonConvert.SerializeObject(tipoFotoUF));
            }
            catch (Exception ex)
            {
                _resultado = false;
                Err.LogError(new Exception(ex.Message + "\n" + JsonConvert.SerializeObject(tipoFotoUF)), MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            return _resultado;
        }

        /// <summary>
        /// ATUALIZAR FOTO
        /// </summary>
        public TipoFotoUF UpdateTipoFotoUF(TipoFotoUF tipoFotoUF)
        {
            // Overwrites all six editable columns of the row identified by tipoFotoUF_id and
            // returns the same object, with codigoResultado -1 and the message when nothing was
            // updated or an error occurred. No duplicate check runs here, unlike InsertTipoFotoUF.
            string _sql = "";
            long _retornoSQL = 0;

            try
            {
                _sql = "UPDATE tblECVMAX_TipoFotoUF SET";
                _sql += " tipoFotoUF_nome = ?";
                _sql += " , tipoFotoUF_descricao = ?";
                _sql += " , tipoFotoUF_required = ?";
                _sql += " , tipoFotoUF_UF = ?";
                _sql += " , tipoFotoUF_sigla = ?";
                _sql += " , tipoveiculo_codigo = ?";
                // The id is concatenated into the WHERE clause while the six values go through
                // positional ? parameters, bound in the order of the Add calls below.
                _sql += " WHERE tipoFotoUF_id = " + tipoFotoUF.tipoFotoUF_id;


                openConnection();

                CM = new OleDbCommand(_sql, CN);

                CM.Parameters.Add("tipoFotoUF_nome", OleDbType.VarChar, 30).Value = tipoFotoUF.tipoFotoUF_nome;
                CM.Parameters.Add("tipoFotoUF_descricao", OleDbType.VarChar, 150).Value = tipoFotoUF.tipoFotoUF_descricao;
                CM.Parameters.Add("tipoFotoUF_required", OleDbType.Boolean).Value = tipoFotoUF.tipoFotoUF_required ? 1 : 0;
                CM.Parameters.Add("tipoFotoUF_UF", OleDbType.VarChar, 2).Value = tipoFotoUF.tipoFotoUF_UF;
                CM.Parameters.Add("tipoFotoUF_sigla", OleDbType.VarChar, 3).Value = tipoFotoUF.tipoFotoUF_sigla;
                CM.Parameters.Add("tipoveiculo_codigo", OleDbType.Numeric, 18).Value = tipoFotoUF.tipoveiculo_codigo;

                // ExecuteNonQuery returns the affected row count; 0 means no row had that id,
                // which is reported as a failure.
                _retornoSQL = CM.ExecuteNonQuery();

                if (_retornoSQL == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR TIPO DE FOTO NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                tipoFotoUF.codigoResultado = -1;
                tipoFotoUF.descricaoResultado = ex.Message;
                Err.LogError(new Exception(ex.Message + "\n" + JsonConvert.SerializeObject(tipoFotoUF)), MethodBase.GetCurrentMethod().Name, typeof(Imagens).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return tipoFotoUF;
        }
    }
}
