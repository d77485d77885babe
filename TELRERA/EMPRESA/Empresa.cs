/*
 * Reads and writes company rows in tblECVMAX_Empresa through the inherited OleDb connection and
 * command. SelectEmpresa supplies the shared column list, and callers append WHERE or ORDER BY
 * clauses. GetListaEmpresa runs the query with positional parameters and maps the rows to
 * LANREDOR.Empresa. GetEmpresa keeps the first row and adds the city name and state. Insert and
 * update share AddParametrosEmpresa for the same seventeen columns in the same order. Public
 * methods catch and log exceptions and report failure as a new Empresa with a negative
 * codigoResultado, or as a null list.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.EMPRESA
{
    public class Empresa : DataBase
    {
        /// <summary>
        /// Each column is prefixed with the table name so the text stays unambiguous when a caller
        /// appends a JOIN, as GetAllDadosEmpresaByProjetoUsuario does.
        /// </summary>
        private string SelectEmpresa()
        {
            string query = "SELECT tblECVMAX_Empresa.empresa_id";
            query += " ,tblECVMAX_Empresa.empresa_cnpj";
            query += " ,tblECVMAX_Empresa.empresa_razao";
            query += " ,tblECVMAX_Empresa.empresa_nomeFantasia";
            query += " ,tblECVMAX_Empresa.empresa_codigoDenatran";
            query += " ,tblECVMAX_Empresa.empresa_cep";
            query += " ,tblECVMAX_Empresa.empresa_logradouro";
            query += " ,tblECVMAX_Empresa.empresa_logradouroNumero";
            query += " ,tblECVMAX_Empresa.empresa_complemento";
            query += " ,tblECVMAX_Empresa.empresa_bairro";
            query += " ,tblECVMAX_Empresa.municipio_codigo";
            query += " ,tblECVMAX_Empresa.empresa_telefone1";
            query += " ,tblECVMAX_Empresa.empresa_telefone2";
            query += " ,tblECVMAX_Empresa.empresa_email";
            query += " ,tblECVMAX_Empresa.empresa_ativa";
            query += " ,tblECVMAX_Empresa.empresa_projeto";
            query += " ,tblECVMAX_Empresa.empresa_latitude";
            query += " ,tblECVMAX_Empresa.empresa_longitude";
            query += " ,tblECVMAX_Empresa.empresa_dataCadastro";
            query += " FROM tblECVMAX_Empresa";
            return query;
        }

        /// <summary>
        /// Adds the 17 parameters in the exact order of the ? markers in both the INSERT and the
        /// UPDATE. OleDb binds them by position, so reordering here or in either statement shifts
        /// values into the wrong columns. Null strings become empty strings, while numeric and
        /// boolean fields pass through as they are. CM must already hold the new command.
        /// </summary>
        private void AddParametrosEmpresa(LANREDOR.Empresa emp)
        {
            CM.Parameters.Add("empresa_cnpj", OleDbType.Numeric, 18).Value = emp.empresa_cnpj;
            CM.Parameters.Add("empresa_razao", OleDbType.VarChar, 150).Value = emp.empresa_razao ?? "";
            CM.Parameters.Add("empresa_nomeFantasia", OleDbType.VarChar, 150).Value = emp.empresa_nomeFantasia ?? "";
            CM.Parameters.Add("empresa_codigoDenatran", OleDbType.Numeric, 18).Value = emp.empresa_codigoDenatran;
            CM.Parameters.Add("empresa_cep", OleDbType.VarChar, 10).Value = emp.empresa_cep ?? "";
            CM.Parameters.Add("empresa_logradouro", OleDbType.VarChar, 150).Value = emp.empresa_logradouro ?? "";
            CM.Parameters.Add("empresa_logradouroNumero", OleDbType.VarChar, 20).Value = emp.empresa_logradouroNumero ?? "";
            CM.Parameters.Add("empresa_complemento", OleDbType.VarChar, 100).Value = emp.empresa_complemento ?? "";
            CM.Parameters.Add("empresa_bairro", OleDbType.VarChar, 150).Value = emp.empresa_bairro ?? "";
            CM.Parameters.Add("municipio_codigo", OleDbType.Numeric, 18).Value = emp.municipio_codigo;
            CM.Parameters.Add("empresa_telefone1", OleDbType.Numeric, 18).Value = emp.empresa_telefone1;
            CM.Parameters.Add("empresa_telefone2", OleDbType.Numeric, 18).Value = emp.empresa_telefone2;
            CM.Parameters.Add("empresa_email", OleDbType.VarChar, 150).Value = emp.empresa_email ?? "";
            CM.Parameters.Add("empresa_ativa", OleDbType.Boolean).Value = emp.empresa_ativa;
            CM.Parameters.Add("empresa_projeto", OleDbType.VarChar, 2).Value = emp.empresa_projeto ?? "";
            CM.Parameters.Add("empresa_latitude", OleDbType.VarChar, 50).Value = emp.empresa_latitude ?? "";
            CM.Parameters.Add("empresa_longitude", OleDbType.VarChar, 50).Value = emp.empresa_longitude ?? "";
        }

        /// <summary>
        /// Parameters are typed by their runtime value and named p0, p1 and so on in order: strings
        /// become VarChar and everything else becomes Numeric(18). For example, the arguments
        /// ("AB", 7) give p0 VarChar "AB" and p1 Numeric 7. Zero matching rows throws instead of
        /// returning an empty list, so callers see "no results" as an error.
        /// </summary>
        private List<LANREDOR.Empresa> GetListaEmpresa(string query, params object[] parametros)
        {
            List<LANREDOR.Empresa> emp = null;
            DataSet ds = new DataSet();

            try
            {
                openConnection();

                CM = new OleDbCommand(query, CN);
                for (int i = 0; i < parametros.Length; i++)
                {
                    if (parametros[i] is string)
                        CM.Parameters.Add("p" + i, OleDbType.VarChar).Value = parametros[i];
                    else
                        CM.Parameters.Add("p" + i, OleDbType.Numeric, 18).Value = parametros[i];
                }
                DA = new OleDbDataAdapter(CM);

                DA.Fill(ds, "EMP");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                if (!ds.Tables.Contains("EMP")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DA EMPRESA.");
                // An empty result is raised as an exception, which each public caller turns into
                // its own error result.
                if (ds.Tables["EMP"].Rows.Count == 0) throw new Exception("OPS! NEHUMA EMPRESA ENCONTRADA PARA O PARAMETRO INFORMADO.");

                emp = ClsUtil.DataTableToList<LANREDOR.Empresa>(ds.Tables["EMP"]);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        private LANREDOR.Empresa GetEmpresa(string query, object parametro)
        {
            // Only the first row is kept. If several rows match, the rest are ignored, and
            // GetListaEmpresa has already thrown when none match.
            LANREDOR.Empresa emp = GetListaEmpresa(query, parametro)[0];

            TELRERA.MUNICIPIO.Municipio collMunicipio = new TELRERA.MUNICIPIO.Municipio();
            LANREDOR.Municipio mun = collMunicipio.getMunicipioByCodigo(emp.municipio_codigo);

            // When the municipality lookup returns null, municipio_nome and municipio_uf stay
            // unset and the company is still returned.
            if (mun != null)
            {
                emp.municipio_nome = mun.Municipio_Nome;
                emp.municipio_uf = mun.Municipio_UF;
            }

            return emp;
        }

        public LANREDOR.Empresa salvarDadosEmpresa(LANREDOR.Empresa emp)
        {
            string query = "";
            long rowsAffect = 0;

            try
            {
                query = "INSERT INTO tblECVMAX_Empresa";
                query += " (empresa_cnpj";
                query += " , empresa_razao";
                query += " , empresa_nomeFantasia";
                query += " , empresa_codigoDenatran";
                query += " , empresa_cep";
                query += " , empresa_logradouro";
                query += " , empresa_logradouroNumero";
                query += " , empresa_complemento";
                query += " , empresa_bairro";
                query += " , municipio_codigo";
                query += " , empresa_telefone1";
                query += " , empresa_telefone2";
                query += " , empresa_email";
                query += " , empresa_ativa";
                query += " , empresa_projeto";
                query += " , empresa_latitude";
                query += " , empresa_longitude";
                query += " , empresa_dataCadastro)";
                query += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
                // The batch ends with SELECT SCOPE_IDENTITY(), so ExecuteScalar returns the new
                // empresa_id instead of a row count; despite its name, rowsAffect holds that id.
                query += " SELECT SCOPE_IDENTITY()";

                openConnection();

                CM = new OleDbCommand(query, CN);
                AddParametrosEmpresa(emp);
                // Added after the 17 shared parameters because empresa_dataCadastro is the 18th
                // column and marker in the INSERT. The timestamp is sent as a yyyy-MM-dd HH:mm:ss
                // string.
                CM.Parameters.Add("empresa_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                rowsAffect = Convert.ToInt64(CM.ExecuteScalar());

                // An id of zero is treated as a failed insert.
                if (rowsAffect == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DA EMPRESA NO DATA CENTER.");

                emp.empresa_id = rowsAffect;
            }
            catch (Exception ex)
            {
                // On failure the caller's object is replaced. The returned Empresa carries only
                // codigoResultado -2000 and the upper-cased message, not the data that was sent.
                emp = new LANREDOR.Empresa();
                emp.codigoResultado = -2000;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        public LANREDOR.Empresa AtualizarDadosEmpresa(LANREDOR.Empresa emp)
        {
            string query = "";
            long rowsAffect = 0;

            try
            {
                query = "UPDATE tblECVMAX_Empresa SET";
                query += " empresa_cnpj = ?";
                query += " , empresa_razao = ?";
                query += " , empresa_nomeFantasia = ?";
                query += " , empresa_codigoDenatran = ?";
                query += " , empresa_cep = ?";
                query += " , empresa_logradouro = ?";
                query += " , empresa_logradouroNumero = ?";
                query += " , empresa_complemento = ?";
                query += " , empresa_bairro = ?";
                query += " , municipio_codigo = ?";
                query += " , empresa_telefone1 = ?";
                query += " , empresa_telefone2 = ?";
                query += " , empresa_email = ?";
                query += " , empresa_ativa = ?";
                query += " , empresa_projeto = ?";
                query += " , empresa_latitude = ?";
                query += " , empresa_longitude = ?";
                // The target row is chosen by empresa_id written into the text, while every SET
                // value comes from AddParametrosEmpresa as a positional parameter.
                query += " WHERE empresa_id = " + emp.empresa_id.ToString();

                openConnection();

                CM = new OleDbCommand(query, CN);
                AddParametrosEmpresa(emp);

                rowsAffect = CM.ExecuteNonQuery();

                // Zero rows means no company has that id. This is reported with the same -2000
                // result as any other update failure.
                if (rowsAffect == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DA EMPRESA NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                emp = new LANREDOR.Empresa();
                emp.codigoResultado = -2000;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return emp;
        }

        public LANREDOR.Empresa getDadosEmpresaById(long idEmpresa)
        {
            LANREDOR.Empresa emp = null;

            try
            {
                // Any lookup failure, including an id with no row, comes back as a new Empresa
                // with codigoResultado -2001 and the upper-cased message.
                emp = GetEmpresa(SelectEmpresa() + " WHERE empresa_id = ?", idEmpresa);
            }
            catch (Exception ex)
            {
                emp = new LANREDOR.Empresa();
                emp.codigoResultado = -2001;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }

            return emp;
        }

        public LANREDOR.Empresa GetEmpresaByCnpj(long cnpj)
        {
            LANREDOR.Empresa emp = null;

            try
            {
                // Same path as getDadosEmpresaById, filtered on the CNPJ number instead of the id.
                emp = GetEmpresa(SelectEmpresa() + " WHERE empresa_cnpj = ?", cnpj);
            }
            catch (Exception ex)
            {
                emp = new LANREDOR.Empresa();
                emp.codigoResultado = -2001;
                emp.descricaoResultado = ex.Message.ToUpper();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }

            return emp;
        }

        public List<LANREDOR.Empresa> getAllDadosEmpresa()
        {
            List<LANREDOR.Empresa> emp = null;

            try
            {
                // No parameters are passed, so GetListaEmpresa gets an empty array and adds none.
                // An empty table also ends as null here, because the no-rows exception is caught.
                emp = GetListaEmpresa(SelectEmpresa() + " ORDER BY empresa_razao");
            }
            catch (Exception ex)
            {
                emp = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }

            return emp;
        }

        public List<LANREDOR.Empresa> GetAllDadosEmpresaByProjeto(string projeto_uf)
        {
            List<LANREDOR.Empresa> emp = null;

            try
            {
                // A null projeto_uf is replaced by an empty string. That keeps the argument a
                // string, so GetListaEmpresa binds it as VarChar instead of Numeric.
                emp = GetListaEmpresa(SelectEmpresa() + " WHERE empresa_projeto = ? ORDER BY empresa_razao", projeto_uf ?? "");
            }
            catch (Exception ex)
            {
                emp = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }

            return emp;
        }

        // empresas do projeto vinculadas ao usuario web (tblECVMAX_UsuarioECVWeb)
        public List<LANREDOR.Empresa> GetAllDadosEmpresaByProjetoUsuario(string projeto_uf, long usuario_id)
        {
            List<LANREDOR.Empresa> emp = null;
            string query = "";

            try
            {
                query = SelectEmpresa();
                // The join gives one row per matching link row in tblECVMAX_UsuarioECVWeb. A
                // company appears once for each of its link rows with this user.
                query += " INNER JOIN tblECVMAX_UsuarioECVWeb ON tblECVMAX_UsuarioECVWeb.empresa_id = tblECVMAX_Empresa.empresa_id";
                query += " WHERE tblECVMAX_Empresa.empresa_projeto = ?";
                query += " AND tblECVMAX_UsuarioECVWeb.usuario_id = ?";
                query += " ORDER BY tblECVMAX_Empresa.empresa_razao";

                // Argument order matches the markers: the project first, then the user id.
                emp = GetListaEmpresa(query, projeto_uf ?? "", usuario_id);
            }
            catch (Exception ex)
            {
                emp = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace);
            }

            return emp;
        }
    }
}
