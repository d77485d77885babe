/*
 * Stores and reads owner records in tblECVMAX_Proprietario through the OleDb connection and
 * command (CN, CM) inherited from DataBase. salvarDadosProprietario updates when the object
 * already carries an id and inserts otherwise, writing the new identity back into the same object.
 * atualizarDadosProprietario performs the update and reports the outcome as a bool. The two
 * getters build a Proprietario field by field from the first row of table TBL, one keyed on the
 * document number and the other on the id. Failures are logged through Err.LogError and returned
 * either as a Proprietario with codigoResultado -5000 and the exception message, or as false for
 * the update.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data;
using System.Data.OleDb;

namespace TELRERA.PROPRIETARIO
{
    public class Proprietario: DataBase
    {
        /// <summary>
        /// The result is never null: it is either the caller's object or, after any exception, a
        /// fresh Proprietario carrying codigoResultado -5000 and the message in descricaoResultado.
        /// Callers therefore have to check codigoResultado rather than test for null.
        /// </summary>
        public LANREDOR.Proprietario salvarDadosProprietario(LANREDOR.Proprietario proprietario)
        {
            LANREDOR.Proprietario retorno = null;
            string SQL = "";
            long idProprietario = 0;
            try
            {
                // A non-zero id takes the update path. A successful update returns the caller's
                // object unchanged. A false result falls through to the INSERT below, which
                // creates a new row under a new id.
                if (proprietario.proprietario_id != 0)
                {
                    if (atualizarDadosProprietario(proprietario)) return proprietario;
                }

                SQL = "INSERT INTO tblECVMAX_Proprietario";
                SQL += " (proprietario_doc";
                SQL += " , proprietario_nomeRazao";
                SQL += " , proprietario_cep";
                SQL += " , proprietario_logradouro";
                SQL += " , proprietario_logradouroNumero";
                SQL += " , proprietario_complemento";
                SQL += " , proprietario_bairro";
                SQL += " , municipio_codigo";
                SQL += " , proprietario_telefone1";
                SQL += " , proprietario_telefone2";
                SQL += " , proprietario_email)";
                // The trailing SELECT SCOPE_IDENTITY() returns the identity generated by this
                // INSERT, and ExecuteScalar reads that value as the new proprietario_id.
                SQL += " VALUES(?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(SQL, CN);
                // OleDb binds the ? placeholders by position, not by the names passed to
                // Parameters.Add. The order of these eleven calls must therefore match the column
                // list above exactly, and reordering either one silently swaps values between
                // columns.
                CM.Parameters.Add("proprietario_doc", OleDbType.Numeric , 18).Value = proprietario.proprietario_doc;
                CM.Parameters.Add("proprietario_nomeRazao", OleDbType.VarChar  , 150).Value = proprietario.proprietario_nomeRazao;
                CM.Parameters.Add("proprietario_cep", OleDbType.VarChar  , 10).Value = proprietario.proprietario_cep;
                CM.Parameters.Add("proprietario_logradouro", OleDbType.VarChar  , 150).Value = proprietario.proprietario_logradouro;
                CM.Parameters.Add("proprietario_logradouroNumero", OleDbType.VarChar  , 20).Value = proprietario.proprietario_logradouroNumero;
                CM.Parameters.Add("proprietario_complemento", OleDbType.VarChar  , 100).Value = proprietario.proprietario_complemento;
                CM.Parameters.Add("proprietario_bairro", OleDbType.VarChar  , 150).Value = proprietario.proprietario_bairro;
                CM.Parameters.Add("municipio_codigo", OleDbType.Numeric , 18).Value = proprietario.municipio_codigo;
                CM.Parameters.Add("proprietario_telefone1", OleDbType.Numeric , 18).Value = proprietario.proprietario_telefone1;
                CM.Parameters.Add("proprietario_telefone2", OleDbType.Numeric , 18).Value = proprietario.proprietario_telefone2;
                CM.Parameters.Add("proprietario_email", OleDbType.VarChar  , 150).Value = proprietario.proprietario_email;

                // A zero identity is treated as a failed insert and sent to the catch, which
                // replaces the result with the error object.
                idProprietario = Convert.ToInt64(CM.ExecuteScalar());
                if (idProprietario == 0) throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO PROPRIETÁRIO.");

                // The caller's own instance is returned with its id filled in, so any other
                // reference the caller holds to it also sees the new id.
                retorno = proprietario;
                retorno.proprietario_id = idProprietario;
            }
            catch (Exception ex)
            {
                // The error result is a new object rather than the caller's, so its fields other
                // than the result code and message are left at their defaults.
                retorno = new LANREDOR.Proprietario();
                retorno.codigoResultado = -5000;
                retorno.descricaoResultado = ex.Message;
                Err.LogError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
            }
            finally
            {
                // Runs on every path, including the early return after a successful update, even
                // though atualizarDadosProprietario has already closed the connection in its own
                // finally.
                closeConnection();
            }
            return retorno;
        }
        /// <summary>
        /// Overwrites the same eleven columns the INSERT writes, on the row whose proprietario_id
        /// matches. It returns false when no row matched or on any exception, and true otherwise.
        /// </summary>
        public bool atualizarDadosProprietario(LANREDOR.Proprietario proprietario)
        {
            // Starts true and is cleared only in the catch, so every thrown case, including zero
            // affected rows, ends as false.
            bool retorno = true;
            string SQL = "";
            int qtdLinha = 0;
            try
            {
                SQL = "UPDATE tblECVMAX_Proprietario SET";
                SQL += " proprietario_doc = ?";
                SQL += " , proprietario_nomeRazao = ?";
                SQL += " , proprietario_cep = ?";
                SQL += " , proprietario_logradouro = ?";
                SQL += " , proprietario_logradouroNumero = ?";
                SQL += " , proprietario_complemento = ?";
                SQL += " , proprietario_bairro = ?";
                SQL += " , municipio_codigo = ?";
                SQL += " , proprietario_telefone1 = ?";
                SQL += " , proprietario_telefone2 = ?";
                SQL += " , proprietario_email = ?";
                // The id is placed directly in the text rather than bound as a parameter. As a
                // result, the eleven ? placeholders map one to one, in order, onto the
                // Parameters.Add calls below.
                SQL += " WHERE proprietario_id = " + proprietario.proprietario_id;

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(SQL, CN);
                CM.Parameters.Add("proprietario_doc", OleDbType.Numeric, 18).Value = proprietario.proprietario_doc;
                CM.Parameters.Add("proprietario_nomeRazao", OleDbType.VarChar, 150).Value = proprietario.proprietario_nomeRazao;
                CM.Parameters.Add("proprietario_cep", OleDbType.VarChar, 10).Value = proprietario.proprietario_cep;
                CM.Parameters.Add("proprietario_logradouro", OleDbType.VarChar, 150).Value = proprietario.proprietario_logradouro;
                CM.Parameters.Add("proprietario_logradouroNumero", OleDbType.VarChar, 20).Value = proprietario.proprietario_logradouroNumero;
                CM.Parameters.Add("proprietario_complemento", OleDbType.VarChar, 100).Value = proprietario.proprietario_complemento;
                CM.Parameters.Add("proprietario_bairro", OleDbType.VarChar, 150).Value = proprietario.proprietario_bairro;
                CM.Parameters.Add("municipio_codigo", OleDbType.Numeric, 18).Value = proprietario.municipio_codigo;
                CM.Parameters.Add("proprietario_telefone1", OleDbType.Numeric, 18).Value = proprietario.proprietario_telefone1;
                CM.Parameters.Add("proprietario_telefone2", OleDbType.Numeric, 18).Value = proprietario.proprietario_telefone2;
                CM.Parameters.Add("proprietario_email", OleDbType.VarChar, 150).Value = proprietario.proprietario_email;

                qtdLinha = CM.ExecuteNonQuery();
                // Zero affected rows, for example an id with no matching row, is turned into an
                // exception. The method then returns false, and salvarDadosProprietario goes on to
                // insert a new row.
                if (qtdLinha == 0) throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO PROPRIETÁRIO.");

            }
            catch (Exception ex)
            {
                retorno = false;
                Err.LogError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Looks up an owner by document number. TOP 1 with ORDER BY proprietario_id DESC picks the
        /// row with the highest id when a document appears more than once; for example, rows with
        /// ids 3 and 7 for the same doc return 7.
        /// </summary>
        public LANREDOR.Proprietario getProprietarioByDoc(long doc)
        {
            LANREDOR.Proprietario retorno = null;
            string SQL = "";
            try
            {
                SQL = "SELECT TOP 1 proprietario_id";
                SQL += " ,proprietario_doc";
                SQL += " ,proprietario_nomeRazao";
                SQL += " ,proprietario_cep";
                SQL += " ,proprietario_logradouro";
                SQL += " ,proprietario_logradouroNumero";
                SQL += " ,proprietario_complemento";
                SQL += " ,proprietario_bairro";
                SQL += " ,municipio_codigo";
                SQL += " ,proprietario_telefone1";
                SQL += " ,proprietario_telefone2";
                SQL += " ,proprietario_email";
                SQL += " ,proprietario_ativa";
                SQL += " ,proprietario_dataCadastro";
                SQL += " FROM tblECVMAX_Proprietario";
                SQL += " WHERE proprietario_doc = " + doc;
                SQL += " ORDER BY proprietario_id DESC";

                DataSet ds = select(SQL);
                if (ds == null) throw new Exception("OPS! NENHUM PROPRIETÁRIO ENCOTRADO PARA O DOCUMENTO INFORMADO.");

                // Rows[0] is read without checking the row count. A TBL table with no rows
                // therefore throws IndexOutOfRangeException, and the method returns the -5000
                // error object carrying that message.
                retorno = new LANREDOR.Proprietario();
                retorno.municipio_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["municipio_codigo"]);
                // Convert.ToBoolean and Convert.ToDateTime throw on DBNull, so a null
                // proprietario_ativa or proprietario_dataCadastro also ends in the error object.
                retorno.proprietario_ativa = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["proprietario_ativa"]);
                retorno.proprietario_bairro = ds.Tables["TBL"].Rows[0]["proprietario_bairro"].ToString();
                retorno.proprietario_cep = ds.Tables["TBL"].Rows[0]["proprietario_cep"].ToString();
                retorno.proprietario_complemento = ds.Tables["TBL"].Rows[0]["proprietario_complemento"].ToString();
                retorno.proprietario_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["proprietario_dataCadastro"]);
                retorno.proprietario_doc = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_doc"]);
                retorno.proprietario_email = ds.Tables["TBL"].Rows[0]["proprietario_email"].ToString();
                retorno.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_id"]);
                retorno.proprietario_logradouro = ds.Tables["TBL"].Rows[0]["proprietario_logradouro"].ToString();
                retorno.proprietario_logradouroNumero = ds.Tables["TBL"].Rows[0]["proprietario_logradouroNumero"].ToString();
                retorno.proprietario_nomeRazao = ds.Tables["TBL"].Rows[0]["proprietario_nomeRazao"].ToString();
                retorno.proprietario_telefone1 = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_telefone1"]);
                // DBNull.ToString() is an empty string. A null proprietario_telefone2 therefore
                // leaves the field unassigned instead of reaching Convert.ToInt64, which throws
                // InvalidCastException on DBNull.
                if (ds.Tables["TBL"].Rows[0]["proprietario_telefone2"].ToString() != "") retorno.proprietario_telefone2 = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_telefone2"]);
            }
            catch (Exception ex)
            {
                // Follows the same error convention as salvarDadosProprietario: the caller always
                // gets an object, and codigoResultado -5000 marks failure.
                retorno = new LANREDOR.Proprietario();
                retorno.codigoResultado = -5000;
                retorno.descricaoResultado = ex.Message;
                Err.LogError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
            }
            return retorno;
        }
        /// <summary>
        /// Maps the columns like getProprietarioByDoc but filters on proprietario_id. Unlike that
        /// method, it treats both phone columns as optional.
        /// </summary>
        public LANREDOR.Proprietario getProprietarioById(long idProprietario)
        {
            LANREDOR.Proprietario retorno = null;
            string SQL = "";
            try
            {
                SQL = "SELECT proprietario_id";
                SQL += " ,proprietario_doc";
                SQL += " ,proprietario_nomeRazao";
                SQL += " ,proprietario_cep";
                SQL += " ,proprietario_logradouro";
                SQL += " ,proprietario_logradouroNumero";
                SQL += " ,proprietario_complemento";
                SQL += " ,proprietario_bairro";
                SQL += " ,municipio_codigo";
                SQL += " ,proprietario_telefone1";
                SQL += " ,proprietario_telefone2";
                SQL += " ,proprietario_email";
                SQL += " ,proprietario_ativa";
                SQL += " ,proprietario_dataCadastro";
                SQL += " FROM tblECVMAX_Proprietario";
                SQL += " WHERE proprietario_id = " + idProprietario;
                SQL += " ORDER BY proprietario_id DESC";

                DataSet ds = select(SQL);
                if (ds == null) throw new Exception("OPS! NENHUM PROPRIETÁRIO ENCOTRADO PARA O DOCUMENTO INFORMADO.");

                retorno = new LANREDOR.Proprietario();
                retorno.municipio_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["municipio_codigo"]);
                retorno.proprietario_ativa = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["proprietario_ativa"]);
                retorno.proprietario_bairro = ds.Tables["TBL"].Rows[0]["proprietario_bairro"].ToString();
                retorno.proprietario_cep = ds.Tables["TBL"].Rows[0]["proprietario_cep"].ToString();
                retorno.proprietario_complemento = ds.Tables["TBL"].Rows[0]["proprietario_complemento"].ToString();
                retorno.proprietario_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["proprietario_dataCadastro"]);
                retorno.proprietario_doc = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_doc"]);
                retorno.proprietario_email = ds.Tables["TBL"].Rows[0]["proprietario_email"].ToString();
                retorno.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_id"]);
                retorno.proprietario_logradouro = ds.Tables["TBL"].Rows[0]["proprietario_logradouro"].ToString();
                retorno.proprietario_logradouroNumero = ds.Tables["TBL"].Rows[0]["proprietario_logradouroNumero"].ToString();
                retorno.proprietario_nomeRazao = ds.Tables["TBL"].Rows[0]["proprietario_nomeRazao"].ToString();
                // Trim() makes whitespace-only values count as missing, and a blank phone is set
                // to 0 explicitly. For example, a null proprietario_telefone1 gives 0 here instead
                // of an InvalidCastException from Convert.ToInt64(DBNull.Value).
                if (ds.Tables["TBL"].Rows[0]["proprietario_telefone1"].ToString().Trim() == "") retorno.proprietario_telefone1 = 0; else retorno.proprietario_telefone1 = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_telefone1"]);
                if (ds.Tables["TBL"].Rows[0]["proprietario_telefone2"].ToString().Trim() == "") retorno.proprietario_telefone2 = 0; else retorno.proprietario_telefone2 = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_telefone2"]);
            }
            catch (Exception ex)
            {
                // Any conversion error on the other columns, such as a null municipio_codigo or
                // proprietario_dataCadastro, lands here and yields the -5000 error object.
                retorno = new LANREDOR.Proprietario();
                retorno.codigoResultado = -5000;
                retorno.descricaoResultado = ex.Message;
                Err.LogError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name, typeof(Proprietario).Namespace);
            }
            return retorno;
        }
    }
}
