/*
 * Reads and writes municipality records in two database tables through OLE DB. Each public method
 * builds a SQL string, opens the connection it gets from DataBase, fills a DataSet table named
 * "MUN", maps the rows into LANREDOR Municipio objects or UF strings, and closes the connection in
 * a finally block. Methods without the SP suffix read tblECVMAX_Municipio. Methods with it use
 * tblECVMAX_MunicipioProdesp, which has only Codigo, Nome and UF columns. Every method catches its
 * own exceptions, logs them through Err.LogError and returns null or false instead of throwing,
 * and an empty result counts as a failure.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;
using Estrutura = LANREDOR;

namespace TELRERA.MUNICIPIO
{
    /// <summary>
    /// The CM, CN and DA members come from DataBase and are overwritten by every call, so a method
    /// must create its own command after openConnection and use it before the next method runs.
    /// </summary>
    public class Municipio : DataBase
    {
        /// <summary>
        /// Looks up one municipality by its code. It returns null both when no row matches and when
        /// the query or the conversion fails, so callers cannot tell these cases apart from the
        /// return value.
        /// </summary>
        public Estrutura.Municipio getMunicipioByCodigo(long codigo)
        {
            Estrutura.Municipio M = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Municipio_ID";
                sql += " , Municipio_Codigo";
                // The collation is case-insensitive and accent-sensitive, and the alias keeps the
                // column name the mapping code reads below.
                sql += " , Municipio_Nome  collate sql_latin1_general_cp1251_ci_as AS Municipio_Nome";
                sql += " , Municipio_UF";
                sql += " FROM tblECVMAX_Municipio";
                // The code is a long, so concatenating it can only add digits and an optional
                // minus sign to the query text.
                sql += " WHERE Municipio_Codigo = " + codigo.ToString();

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                // The adapter opens nothing itself here, because the connection is already open,
                // and it loads every matching row into the "MUN" table.
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao buscar município.");

                // Zero rows is turned into an exception on purpose, so it reaches the catch block,
                // is logged with the searched code and ends as a null return.
                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.\nCodigo: " + codigo.ToString());


                M = new Estrutura.Municipio();
                // Only the first row is used if the code is not unique. Convert.ToInt32 throws on
                // DBNull or on a value outside the int range, and that also ends as null.
                M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Municipio_Codigo"]);
                M.Municipio_id = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Municipio_ID"]);
                M.Municipio_Nome = DS.Tables["MUN"].Rows[0]["Municipio_Nome"].ToString();
                M.Municipio_UF = DS.Tables["MUN"].Rows[0]["Municipio_UF"].ToString();

            }
            catch (Exception ex)
            {
                // The object is reset so a partly filled Municipio is never returned after a
                // conversion error midway through the mapping.
                M = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                // This runs on success and on every caught failure, so each call leaves the
                // connection closed.
                closeConnection();
            }
            return M;
        }
        /// <summary>
        /// Finds a municipality by exact name. The comparison uses the case-insensitive collation
        /// on both sides, so "SANTOS" and "Santos" match, while accented and unaccented spellings
        /// do not.
        /// </summary>
        public Estrutura.Municipio getMunicipioByName(string name)
        {
            Estrutura.Municipio M = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Municipio_ID";
                sql += " , Municipio_Codigo";
                sql += " , Municipio_Nome  collate sql_latin1_general_cp1251_ci_as AS Municipio_Nome";
                sql += " , Municipio_UF";
                sql += " FROM tblECVMAX_Municipio";
                // OLE DB binds the ? placeholder by position, so the single parameter added below
                // fills it no matter what name it is given.
                sql += " WHERE Municipio_Nome collate sql_latin1_general_cp1251_ci_as = ?";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                // A null name becomes an empty string, which normally matches no row and so
                // produces a logged "not found" error and a null return.
                CM.Parameters.AddWithValue("Municipio_Nome", name ?? "");
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.\nNOME: " + name);


                M = new Estrutura.Municipio();
                M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Municipio_Codigo"]);
                M.Municipio_id = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Municipio_ID"]);
                M.Municipio_Nome = DS.Tables["MUN"].Rows[0]["Municipio_Nome"].ToString();
                M.Municipio_UF = DS.Tables["MUN"].Rows[0]["Municipio_UF"].ToString();

            }
            catch (Exception ex)
            {
                M = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return M;
        }

        /// <summary>
        /// Returns the distinct UF codes of tblECVMAX_Municipio in query order, or null when the
        /// table is empty or the query fails.
        /// </summary>
        public List<string> getAllUfs()
        {
            List<string> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT DISTINCT Municipio_UF";
                sql += " FROM tblECVMAX_Municipio";
                sql += " ORDER BY Municipio_UF";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar UFs.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar UFs.");

                // An empty table yields null rather than an empty list, so callers must check for
                // null before iterating.
                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhuma UF cadastrado na base de dados do datacenter.");


                L = new List<string>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    // The uppercasing is applied after the query's DISTINCT and ORDER BY, so it
                    // changes only how each value is returned, not which values come back.
                    L.Add(DS.Tables["MUN"].Rows[i]["Municipio_UF"].ToString().ToUpper());
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Lists the municipalities of one UF, ordered by name. A UF with no municipalities returns
        /// null, not an empty list.
        /// </summary>
        public List<Estrutura.Municipio> getAllMunicipiosByUF(string uf)
        {
            List<Estrutura.Municipio> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Municipio_ID";
                sql += " , Municipio_Codigo";
                sql += " , Municipio_Nome  collate sql_latin1_general_cp1251_ci_as AS Municipio_Nome";
                sql += " , Municipio_UF";
                sql += " FROM tblECVMAX_Municipio";
                // The UF is compared without an explicit collation, so case sensitivity depends on
                // the column's own collation in the database.
                sql += " WHERE Municipio_UF = ?";
                sql += " ORDER BY Municipio_Nome";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                // As in the name lookup, a null UF is sent as an empty string and normally leads
                // to a null return.
                CM.Parameters.AddWithValue("Municipio_UF", uf ?? "");
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.");


                L = new List<Estrutura.Municipio>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    Estrutura.Municipio M = new Estrutura.Municipio();
                    M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[i]["Municipio_Codigo"]);
                    M.Municipio_id = Convert.ToInt32(DS.Tables["MUN"].Rows[i]["Municipio_ID"]);
                    M.Municipio_Nome = DS.Tables["MUN"].Rows[i]["Municipio_Nome"].ToString();
                    M.Municipio_UF = DS.Tables["MUN"].Rows[i]["Municipio_UF"].ToString();
                    L.Add(M);
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Lists every municipality of tblECVMAX_Municipio ordered by name. Unlike the other
        /// readers, it maps the rows through ClsUtil.ToObject instead of assigning the fields one
        /// by one.
        /// </summary>
        public List<Estrutura.Municipio> getAllMunicipios()
        {
            List<Estrutura.Municipio> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Municipio_ID";
                sql += " , Municipio_Codigo";
                sql += " , Municipio_Nome  collate sql_latin1_general_cp1251_ci_as AS Municipio_Nome";
                sql += " , Municipio_UF";
                sql += " FROM tblECVMAX_Municipio";
                sql += " ORDER BY Municipio_Nome";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.");


                L = new List<Estrutura.Municipio>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    // The conversion is delegated entirely to ClsUtil.ToObject, so any exception
                    // it raises for one row discards the whole list and returns null.
                    L.Add(ClsUtil.ToObject<Estrutura.Municipio>(DS.Tables["MUN"].Rows[i]));
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Reads one record from tblECVMAX_MunicipioProdesp by code. The result carries code, name
        /// and UF, and Municipio_id keeps its default value because this table has no ID column.
        /// </summary>
        public Estrutura.Municipio GetMunicipioByCodigoSP(long codigo)
        {
            Estrutura.Municipio M = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Codigo";
                sql += " ,Nome";
                sql += " ,UF";
                // This table uses the column names Codigo, Nome and UF, so the row mapping below
                // reads those names instead of the Municipio_ prefixed ones.
                sql += " FROM tblECVMAX_MunicipioProdesp";
                sql += " WHERE Codigo =  " + codigo.ToString();

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.\nCodigo: " + codigo.ToString());


                // If Codigo exceeds the int range, Convert.ToInt32 throws. The error is logged and
                // the method returns null, even though the row exists.
                M = new Estrutura.Municipio();
                M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Codigo"]);
                M.Municipio_Nome = DS.Tables["MUN"].Rows[0]["Nome"].ToString();
                M.Municipio_UF = DS.Tables["MUN"].Rows[0]["UF"].ToString();

            }
            catch (Exception ex)
            {
                M = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return M;
        }
        /// <summary>
        /// Name lookup in tblECVMAX_MunicipioProdesp, using the same collation rule and null
        /// handling as getMunicipioByName. The returned Nome is not collated in the select list,
        /// unlike in the list methods of this table.
        /// </summary>
        public Estrutura.Municipio GetMunicipioByNameSP(string name)
        {
            Estrutura.Municipio M = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT Codigo";
                sql += " ,Nome";
                sql += " ,UF";
                sql += " FROM tblECVMAX_MunicipioProdesp";
                // The collation applies only to the comparison, so the value returned in Nome
                // keeps the column's stored form.
                sql += " WHERE Nome collate sql_latin1_general_cp1251_ci_as = ?";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.AddWithValue("Nome", name ?? "");
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao buscar município.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.\nNOME: " + name);


                M = new Estrutura.Municipio();
                M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[0]["Codigo"]);
                M.Municipio_Nome = DS.Tables["MUN"].Rows[0]["Nome"].ToString();
                M.Municipio_UF = DS.Tables["MUN"].Rows[0]["UF"].ToString();

            }
            catch (Exception ex)
            {
                M = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return M;
        }

        /// <summary>
        /// Distinct UF codes of tblECVMAX_MunicipioProdesp, uppercased after the query. An empty
        /// table gives null.
        /// </summary>
        public List<string> GetAllUfsSP()
        {
            List<string> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT DISTINCT UF";
                sql += " FROM tblECVMAX_MunicipioProdesp";
                sql += " ORDER BY UF";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar UFs.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar UFs.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhuma UF cadastrado na base de dados do datacenter.");


                L = new List<string>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    L.Add(DS.Tables["MUN"].Rows[i]["UF"].ToString().ToUpper());
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Lists the records of tblECVMAX_MunicipioProdesp for one UF, ordered by name. The objects
        /// have no ID set, and an empty match returns null.
        /// </summary>
        public List<Estrutura.Municipio> GetAllMunicipiosByUFSP(string uf)
        {
            List<Estrutura.Municipio> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT  Codigo";
                // The alias keeps the collated column readable as "Nome" in the mapping loop
                // below.
                sql += " ,Nome collate sql_latin1_general_cp1251_ci_as AS Nome";
                sql += " ,UF";
                sql += " FROM tblECVMAX_MunicipioProdesp";
                sql += " WHERE UF = ?";
                sql += " ORDER BY Nome";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.AddWithValue("UF", uf ?? "");
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.");


                L = new List<Estrutura.Municipio>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    Estrutura.Municipio M = new Estrutura.Municipio();
                    M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[i]["Codigo"]);
                    M.Municipio_Nome = DS.Tables["MUN"].Rows[i]["Nome"].ToString();
                    M.Municipio_UF = DS.Tables["MUN"].Rows[i]["UF"].ToString();
                    L.Add(M);
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Reads the whole of tblECVMAX_MunicipioProdesp. AtualizarTableMunicipioSP uses its result
        /// as the snapshot to restore, so a null return here, on an empty table or on an error,
        /// disables that restore.
        /// </summary>
        public List<Estrutura.Municipio> GetAllMunicipiosSp()
        {
            List<Estrutura.Municipio> L = null;
            string sql = "";
            DataSet DS = new DataSet();

            try
            {
                sql = "SELECT  Codigo";
                sql += " ,Nome collate sql_latin1_general_cp1251_ci_as AS Nome";
                sql += " ,UF";
                sql += " FROM tblECVMAX_MunicipioProdesp";
                sql += " ORDER BY Nome";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(DS, "MUN");

                if (DS == null)
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (!DS.Tables.Contains("MUN"))
                    throw new Exception("Ocorreu um problema ao listar municípios.");

                if (DS.Tables["MUN"].Rows.Count == 0)
                    throw new Exception("Nenhum município cadastrado na base de dados do datacenter.");


                L = new List<Estrutura.Municipio>();

                for (int i = 0; i < DS.Tables["MUN"].Rows.Count; i++)
                {
                    Estrutura.Municipio M = new Estrutura.Municipio();
                    M.Municipio_Codigo = Convert.ToInt32(DS.Tables["MUN"].Rows[i]["Codigo"]);
                    M.Municipio_Nome = DS.Tables["MUN"].Rows[i]["Nome"].ToString();
                    M.Municipio_UF = DS.Tables["MUN"].Rows[i]["UF"].ToString();
                    L.Add(M);
                }


            }
            catch (Exception ex)
            {
                L = null;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return L;
        }

        /// <summary>
        /// Replaces the contents of tblECVMAX_MunicipioProdesp with the given list. It snapshots
        /// the current rows, deletes them all and inserts each new item. Each step opens and closes
        /// its own connection, with no transaction, so on any failure it restores by deleting again
        /// and re-inserting the snapshot. For example, if three items are given and the second
        /// insert fails, the first and third are written, ret becomes false, and the table is wiped
        /// and refilled from the snapshot. An empty list leaves the table empty and returns true.
        /// </summary>
        public Boolean AtualizarTableMunicipioSP(List<Estrutura.Municipio> municipios)
        {
            Boolean ret = true;
            List<Estrutura.Municipio> anteriores = null;
            try
            {
                // Guardar dados atuais para restaurar em caso de erro
                anteriores = GetAllMunicipiosSp();

                //Todos municipios antigos são deletado
                DeleteAllMunicipioProdesp();


                // A null list throws here and is caught below, which sets ret to false and
                // triggers the restore. A failed insert does not stop the loop, so the later items
                // are still attempted.
                for (int i = 0; i < municipios.Count; i++)
                {
                    //Grava os novos municipios
                    if (!InsertMunicipioSP(municipios[i]))
                        ret = false;
                }


            }
            catch (Exception ex)
            {
                ret = false;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }

            // The restore runs only when a snapshot exists. The results of the delete and of these
            // re-inserts are not checked, so the method still returns false even when the restore
            // itself succeeds or fails.
            if (!ret && anteriores != null)
            {
                DeleteAllMunicipioProdesp();
                foreach (Estrutura.Municipio municipio in anteriores)
                    InsertMunicipioSP(municipio);
            }
            return ret;
        }

        /// <summary>
        /// Deletes every row of tblECVMAX_MunicipioProdesp. It returns nothing and logs its own
        /// errors, so callers cannot detect a failed delete.
        /// </summary>
        private void DeleteAllMunicipioProdesp()
        {
            string sql = "";

            int rowAffetec = 0;
            try
            {
                sql = "DELETE FROM tblECVMAX_MunicipioProdesp";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                rowAffetec = CM.ExecuteNonQuery();
                // Deleting from an already empty table affects zero rows and is logged as an
                // error, but that has no other effect on the caller.
                if (rowAffetec == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO DELETAR TODOS OS MUNICIPIOS PRODESP.");
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Inserts one record and returns false on any failure, including zero affected rows.
        /// Municipio_id is not written because the table has no such column.
        /// </summary>
        private Boolean InsertMunicipioSP(Estrutura.Municipio municipio)
        {
            Boolean ret = true;
            string sql = "";

            int rowAffetec = 0;

            try
            {
                sql = "INSERT INTO tblECVMAX_MunicipioProdesp";
                sql += " (Codigo";
                sql += " , Nome";
                sql += " , UF)";
                // The three ? placeholders are bound by position, so the parameters must be added
                // below in the same order as the column list.
                sql += " VALUES(?,?,?)";

                openConnection();
                CM = new OleDbCommand(sql, CN);

                // The declared sizes limit the values sent: numeric precision 18 for the code, 250
                // characters for the name and 2 for the UF.
                CM.Parameters.Add("Codigo", OleDbType.Numeric, 18).Value = municipio.Municipio_Codigo;
                CM.Parameters.Add("Nome", OleDbType.VarChar, 250).Value = municipio.Municipio_Nome;
                CM.Parameters.Add("UF", OleDbType.VarChar, 2).Value = municipio.Municipio_UF;

                rowAffetec = CM.ExecuteNonQuery();
                // A zero count is turned into an exception so it reaches the catch block, where it
                // is logged and turned into a false return like any other error.
                if (rowAffetec == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR MUNICIPIO PRODESP NO SERVIDOR.");
            }
            catch (Exception ex)
            {
                ret = false;
                Err.LogError(ex, MethodInfo.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }
    }
}
