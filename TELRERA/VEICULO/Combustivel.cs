/*
 * Keeps the tblDORROVO_Combustivel table of code and description pairs: it lists all rows ordered
 * by description, loads one row by code, and replaces the whole table from a JSON array. Reads go
 * through the inherited select, whose DataSet holds the rows in a table named TBL. Writes build
 * OleDb commands on the inherited CM and CN members and open and close the connection around each
 * statement. A replace first snapshots the current rows, then deletes everything and inserts the
 * new list; on failure it deletes again and re-inserts the snapshot. None of the catch blocks
 * rethrow.
 */
using System;
using System.Collections.Generic;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System.Data;
using System.Data.OleDb;
using Newtonsoft.Json;
using System.Reflection;

namespace TELRERA.VEICULO
{
    public class Combustivel : DataBase
    {
        /// <summary>
        /// Returns null when select yields no DataSet or the query fails; otherwise returns one
        /// entry per row, sorted by description.
        /// </summary>
        public List<LANREDOR.Combustivel> getAllCombustiveis()
        {
            List<LANREDOR.Combustivel> combustivel = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT combustivel_codigo";
                sql += " , combustivel_descricao";
                sql += " FROM tblDORROVO_Combustivel";
                sql += " ORDER BY combustivel_descricao";

                ds = base.select(sql);

                if (ds == null)
                    return combustivel;

                combustivel = new List<LANREDOR.Combustivel>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.Combustivel temp = new LANREDOR.Combustivel();
                    temp.combustivel_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["combustivel_codigo"]);
                    // Descriptions are uppercased on read, matching the uppercasing
                    // InsertCombustivel applies on write.
                    temp.combustivel_descricao = ds.Tables["TBL"].Rows[i]["combustivel_descricao"].ToString().ToUpper();
                    combustivel.Add(temp);
                }
            }
            catch (Exception e)
            {
                // If the exception comes after the list was created, the caller gets the rows read
                // so far rather than null.
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return combustivel;
        }

        /// <summary>
        /// Never returns null: a failure yields an object whose codigoResultado is -2013 and whose
        /// descricaoResultado holds the exception message.
        /// </summary>
        public LANREDOR.Combustivel getCombustivelByCodigo(long codigo)
        {
            LANREDOR.Combustivel combustivel = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT combustivel_codigo";
                sql += " , combustivel_descricao";
                sql += " FROM tblDORROVO_Combustivel";
                // codigo is a long, so it is appended as a bare number, for example 7 gives "WHERE
                // combustivel_codigo = 7".
                sql += " WHERE combustivel_codigo = " + codigo;
                sql += " ORDER BY combustivel_descricao";

                ds = base.select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUM COMBUSTÍVEL DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                combustivel = new LANREDOR.Combustivel();
                // When the query matches no rows, Rows[0] throws and control moves to the catch
                // block, which builds the failure object.
                combustivel.combustivel_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["combustivel_codigo"]);
                combustivel.combustivel_descricao = ds.Tables["TBL"].Rows[0]["combustivel_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                combustivel = new LANREDOR.Combustivel();
                combustivel.codigoResultado = -2013;
                combustivel.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return combustivel;
        }

        /// <summary>
        /// Returns true only when every entry from the JSON array was inserted; an empty array
        /// leaves the table empty and still returns true.
        /// </summary>
        public bool updateCombustivel(string json)
        {
            string sql = "";
            bool ret = true;
            List<LANREDOR.Combustivel> anteriores = null;

            try
            {
                // A JSON null produces a null list, so the Count below throws and sends control to
                // the restore path.
                List<LANREDOR.Combustivel> combustivel = JsonConvert.DeserializeObject<List<LANREDOR.Combustivel>>(json);

                // Guardar dados atuais para restaurar em caso de erro
                anteriores = getAllCombustiveis();

                // Apagar Dados antes
                deleteAllCombustivel();

                // The first insert that returns false aborts the loop, and the rows already
                // inserted are discarded by the restore.
                for (int i = 0; i < combustivel.Count; i++)
                {
                    if (!InsertCombustivel(combustivel[i]))
                        throw new Exception("");
                }
            }
            catch (Exception e)
            {
                // The snapshot is null when deserialization throws, because that happens before
                // anything is deleted. Restored rows receive a new dataCadastro, since
                // InsertCombustivel always stamps the current time.
                if (anteriores != null)
                {
                    deleteAllCombustivel();
                    foreach (LANREDOR.Combustivel item in anteriores)
                        InsertCombustivel(item);
                }
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        private bool InsertCombustivel(LANREDOR.Combustivel com)
        {
            bool ret = true;
            string sql = "";
            int resultado = 0;

            try
            {
                sql = "INSERT INTO tblDORROVO_Combustivel";
                sql += " (combustivel_codigo";
                sql += " , combustivel_descricao";
                sql += " , combustivel_dataCadastro)";
                // OleDb binds ? placeholders by position, so the parameters below must be added in
                // the same order as the column list.
                sql += " VALUES(?,?,?)";

                base.openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("combustivel_codigo", OleDbType.Numeric, 18).Value = com.combustivel_codigo;
                // A null description makes ToUpper throw, so the method returns false. Values
                // longer than 80 characters exceed the declared parameter size.
                CM.Parameters.Add("combustivel_descricao", OleDbType.VarChar, 80).Value = com.combustivel_descricao.ToUpper().Trim();
                // The current local time is passed as a formatted string into a Date parameter.
                CM.Parameters.Add("combustivel_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                resultado = CM.ExecuteNonQuery();

                // A statement that affects zero rows is treated as a failure, so the caller sees
                // false.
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

        private bool deleteAllCombustivel()
        {
            string sql = "";
            bool ret = true;

            try
            {
                sql = "DELETE FROM tblDORROVO_Combustivel";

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
    }
}
