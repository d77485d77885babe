/*
 * Stores, updates and reads company records in the tblECVMAX_UGC table through OleDb, mapping them
 * to and from LANREDOR.UGC objects. Each method builds its SQL, opens the connection, runs it
 * through the CM command (plus the DA adapter for reads), and closes the connection in a finally
 * block whether or not the call succeeded. Failures are logged through Err.LogError and do not
 * propagate. Single-record methods return a fresh UGC carrying a negative codigoResultado and the
 * upper-cased message; the list method returns null.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;

namespace TELRERA.UGC
{
    public class UGC : DataBase
    {
        /// <summary>
        /// Inserts a new record and returns the same object with ugc_id set to the generated key.
        /// On any failure it returns a new, empty UGC instead, so the caller's field values are not
        /// in the returned object.
        /// </summary>
        public LANREDOR.UGC SalvarDadosUGC(LANREDOR.UGC emp)
        {
            string query = "";
            long rowsAffect = 0;

            try
            {
                query = "INSERT INTO tblECVMAX_UGC";
                query += " (ugc_cnpj";
                query += " , ugc_razao";
                query += " , ugc_nomeFantasia";
                query += " , ugc_codigoDenatran";
                query += " , ugc_cep";
                query += " , ugc_logradouro";
                query += " , ugc_logradouroNumero";
                query += " , ugc_complemento";
                query += " , ugc_bairro";
                query += " , municipio_codigo";
                query += " , ugc_telefone1";
                query += " , ugc_telefone2";
                query += " , ugc_email";
                query += " , ugc_inscMunicipal";
                query += " , ugc_inscEstadual";
                query += " , ugc_ativa";
                query += " , ugc_projeto";
                query += " , ugc_logoMarca";
                query += " , ugc_dataCadastro)";

                // There are nineteen placeholders, one for each column listed above. OleDb binds
                // "?" by position, not by name, so the Parameters.Add calls below must keep
                // exactly this column order.
                query += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";

                // The second statement in the same batch returns the identity value created by the
                // INSERT. ExecuteScalar then reads that value as the first column of the first row
                // returned.
                query += " SELECT SCOPE_IDENTITY()";


                openConnection();

                // CM, CN and DA are not declared in this class. Each call replaces CM with a new
                // command on the connection opened just before.
                CM = new OleDbCommand(query, CN);

                CM.Parameters.Add("ugc_cnpj", OleDbType.Numeric, 18).Value = emp.ugc_cnpj;
                CM.Parameters.Add("ugc_razao", OleDbType.VarChar, 150).Value = emp.ugc_razao;
                CM.Parameters.Add("ugc_nomeFantasia", OleDbType.VarChar, 150).Value = emp.ugc_nomeFantasia;
                CM.Parameters.Add("ugc_codigoDenatran", OleDbType.Numeric, 18).Value = emp.ugc_codigoDenatran;
                CM.Parameters.Add("ugc_cep", OleDbType.VarChar, 10).Value = emp.ugc_cep;
                CM.Parameters.Add("ugc_logradouro", OleDbType.VarChar, 150).Value = emp.ugc_logradouro;
                CM.Parameters.Add("ugc_logradouroNumero", OleDbType.VarChar, 20).Value = emp.ugc_logradouroNumero;
                CM.Parameters.Add("ugc_complemento", OleDbType.VarChar, 100).Value = emp.ugc_complemento;
                CM.Parameters.Add("ugc_bairro", OleDbType.VarChar, 150).Value = emp.ugc_bairro;
                CM.Parameters.Add("municipio_codigo", OleDbType.Numeric, 18).Value = emp.municipio_codigo;
                CM.Parameters.Add("ugc_telefone1", OleDbType.VarChar, 15).Value = emp.ugc_telefone1;
                CM.Parameters.Add("ugc_telefone2", OleDbType.VarChar, 15).Value = emp.ugc_telefone2;
                CM.Parameters.Add("ugc_email", OleDbType.VarChar, 150).Value = emp.ugc_email;
                CM.Parameters.Add("ugc_inscMunicipal", OleDbType.VarChar, 50).Value = emp.ugc_inscMunicipal;
                CM.Parameters.Add("ugc_inscEstadual", OleDbType.VarChar, 50).Value = emp.ugc_inscEstadual;
                CM.Parameters.Add("ugc_ativa", OleDbType.Boolean).Value = emp.ugc_ativa;
                CM.Parameters.Add("ugc_projeto", OleDbType.VarChar, 2).Value = emp.ugc_projeto;
                CM.Parameters.Add("ugc_logoMarca", OleDbType.LongVarChar).Value = emp.ugc_logoMarca;
                // The registration timestamp is taken from the server clock and passed as text in
                // the form yyyy-MM-dd HH:mm:ss, not as a DateTime.
                CM.Parameters.Add("ugc_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // A null identity makes Convert.ToInt64 throw. That exception lands in the catch
                // block like any other failure.
                rowsAffect = Convert.ToInt64(CM.ExecuteScalar());

                // A returned key of 0 is treated as a failed insert. Despite its name, rowsAffect
                // holds the new id here, not a row count.
                if (rowsAffect == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DA EMPRESA NO DATA CENTER.");

                emp.ugc_id = rowsAffect;
            }
            catch (Exception ex)
            {
                // The input object is discarded. Callers should test codigoResultado (-2000 for
                // both insert and update failures) rather than ugc_id.
                emp = new LANREDOR.UGC();
                emp.codigoResultado = -2000;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        /// <summary>
        /// Overwrites every column of the row whose ugc_id matches emp.ugc_id and returns emp
        /// unchanged on success. The id itself is never changed by this statement.
        /// </summary>
        public LANREDOR.UGC AtualizarDadosUGC(LANREDOR.UGC emp)
        {
            string query = "";
            long rowsAffect = 0;

            try
            {
                query = "UPDATE tblECVMAX_UGC SET";
                query += " ugc_cnpj = ?";
                query += " , ugc_razao = ?";
                query += " , ugc_nomeFantasia = ?";
                query += " , ugc_codigoDenatran = ?";
                query += " , ugc_cep = ?";
                query += " , ugc_logradouro = ?";
                query += " , ugc_logradouroNumero = ?";
                query += " , ugc_complemento = ?";
                query += " , ugc_bairro = ?";
                query += " , municipio_codigo = ?";
                query += " , ugc_telefone1 = ?";
                query += " , ugc_telefone2 = ?";
                query += " , ugc_email = ?";
                query += " , ugc_inscMunicipal = ?";
                query += " , ugc_inscEstadual = ?";
                query += " , ugc_ativa = ?";
                query += " , ugc_projeto = ?";
                query += " , ugc_logoMarca = ?";
                // COALESCE keeps an existing registration date. The current timestamp is written
                // only when the stored value is NULL, so an update never moves a date that is
                // already set.
                query += " , ugc_dataCadastro = COALESCE(ugc_dataCadastro, ?)";
                // The key is appended to the SQL text rather than bound as a parameter. That is
                // why there are nineteen placeholders here, and why the parameter list below
                // matches the one in SalvarDadosUGC.
                query += " WHERE ugc_id = " + emp.ugc_id.ToString();

                openConnection();

                CM = new OleDbCommand(query, CN);

                CM.Parameters.Add("ugc_cnpj", OleDbType.Numeric, 18).Value = emp.ugc_cnpj;
                CM.Parameters.Add("ugc_razao", OleDbType.VarChar, 150).Value = emp.ugc_razao;
                CM.Parameters.Add("ugc_nomeFantasia", OleDbType.VarChar, 150).Value = emp.ugc_nomeFantasia;
                CM.Parameters.Add("ugc_codigoDenatran", OleDbType.Numeric, 18).Value = emp.ugc_codigoDenatran;
                CM.Parameters.Add("ugc_cep", OleDbType.VarChar, 10).Value = emp.ugc_cep;
                CM.Parameters.Add("ugc_logradouro", OleDbType.VarChar, 150).Value = emp.ugc_logradouro;
                CM.Parameters.Add("ugc_logradouroNumero", OleDbType.VarChar, 20).Value = emp.ugc_logradouroNumero;
                CM.Parameters.Add("ugc_complemento", OleDbType.VarChar, 100).Value = emp.ugc_complemento;
                CM.Parameters.Add("ugc_bairro", OleDbType.VarChar, 150).Value = emp.ugc_bairro;
                CM.Parameters.Add("municipio_codigo", OleDbType.Numeric, 18).Value = emp.municipio_codigo;
                CM.Parameters.Add("ugc_telefone1", OleDbType.VarChar, 15).Value = emp.ugc_telefone1;
                CM.Parameters.Add("ugc_telefone2", OleDbType.VarChar, 15).Value = emp.ugc_telefone2;
                CM.Parameters.Add("ugc_email", OleDbType.VarChar, 150).Value = emp.ugc_email;
                CM.Parameters.Add("ugc_inscMunicipal", OleDbType.VarChar, 50).Value = emp.ugc_inscMunicipal;
                CM.Parameters.Add("ugc_inscEstadual", OleDbType.VarChar, 50).Value = emp.ugc_inscEstadual;
                CM.Parameters.Add("ugc_ativa", OleDbType.Boolean).Value = emp.ugc_ativa;
                CM.Parameters.Add("ugc_projeto", OleDbType.VarChar, 2).Value = emp.ugc_projeto;
                CM.Parameters.Add("ugc_logoMarca", OleDbType.LongVarChar).Value = emp.ugc_logoMarca;
                CM.Parameters.Add("ugc_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // ExecuteNonQuery returns the number of rows changed. If no row has the given
                // ugc_id, the count is 0 and the next line turns that into an error.
                rowsAffect = CM.ExecuteNonQuery();

                if (rowsAffect == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DA EMPRESA NO DATA CENTER.");

            }
            catch (Exception ex)
            {
                emp = new LANREDOR.UGC();
                emp.codigoResultado = -2000;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        /// <summary>
        /// Loads one record by key and fills in the municipality name and state from a separate
        /// lookup. Returns a new UGC with codigoResultado -2001 when the row is missing or any step
        /// throws.
        /// </summary>
        public LANREDOR.UGC GetDadosUGCById(long idEmpresa)
        {
            LANREDOR.UGC emp = null;
            string query = "";
            DataSet ds = new DataSet();

            try
            {
                query = "SELECT ugc_id";
                query += " ,ugc_cnpj";
                query += " ,ugc_razao";
                query += " ,ugc_nomeFantasia";
                query += " ,ugc_codigoDenatran";
                query += " ,ugc_cep";
                query += " ,ugc_logradouro";
                query += " ,ugc_logradouroNumero";
                query += " ,ugc_complemento";
                query += " ,ugc_bairro";
                query += " ,municipio_codigo";
                query += " ,ugc_telefone1";
                query += " ,ugc_telefone2";
                query += " ,ugc_email";
                query += " ,ugc_inscMunicipal";
                query += " ,ugc_inscEstadual";
                query += " ,ugc_ativa";
                query += " ,ugc_projeto";
                query += " ,ugc_logoMarca";
                query += " ,ugc_dataCadastro";
                query += " FROM tblECVMAX_UGC";
                query += " WHERE ugc_id = " + idEmpresa.ToString();

                openConnection();

                CM = new OleDbCommand(query, CN);
                DA = new OleDbDataAdapter(CM);

                // Fill creates the table under the name "EMP" inside ds. The checks below look it
                // up by that name.
                DA.Fill(ds, "EMP");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                if (!ds.Tables.Contains("EMP")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                // An unknown id yields an empty table. It is reported as an error whose message
                // includes the id, for example "...ID: 42" when idEmpresa is 42.
                if (ds.Tables["EMP"].Rows.Count == 0) throw new Exception("OPS! NEHUMA EMPRESA ENCONTRADA PARA O ID INFORMADO.\nID: " + idEmpresa.ToString());

                // Only the first row is mapped. ClsUtil.ToObject copies the row's columns into a
                // new LANREDOR.UGC.
                emp = ClsUtil.ToObject<LANREDOR.UGC>(ds.Tables["EMP"].Rows[0]);

                TELRERA.MUNICIPIO.Municipio collMunicipio = new TELRERA.MUNICIPIO.Municipio();
                // The municipality is looked up through a separate Municipio object using the
                // municipio_codigo read from the row.
                LANREDOR.Municipio mun = collMunicipio.getMunicipioByCodigo(emp.municipio_codigo);

                // When the lookup returns null, the record is still returned, with Municipio_Nome
                // and Municipio_UF left as ToObject produced them.
                if (mun != null)
                {
                    emp.Municipio_Nome = mun.Municipio_Nome;
                    emp.Municipio_UF = mun.Municipio_UF;
                }

            }
            catch (Exception ex)
            {
                emp = new LANREDOR.UGC();
                emp.codigoResultado = -2001;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        /// <summary>
        /// Returns every record sorted by ugc_razao. The mapped objects do not get the municipality
        /// name and state that GetDadosUGCById adds.
        /// </summary>
        public List<LANREDOR.UGC> GetAllDadosUGC()
        {
            List<LANREDOR.UGC> emp = null;
            string query = "";
            DataSet ds = new DataSet();

            try
            {
                query = "SELECT ugc_id";
                query += " ,ugc_cnpj";
                query += " ,ugc_razao";
                query += " ,ugc_nomeFantasia";
                query += " ,ugc_codigoDenatran";
                query += " ,ugc_cep";
                query += " ,ugc_logradouro";
                query += " ,ugc_logradouroNumero";
                query += " ,ugc_complemento";
                query += " ,ugc_bairro";
                query += " ,municipio_codigo";
                query += " ,ugc_telefone1";
                query += " ,ugc_telefone2";
                query += " ,ugc_email";
                query += " ,ugc_inscMunicipal";
                query += " ,ugc_inscEstadual";
                query += " ,ugc_ativa";
                query += " ,ugc_projeto";
                query += " ,ugc_logoMarca";
                query += " ,ugc_dataCadastro";
                query += " FROM tblECVMAX_UGC";
                query += " ORDER BY ugc_razao";

                openConnection();

                CM = new OleDbCommand(query, CN);
                DA = new OleDbDataAdapter(CM);

                DA.Fill(ds, "EMP");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                if (!ds.Tables.Contains("EMP")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                // An empty table is thrown as an error on purpose. Through the catch block it
                // becomes a null return, so callers cannot tell "no records" apart from a failed
                // query; both give null.
                if (ds.Tables["EMP"].Rows.Count == 0) throw new Exception("OPS! NEHUMA EMPRESA CADASTRADA NO DATACENTER.");

                emp = new List<LANREDOR.UGC>();

                // Rows are added in the order the query returned them, which keeps the sort by
                // ugc_razao.
                for (int iEmp = 0; iEmp < ds.Tables["EMP"].Rows.Count; iEmp++)
                {
                    emp.Add(ClsUtil.ToObject<LANREDOR.UGC>(ds.Tables["EMP"].Rows[iEmp]));
                }
            }
            catch (Exception ex)
            {
                // Unlike the single-record methods, this path carries no result code or message
                // back to the caller. The only trace of the failure is the logged exception.
                emp = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(UGC).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }
    }
}
