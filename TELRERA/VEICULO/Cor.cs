/*
 * Keeps the tblDORROVO_Cor table of code and description pairs through the inherited DataBase
 * members: select for reads, and CM and CN with explicit open and close calls for writes.
 * getAllCores returns every row, sorted and uppercased, and getCorByCodigo returns a single row or
 * a failure object. updateCor replaces the entire table with a JSON array. It saves the current
 * rows, deletes them all and inserts the new ones; if any step throws, or an insert reports
 * failure, it wipes the table again and re-inserts the saved rows. Failures are logged through
 * Err.LogError and turned into null, false or result fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Newtonsoft.Json;
using LANREDOR;
using System.Reflection;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.VEICULO
{
    public class Cor : DataBase
    {
        /// <summary>
        /// Returns null when select gives no DataSet; an exception raised after the list exists
        /// returns the rows gathered up to that point.
        /// </summary>
        public List<LANREDOR.Cor> getAllCores()
        {
            List<LANREDOR.Cor> cor = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT cor_codigo";
                sql += " ,cor_descricao";
                sql += " FROM tblDORROVO_Cor";
                sql += " ORDER BY cor_descricao";

                ds = base.select(sql);

                if (ds == null)
                    return cor;

                cor = new List<LANREDOR.Cor>();

                // Rows are read from the DataSet table named TBL; a missing table or column throws
                // into the catch block.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.Cor temp = new LANREDOR.Cor();
                    temp.cor_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["cor_codigo"]);
                    // Uppercasing here keeps read values in the same form InsertCor writes.
                    temp.cor_descricao = ds.Tables["TBL"].Rows[i]["cor_descricao"].ToString().ToUpper();
                    cor.Add(temp);
                }
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return cor;
        }

        /// <summary>
        /// Example: the array [{"cor_codigo":1,...},{"cor_codigo":2,...}] deletes all rows and
        /// inserts codes 1 and 2. If the insert for code 2 fails, the table is rebuilt from the
        /// saved rows and the method returns false.
        /// </summary>
        public bool updateCor(string json)
        {
            string sql = "";
            bool ret = true;
            List<LANREDOR.Cor> anteriores = null;

            try
            {
                List<LANREDOR.Cor> cor = JsonConvert.DeserializeObject<List<LANREDOR.Cor>>(json);

                // Guardar dados atuais para restaurar em caso de erro
                anteriores = getAllCores();

                // Apagar Dados antes
                deleteAllCor();

                for (int i = 0; i < cor.Count; i++)
                {
                    // Throwing with an empty message moves control into the restore path; the
                    // detailed cause is already logged by InsertCor.
                    if (!InsertCor(cor[i]))
                        throw new Exception("");
                }
            }
            catch (Exception e)
            {
                // Skipped when deserialization failed, since the table was not yet touched.
                // Restore results are not checked, so a partial restore still returns false.
                if (anteriores != null)
                {
                    deleteAllCor();
                    foreach (LANREDOR.Cor item in anteriores)
                        InsertCor(item);
                }
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }
            finally
            {
                // Closes whatever connection the last helper left open; each helper also closes
                // its own connection in its finally block.
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Returns false instead of throwing, so updateCor can decide whether to roll back.
        /// </summary>
        private bool InsertCor(LANREDOR.Cor cor)
        {
            bool ret = true;
            string sql = "";
            int resultado = 0;

            try
            {
                sql = "INSERT INTO tblDORROVO_Cor";
                sql += " (cor_codigo";
                sql += " , cor_descricao";
                sql += " , cor_dataCadastro)";
                // Placeholders are positional, so the three Add calls below follow the column
                // order.
                sql += " VALUES(?,?,?)";

                base.openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("cor_codigo", OleDbType.Numeric, 18).Value = cor.cor_codigo;
                // Descriptions are stored trimmed and uppercased, within a declared size of 50.
                CM.Parameters.Add("cor_descricao", OleDbType.VarChar, 50).Value = cor.cor_descricao.ToUpper().Trim();
                CM.Parameters.Add("cor_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                resultado = CM.ExecuteNonQuery();

                // No affected rows counts as a failed insert.
                if (resultado == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR COR .\nCM: " + JsonConvert.SerializeObject(CM.Parameters));
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
                ret = false;
            }
            finally
            {
                base.closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Removes every row with no filter; the result is true unless the command throws.
        /// </summary>
        private bool deleteAllCor()
        {
            string sql = "";
            bool ret = true;

            try
            {
                sql = "DELETE FROM tblDORROVO_Cor";

                base.openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Always returns an object. When select gives no DataSet, or the query matches no row so
        /// Rows[0] throws, codigoResultado is set to -2011 and descricaoResultado carries the
        /// message.
        /// </summary>
        public LANREDOR.Cor getCorByCodigo(long codigo)
        {
            LANREDOR.Cor cor = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT cor_codigo";
                sql += " ,cor_descricao";
                sql += " FROM tblDORROVO_Cor";
                // The long code is concatenated as a plain number, so 12 becomes "WHERE cor_codigo
                // = 12".
                sql += " WHERE cor_codigo = " + codigo;
                sql += " ORDER BY cor_descricao";

                ds = base.select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA COR ENCONTRADA PARA O CÓDIGO INFORMADO.");

                cor = new LANREDOR.Cor();
                cor.cor_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["cor_codigo"]);
                cor.cor_descricao = ds.Tables["TBL"].Rows[0]["cor_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                cor = new LANREDOR.Cor();
                cor.codigoResultado = -2011;
                cor.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return cor;
        }
    }
}
