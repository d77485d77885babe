/*
 * Keeps each user's digital certificate in tblECVMAX_Certificado and treats rows with
 * ceritifcado_status = 1 as the active ones. Registration first sets status 0 on all of the user's
 * rows, then inserts the new certificate as active, then writes a transaction log entry of type 7
 * through LOGS.Logs. Both queries filter on the active status. Every method opens the connection
 * and closes it in finally. Failures are passed to Err.LogError and swallowed, so callers see only
 * 0, null or false.
 */
using TELRERA;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data;
using System.Reflection;

namespace TELRERA.CERTIFICADO
{
    public class Certificado : DataBase
    {
        /// <summary>
        /// Counts the user's active certificates. It returns 0 both when there are none and when
        /// the query fails, so the two cases look the same to the caller.
        /// </summary>
        public long getCountCertificadoByidUsuario(long idUsuario)
        {
            long _return = 0;
            string CMD = "";
            DataSet DS = new DataSet();

            try
            {
                CMD = "SELECT COUNT(certificado_id) AS TOTAL";
                CMD += " FROM tblECVMAX_Certificado";
                CMD += " WHERE usuario_id = " + idUsuario.ToString();
                CMD += " AND ceritifcado_status = 1";

                openConnection();

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                DA = new System.Data.OleDb.OleDbDataAdapter(CM);
                DA.Fill(DS, "BIO");

                if (DS == null) throw (new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR CERTIFICADO EXISTENTE."));
                if (!DS.Tables.Contains("BIO")) throw (new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR CERTIFICADO EXISTENTE."));

                // COUNT always yields exactly one row, so Rows[0] exists whenever the fill
                // succeeds.
                _return = Convert.ToInt32(DS.Tables["BIO"].Rows[0]["TOTAL"]);

            }
            catch (Exception Ex)
            {
                _return = 0;
                Err.LogError(Ex, MethodBase.GetCurrentMethod().Name, typeof(Certificado).Namespace);
            }
            finally { closeConnection(); }
            return _return;
        }

        /// <summary>
        /// Despite the plural name, returns a single object built from the first active row. It
        /// returns null when there is no active certificate or the query fails.
        /// </summary>
        public LANREDOR.Certificado GetAllCertificadoByIdUsuario(long usuario_id)
        {
            LANREDOR.Certificado _return = null;
            string CMD = "";
            DataSet DS = new DataSet();

            try
            {
                CMD = "SELECT certificado_id";
                CMD += ", usuario_id";
                CMD += ", certificado_nome";
                CMD += ", certificado_validade";
                CMD += ", certificado_documento";
                CMD += ", ceritifcado_status";
                CMD += ", certificado_dataCadastro";
                CMD += " FROM tblECVMAX_Certificado";
                CMD += " WHERE usuario_id = " + usuario_id.ToString();
                CMD += " AND ceritifcado_status = 1";

                openConnection();

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                DA = new System.Data.OleDb.OleDbDataAdapter(CM);
                DA.Fill(DS, "CNF");

                if (DS == null) throw (new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR CERTIFICADO DIGITAL NO DATA CENTER"));
                if (!DS.Tables.Contains("CNF")) throw (new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR CERTIFICADO DIGITAL NO DATA CENTER"));
                // When the user has no active certificate, this throws. The exception is then
                // logged as an error and the method returns null.
                if (DS.Tables["CNF"].Rows.Count == 0) throw (new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR CERTIFICADO DIGITAL NO DATA CENTER"));

                _return = new LANREDOR.Certificado();

                _return = ClsUtil.ToObject<LANREDOR.Certificado>(DS.Tables["CNF"].Rows[0]);
            }
            catch (Exception Ex)
            {
                _return = null;
                Err.LogError(Ex, MethodBase.GetCurrentMethod().Name, typeof(Certificado).Namespace);
            }
            finally { closeConnection(); }
            return _return;
        }

        /// <summary>
        /// Sets status 0 on every certificate of the user, not just one. A user with no rows yet
        /// gets 0 affected rows, which is logged as an error and returns false.
        /// </summary>
        private bool SetCertificadoInvalido(LANREDOR.Certificado certificado)
        {
            bool _return = true;
            string CMD = "";
            int resultado = 0;

            try
            {
                CMD = "UPDATE tblECVMAX_Certificado SET ceritifcado_status = 0 WHERE usuario_id = " + certificado.usuario_id.ToString();

                openConnection();

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                resultado = CM.ExecuteNonQuery();

                if (resultado == 0) throw (new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR CERTIFICADO NO DATA CENTER"));
            }
            catch (Exception Ex)
            {
                _return = false;
                Err.LogError(Ex, MethodBase.GetCurrentMethod().Name, typeof(Certificado).Namespace);
            }
            finally { closeConnection(); }
            return _return;
        }

        public bool CadastrarCertificadoUsuario(LANREDOR.Certificado certificado)
        {
            bool _return = true;
            string CMD = "";
            int resultado = 0;

            try
            {
                // The return value is ignored, so a first-time registration, where nothing exists
                // to deactivate, still goes on to insert. Because deactivation runs first and
                // commits on its own, a failure in any later step leaves the user's earlier
                // certificates inactive.
                SetCertificadoInvalido(certificado);

                CMD = "insert into tblECVMAX_Certificado(certificado_documento";
                CMD += ", certificado_nome";
                CMD += ", certificado_validade";
                CMD += ", ceritifcado_status";
                CMD += ", usuario_id";
                CMD += ", certificado_dataCadastro)";
                CMD += " values(?,?,?,?,?,?)";

                // SetCertificadoInvalido closed the connection in its finally block, so it must be
                // reopened here before the insert.
                openConnection();

                // The raw certificate bytes are stored as Base64 text, and the parameter size is
                // set to the encoded length. A null document makes this call throw, and the method
                // then returns false.
                string DocCP = Convert.ToBase64String(certificado.certificado_documento);

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                CM.Parameters.Add("certificado_documento", System.Data.OleDb.OleDbType.VarChar, DocCP.Length).Value = DocCP;
                CM.Parameters.Add("certificado_nome", System.Data.OleDb.OleDbType.VarChar).Value = certificado.certificado_nome;
                CM.Parameters.Add("certificado_validade", System.Data.OleDb.OleDbType.Date).Value = certificado.certificado_validade;
                CM.Parameters.Add("ceritifcado_status", System.Data.OleDb.OleDbType.Boolean).Value = true;
                CM.Parameters.Add("usuario_id", System.Data.OleDb.OleDbType.Numeric, 18).Value = certificado.usuario_id;
                CM.Parameters.Add("certificado_dataCadastro", System.Data.OleDb.OleDbType.Date).Value = DateTime.Now;

                resultado = CM.ExecuteNonQuery();

                if (resultado == 0) throw (new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR CERTIFICADO NO DATA CENTER"));

                // Runs only after the insert affected a row. Any failure inside logging is caught
                // within SalvarLogTransacao, so it cannot turn a successful registration into
                // false.
                SalvarLogTransacao(7, certificado.usuario_id, "USUÁRIO REALIZOU CADASTRO DE CERTIFICADO DIGITAL NA SOLUÇÃO SISECV.");
            }
            catch (Exception Ex)
            {
                _return = false;
                Err.LogError(Ex, MethodBase.GetCurrentMethod().Name, typeof(Certificado).Namespace);
            }
            finally { closeConnection(); }
            return _return;
        }

        /// <summary>
        /// Wraps LOGS.Logs.SalvarLogTransacao so that a logging failure is only recorded through
        /// Err.LogError and is never thrown to the caller.
        /// </summary>
        private void SalvarLogTransacao(long tipolog_id, long usuario_id, string descricao)
        {
            try
            {
                TELRERA.LOGS.Logs db = new LOGS.Logs();
                db.SalvarLogTransacao(tipolog_id, usuario_id, descricao, 0, 0);
            }
            catch (Exception Ex)
            {
                Err.LogError(Ex, MethodBase.GetCurrentMethod().Name, typeof(Certificado).Namespace);
            }
        }
    }
}
