/*
 * Stores and reads registration records for the captador entity in tblECVMAX_Captador, using the
 * connection, command and select helpers inherited from DataBase. Inserts and updates send their
 * values as OleDb positional parameters, while the WHERE clauses append numeric ids to the SQL
 * text. Single-record methods never let an exception escape: they return the captador object with
 * codigoResultado set to -1 and the exception message in descricaoResultado. The list query
 * instead returns null on any failure. The birth date is kept as a string on the object: reads
 * return it as dd/mm/yyyy text, and writes parse it back into a date.
 */
using LANREDOR;
using System;
using System.Collections.Generic;
using System.Data;

namespace TELRERA.CAPTADOR
{
    public class Captador : DataBase
    {
        /// <summary>
        /// Returns the same object it was given, with captador_id set to the new identity on
        /// success. If captador is null, the first property read throws, and the catch block then
        /// builds a fresh object to carry the error.
        /// </summary>
        public LANREDOR.Captador InsertCaptador(LANREDOR.Captador captador)
        {
            string CMD = "";
            long resultado = 0;

            try
            {
                CMD = "INSERT INTO tblECVMAX_Captador";
                CMD += " (empresa_id";
                CMD += " ,usuario_id";
                CMD += " ,captador_cpf";
                CMD += " ,captador_nome";
                CMD += " ,captador_dataNascimento";
                CMD += " ,captador_telefone";
                CMD += " ,captador_ativo";
                CMD += " ,captador_dataCadastro)";
                // OleDb binds "?" placeholders by position, not by name, so the Parameters.Add
                // calls below must stay in the same order as this column list.
                CMD += " VALUES(?,?,?,?,?,?,?,?);";
                // The trailing SELECT in the same batch returns the identity generated by the
                // INSERT, so one round trip both saves the row and yields its id.
                CMD += " SELECT @@IDENTITY AS 'IDENTITY';";

                openConnection();

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                CM.Parameters.Add("empresa_id", System.Data.OleDb.OleDbType.Numeric).Value = captador.empresa_id;
                CM.Parameters.Add("usuario_id", System.Data.OleDb.OleDbType.Numeric).Value = captador.usuario_id;
                CM.Parameters.Add("captador_cpf", System.Data.OleDb.OleDbType.Numeric).Value = captador.captador_cpf;
                CM.Parameters.Add("captador_nome", System.Data.OleDb.OleDbType.VarChar).Value = captador.captador_nome;
                // An empty string stores NULL. Any other value is parsed with the current culture
                // and sent as yyyy-MM-dd text. For example, "15/03/1990" under a day-first culture
                // is sent as "1990-03-15". Text that cannot be parsed throws here, and the catch
                // block reports it as an error.
                CM.Parameters.Add("captador_dataNascimento", System.Data.OleDb.OleDbType.Date).Value = (captador.captador_dataNascimento == "" ? (object)DBNull.Value : Convert.ToDateTime(captador.captador_dataNascimento).ToString("yyyy-MM-dd"));
                CM.Parameters.Add("captador_telefone", System.Data.OleDb.OleDbType.VarChar).Value = captador.captador_telefone;
                CM.Parameters.Add("captador_ativo", System.Data.OleDb.OleDbType.Boolean).Value = captador.captador_ativo;
                // The registration timestamp always comes from the server clock at insert time,
                // never from the caller's object.
                CM.Parameters.Add("captador_dataCadastro", System.Data.OleDb.OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                resultado = Convert.ToInt64(CM.ExecuteScalar());

                // An identity of 0 is treated as a failed insert. It is turned into an exception
                // so that it takes the same error path as a database fault.
                if (resultado == 0) throw (new Exception("Ocorreu um problema ao salvar dados do captador no servidor."));

                captador.captador_id = resultado;
            }
            catch (Exception Ex)
            {
                // If captador was null to begin with, a new object is created so the caller always
                // gets a non-null result that carries the error code and message.
                if (captador == null) captador = new LANREDOR.Captador();
                captador.codigoResultado = -1;
                captador.descricaoResultado = Ex.Message;
            }
            return captador;
        }

        public LANREDOR.Captador UpdateCaptador(LANREDOR.Captador captador)
        {
            string CMD = "";
            int resultado = 0;

            try
            {
                CMD = "UPDATE tblECVMAX_Captador SET";
                CMD += " empresa_id = ?";
                CMD += " ,usuario_id = ?";
                CMD += " ,captador_cpf = ?";
                CMD += " ,captador_nome = ?";
                CMD += " ,captador_dataNascimento = ?";
                CMD += " ,captador_telefone = ?";
                CMD += " ,captador_ativo = ?";
                // The matching parameter is always DBNull, so COALESCE falls back to the stored
                // value and an update never changes the original registration date.
                CMD += " ,captador_dataCadastro = COALESCE(?, captador_dataCadastro)";
                CMD += " WHERE captador_id = " + captador.captador_id.ToString();

                openConnection();

                CM = new System.Data.OleDb.OleDbCommand(CMD, CN);
                CM.Parameters.Add("empresa_id", System.Data.OleDb.OleDbType.Numeric).Value = captador.empresa_id;
                CM.Parameters.Add("usuario_id", System.Data.OleDb.OleDbType.Numeric).Value = captador.usuario_id;
                CM.Parameters.Add("captador_cpf", System.Data.OleDb.OleDbType.Numeric).Value = captador.captador_cpf;
                CM.Parameters.Add("captador_nome", System.Data.OleDb.OleDbType.VarChar).Value = captador.captador_nome;
                CM.Parameters.Add("captador_dataNascimento", System.Data.OleDb.OleDbType.Date).Value = (captador.captador_dataNascimento == "" ? (object)DBNull.Value : Convert.ToDateTime(captador.captador_dataNascimento).ToString("yyyy-MM-dd"));
                CM.Parameters.Add("captador_telefone", System.Data.OleDb.OleDbType.VarChar).Value = captador.captador_telefone;
                CM.Parameters.Add("captador_ativo", System.Data.OleDb.OleDbType.Boolean).Value = captador.captador_ativo;
                CM.Parameters.Add("captador_dataCadastro", System.Data.OleDb.OleDbType.Date).Value = DBNull.Value;

                resultado = Convert.ToInt32(CM.ExecuteNonQuery());

                // ExecuteNonQuery returns the number of affected rows. A count of 0 means no row
                // has this captador_id, and that case is reported as an error.
                if (resultado == 0) throw (new Exception("Ocorreu um problema ao atualizar dados do captador no servidor."));
            }
            catch (Exception Ex)
            {
                if (captador == null) captador = new LANREDOR.Captador();
                captador.codigoResultado = -1;
                captador.descricaoResultado = Ex.Message;
            }
            return captador;
        }

        public LANREDOR.Captador GetCaptadorByID(long captador_id)
        {
            string CMD = "";
            DataSet DS = null;
            LANREDOR.Captador captador = null;

            try
            {
                CMD = "SELECT captador_id";
                CMD += " ,empresa_id";
                CMD += " ,usuario_id";
                CMD += " ,captador_cpf";
                CMD += " ,captador_nome";
                // SQL Server style 103 formats the date as dd/mm/yyyy, so a stored 1990-03-15
                // comes back as "15/03/1990". This is the string form that the insert and update
                // methods parse.
                CMD += " ,CONVERT(CHAR(10), captador_dataNascimento, 103) AS captador_dataNascimento";
                CMD += " ,captador_telefone";
                CMD += " ,captador_ativo";
                CMD += " ,captador_dataCadastro";
                CMD += " FROM tblECVMAX_Captador";
                CMD += " WHERE captador_id = " + captador_id.ToString();

                DS = select(CMD);

                if (DS == null) throw (new Exception("Nenhum registro encontrado para o parâmetro informado."));

                // select is expected to fill a table named "TBL". When the id matches no row,
                // Rows[0] throws, and the caller receives an empty object with codigoResultado -1.
                captador = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Captador>(DS.Tables["TBL"].Rows[0]);
            }
            catch (Exception Ex)
            {
                if (captador == null) captador = new LANREDOR.Captador();
                captador.codigoResultado = -1;
                captador.descricaoResultado = Ex.Message;
            }
            return captador;
        }

        /// <summary>
        /// Returns an empty list when the company has no captadores. It returns null, with no error
        /// message, when the query or the row conversion fails.
        /// </summary>
        public List<LANREDOR.Captador> GetAllCaptadorByEmpresaID(long empresa_id)
        {
            string CMD = "";
            DataSet DS = null;
            List<LANREDOR.Captador> captador = null;

            try
            {
                CMD = "SELECT captador_id";
                CMD += " ,empresa_id";
                CMD += " ,usuario_id";
                CMD += " ,captador_cpf";
                CMD += " ,captador_nome";
                CMD += " ,CONVERT(CHAR(10), captador_dataNascimento, 103) AS captador_dataNascimento";
                CMD += " ,captador_telefone";
                CMD += " ,captador_ativo";
                CMD += " ,captador_dataCadastro";
                CMD += " FROM tblECVMAX_Captador";
                CMD += " WHERE empresa_id = " + empresa_id.ToString();

                DS = select(CMD);

                if (DS == null) throw (new Exception("Nenhum registro encontrado para o parâmetro informado."));

                captador = new List<LANREDOR.Captador>();
                for (int _i = 0; _i < DS.Tables["TBL"].Rows.Count; _i++)
                {
                    captador.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Captador>(DS.Tables["TBL"].Rows[_i]));
                }
            }
            catch (Exception)
            {
                captador = null;
            }
            return captador;
        }
    }
}
