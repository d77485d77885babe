/*
 * Stores and reads users' fingerprint templates and biometric videos, plus each company's
 * biometric configuration, by running OleDb SQL through the CN, CM and DA members inherited from
 * DataBase. Methods that call openConnection build one command, run it, and call closeConnection
 * in finally. Errors are caught inside each method and, in most of them, logged with Err.LogError.
 * Callers then learn of the failure from the return value: false, 0, null, or a new object with a
 * negative codigoResultado and the exception message. Saving a configuration runs a delete and
 * then an insert, each with its own connection, and saving a fingerprint also writes a transaction
 * log entry.
 */
using Newtonsoft.Json;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.BIOMETRIA
{
    public class Biometria : DataBase
    {

        /// <summary>
        /// Counts the user's active fingerprint rows. Any failure returns 0 without being logged,
        /// so a 0 result can mean either no fingerprints or an error.
        /// </summary>
        public long getCountBiometriaByidUsuario(long idUsuario)
        {
            long Result = 0;
            string LCSQL;
            DataSet DS = new DataSet();

            try
            {
                LCSQL = "SELECT COUNT(biometriaUsuario_id) AS TOTAL";
                LCSQL += " FROM tblDORROVO_BiometriaUsuario";
                LCSQL += " WHERE usuario_id = ?";
                LCSQL += " AND biometriaUsuario_ativo = 1";

                openConnection();
                CM = new OleDbCommand(LCSQL, CN);
                // OleDb binds parameters by position against the ? placeholders, so the order of
                // Add calls must match the order of ? marks in the SQL; the names are only labels.
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = idUsuario;
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "BIO");

                if (DS == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR BIOMETRIA EXISTENTE.");

                if (!DS.Tables.Contains("BIO"))
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR BIOMETRIA EXISTENTE.");

                // COUNT returns exactly one row even when nothing matches, so Rows[0] exists. A
                // count above int.MaxValue would throw in Convert.ToInt32 and fall into the catch,
                // returning 0.
                Result = Convert.ToInt32(DS.Tables["BIO"].Rows[0]["TOTAL"]);

            }
            catch (Exception)
            {
                Result = 0;
            }
            finally
            {
                closeConnection();
            }

            return Result;
        }

        /// <summary>
        /// Replaces the company's configuration: the old rows are deleted first, then one new row
        /// is inserted. Returns true only when the insert affects a row.
        /// </summary>
        public bool salvarConfiguracaoBiometria(ConfiguracaoBiometria cnfg)
        {
            bool Result = true;
            string LCSql = "";
            long lRetorno = 0;

            try
            {
                //DELETA CONFIGURÇÂO ANTIGA DA EMPRESA
                deleteConfiguracaoBiometria(cnfg.empresa_id);

                // The delete above logs and swallows its own errors, so execution reaches this
                // insert even if the delete failed.
                LCSql = "INSERT INTO tblDORROVO_ConfiguracaoBiometria";
                LCSql += " (empresa_id";
                LCSql += " , configuracaoBiometria_tipo";
                LCSql += " , configuracaoBiometria_inicioFim)";
                LCSql += " VALUES(?,?,?)";

                openConnection();
                CM = new OleDbCommand(LCSql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = cnfg.empresa_id;
                CM.Parameters.Add("configuracaoBiometria_tipo", OleDbType.Numeric, 18).Value = cnfg.configuracaoBiometria_tipo;
                CM.Parameters.Add("configuracaoBiometria_inicioFim", OleDbType.Boolean).Value = cnfg.configuracaoBiometria_inicioFim;

                lRetorno = CM.ExecuteNonQuery();

                // An insert that reports zero affected rows is turned into an exception so that it
                // ends as a false result and a log entry.
                if (lRetorno == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR CONFIGURACAO BIOMETRIA.");
            }
            catch (Exception ex)
            {
                Result = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return Result;
        }

        /// <summary>
        /// Removes every configuration row for the company. It opens and closes its own connection,
        /// so the caller's next openConnection starts separately. Exceptions are logged here and
        /// never reach the caller.
        /// </summary>
        private void deleteConfiguracaoBiometria(long empresa_id)
        {
            string LCSql;

            try
            {
                LCSql = "DELETE FROM tblDORROVO_ConfiguracaoBiometria WHERE empresa_id = ?";

                openConnection();
                CM = new OleDbCommand(LCSql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = empresa_id;
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Maps the first matching row to a ConfiguracaoBiometria. On any failure, including no row
        /// for the company, it returns a new object with codigoResultado -15 instead of null, so
        /// callers must check that code.
        /// </summary>
        public ConfiguracaoBiometria buscarConfiguracaoBiometria(long empresa_id)
        {
            ConfiguracaoBiometria config = null;
            string LCSql;
            DataSet DSLclRTC = new DataSet();

            try
            {
                LCSql = "SELECT configuracaoBiometria_id";
                LCSql += " , empresa_id";
                LCSql += " , configuracaoBiometria_tipo";
                LCSql += " , configuracaoBiometria_inicioFim";
                LCSql += " FROM tblDORROVO_ConfiguracaoBiometria";
                LCSql += " WHERE empresa_id = ?";

                openConnection();
                CM = new OleDbCommand(LCSql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = empresa_id;
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DSLclRTC, "CNF");

                if (DSLclRTC == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR CONFIGURAÇÃO DE BIOMETRIA NO DATA CENTER");

                if (!DSLclRTC.Tables.Contains("CNF"))
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR CONFIGURAÇÃO DE BIOMETRIA NO DATA CENTER");

                // A missing configuration gets the same -15 code as a database error; only
                // descricaoResultado tells the two cases apart.
                if (DSLclRTC.Tables["CNF"].Rows.Count == 0)
                    throw new Exception("OPS! NENHUMA CONFIGURAÇÂO DE BIOMETRIA ENCONTRADA NO DATA CENTER");

                // When several rows exist for the company, only the first returned row is used.
                config = ClsUtil.ToObject<ConfiguracaoBiometria>(DSLclRTC.Tables["CNF"].Rows[0]);

            }
            catch (Exception ex)
            {
                config = new ConfiguracaoBiometria();
                config.codigoResultado = -15;
                config.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return config;
        }

        /// <summary>
        /// Inserts the fingerprint as an active row and returns the same object on success. On
        /// failure the local reference is replaced by a new object with codigoResultado -30, so the
        /// caller's original instance is left untouched.
        /// </summary>
        public BiometriaUsuario salvarBiometriaUsuario(BiometriaUsuario bio)
        {
            string LCSql = "";
            long lRetorno = 0;

            try
            {
                LCSql = "INSERT INTO tblDORROVO_BiometriaUsuario";
                LCSql += " (usuario_id";
                LCSql += " , biometriaUsuario_digital";
                LCSql += " , biometriaUsuario_ativo)";
                LCSql += " VALUES(?,?,?)";

                openConnection();
                CM = new OleDbCommand(LCSql, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = bio.usuario_id;
                // The parameter size is taken from the byte array's length. A null array throws
                // here and ends as the -30 result.
                CM.Parameters.Add("biometriaUsuario_digital", OleDbType.VarBinary, bio.biometriaUsuario_digital.Length).Value = bio.biometriaUsuario_digital;
                // New fingerprints are always stored as active, whatever value the incoming object
                // holds.
                CM.Parameters.Add("biometriaUsuario_ativo", OleDbType.Boolean).Value = true;

                lRetorno = CM.ExecuteNonQuery();

                // The transaction log (type 7) is written only after the insert succeeds.
                // SalvarLogTransacao swallows its own errors, so a logging failure does not change
                // the returned result.
                if (lRetorno == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR BIOMETRIA NO DATA CENTER");

                //REALIZA LOG
                SalvarLogTransacao(7, bio.usuario_id, "USUÁRIO REALIZOU CADASTRO DE IMPRESSÃO DIGITAL NA SOLUÇÃO SISECV.");
            }
            catch (Exception ex)
            {
                bio = new BiometriaUsuario();
                bio.codigoResultado = -30;
                bio.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return bio;
        }

        /// <summary>
        /// Returns the user's active fingerprints through the inherited select helper, whose result
        /// table is read as "TBL". Returns null on any failure.
        /// </summary>
        public List<BiometriaUsuario> GetAllDigitaisByIdUsuario(long usuario_id)
        {
            List<BiometriaUsuario> digitaisUsuario = null;
            string LCSql = "";
            DataSet DS = null;

            try
            {
                LCSql = "SELECT biometriaUsuario_id";
                LCSql += " ,usuario_id";
                LCSql += " ,biometriaUsuario_digital";
                LCSql += " ,biometriaUsuario_ativo";
                LCSql += " FROM tblDORROVO_BiometriaUsuario";
                // The id is concatenated rather than bound. Because it is a long, ToString yields
                // only digits and an optional minus sign.
                LCSql += " WHERE usuario_id = " + usuario_id.ToString();
                LCSql += " AND biometriaUsuario_ativo = 1";

                DS = select(LCSql);

                if (DS == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DIGITAIS DO USUÁRIO.\nUsuario_id: " + usuario_id.ToString());

                // ClsUtil.DataTableToList maps every row; an empty table presumably gives an empty
                // list, not null.
                digitaisUsuario = ClsUtil.DataTableToList<BiometriaUsuario>(DS.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return digitaisUsuario;
        }

        /// <summary>
        /// Records a transaction log entry through TELRERA.LOGS.Logs, passing 0 for its last two
        /// arguments. Exceptions are logged and swallowed, so logging never interrupts the calling
        /// operation.
        /// </summary>
        private void SalvarLogTransacao(long tipolog_id, long usuario_id, string descricao)
        {
            try
            {
                TELRERA.LOGS.Logs log = new TELRERA.LOGS.Logs();
                log.SalvarLogTransacao(tipolog_id, usuario_id, descricao, 0, 0);
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
        }

        /// <summary>
        /// Salva o video da biometria no datacenter
        /// </summary>
        /// <param name="video"></param>
        /// <returns></returns>
        public VideoBiometria SalvarVideoBiometria(VideoBiometria video)
        {
            // On success the same object is returned. On failure a new VideoBiometria with
            // codigoResultado -1 and the exception message takes its place.
            string LCSql = "";
            int lRetorno = 0;

            try
            {
                LCSql = "INSERT INTO tblDORROVO_VideoBiometria";
                LCSql += " (usuario_id";
                LCSql += ", videoBiometria_video";
                LCSql += ", videoBiometria_tipo";
                LCSql += ", videoBiometria_DataCadastro)";
                LCSql += " VALUES(?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(LCSql, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = video.usuario_id;
                // The video is sent as a long text parameter rather than as binary.
                CM.Parameters.Add("videoBiometria_video", OleDbType.LongVarChar).Value = video.videoBiometria_video;
                CM.Parameters.Add("videoBiometria_tipo", OleDbType.Integer).Value = video.videoBiometria_tipo;
                // The timestamp is the server's local clock, formatted as a 24-hour string. For
                // example, half past two in the afternoon becomes "14:30:00" in the time part, and
                // OleDb converts that string to the Date parameter.
                CM.Parameters.Add("videoBiometria_DataCadastro", OleDbType.Date).Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                lRetorno = CM.ExecuteNonQuery();

                if (lRetorno == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR O VIDEO DO CADASTRO DA BIOMETRIA NO DATACENTER.");
            }
            catch (Exception ex)
            {
                video = new VideoBiometria();
                video.codigoResultado = -1;
                video.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return video;
        }

        /// <summary>
        /// Método usado para retornar a lista de vídeos das biometrias de determinado usuário.
        /// </summary>
        /// <param name="usuario_id"></param>
        /// <returns>Retorna uma lista com os vídeos das biometrias se a busca tiver sucesso, caso contrário retorna nulo.</returns>
        public List<VideoBiometria> GetAllVideosBiometriaByUsuarioId(long usuario_id)
        {
            // This method does not call openConnection itself and relies on the select helper for
            // database access.
            List<VideoBiometria> videos = null;
            string LCSql = "";
            DataSet DS = null;

            try
            {
                LCSql = "SELECT videoBiometria_id";
                LCSql += " ,usuario_id";
                LCSql += " ,videoBiometria_video";
                LCSql += " ,videoBiometria_tipo";
                LCSql += " ,videoBiometria_DataCadastro";
                LCSql += " FROM tblDORROVO_VideoBiometria";
                LCSql += " WHERE usuario_id = " + usuario_id.ToString();

                DS = select(LCSql);

                // Only a null DataSet is treated as failure. A user with no videos gets an empty
                // list, because the loop below runs zero times.
                if (DS == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO NO SERVIDOR PARA O ID DE USUARIO INFORMADO: " + usuario_id.ToString());

                videos = new List<VideoBiometria>();
                // Each row is mapped one at a time with ClsUtil.ToObject into the list.
                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                    videos.Add(ClsUtil.ToObject<VideoBiometria>(DS.Tables["TBL"].Rows[i]));
            }
            catch (Exception ex)
            {
                // Any exception, including a mapping error partway through the loop, discards the
                // partly filled list and returns null.
                videos = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Biometria).Namespace);
            }

            return videos;
        }
    }
}
