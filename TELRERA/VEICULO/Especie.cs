/*
 * Maintains the tblDORROVO_Especie table, which holds a numeric code and a text description per
 * row, on top of the inherited DataBase connection and query helpers. Reading methods call select
 * and map each row of the TBL table into an entry with an uppercased description. updateEspecie
 * deserializes a JSON array and replaces the table's contents in three steps. It snapshots the
 * current rows with getAllEspeciesVeiculo, clears the table with deleteAllEspecie, then calls
 * InsertEspecie once per entry; if anything fails, it clears the table again and re-inserts the
 * snapshot. Every write helper opens the connection, runs one command on the shared CM field and
 * closes the connection in finally.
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
    public class Especie : DataBase
    {
        /// <summary>
        /// Returns null if select yields no DataSet or the call throws before the list is created;
        /// otherwise the list is ordered by description.
        /// </summary>
        public List<LANREDOR.Especie> getAllEspeciesVeiculo()
        {
            List<LANREDOR.Especie> especie = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT especie_codigo";
                sql += " , especie_descricao";
                sql += " FROM tblDORROVO_Especie";
                sql += " ORDER BY especie_descricao";

                ds = base.select(sql);

                if (ds == null)
                    return especie;

                especie = new List<LANREDOR.Especie>();

                // A failure partway through the loop leaves a partly filled list, which is still
                // returned after logging.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.Especie temp = new LANREDOR.Especie();
                    temp.especie_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["especie_codigo"]);
                    temp.especie_descricao = ds.Tables["TBL"].Rows[i]["especie_descricao"].ToString().ToUpper();
                    especie.Add(temp);
                }
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return especie;
        }

        /// <summary>
        /// Reports failure inside the returned object rather than by null: codigoResultado becomes
        /// -2012 and descricaoResultado the exception text.
        /// </summary>
        public LANREDOR.Especie getEspecieVeiculoByCodigo(long codigo)
        {
            LANREDOR.Especie especie = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT especie_codigo";
                sql += " , especie_descricao";
                sql += " FROM tblDORROVO_Especie";
                // Appending the long directly keeps the literal numeric, so code 3 produces "WHERE
                // especie_codigo = 3".
                sql += " WHERE especie_codigo = " + codigo;
                sql += " ORDER BY especie_descricao";

                ds = base.select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA ESPÉCIE DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                especie = new LANREDOR.Especie();
                // An empty result makes Rows[0] throw, which the catch block turns into the
                // failure object.
                especie.especie_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["especie_codigo"]);
                especie.especie_descricao = ds.Tables["TBL"].Rows[0]["especie_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                especie = new LANREDOR.Especie();
                especie.codigoResultado = -2012;
                especie.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
            }

            return especie;
        }

        /// <summary>
        /// The table ends up holding exactly the JSON entries only when the result is true. On
        /// false it holds the snapshot rows instead, re-stamped with the current time.
        /// </summary>
        public bool updateEspecie(string json)
        {
            string sql = "";
            bool ret = true;
            List<LANREDOR.Especie> anteriores = null;

            try
            {
                List<LANREDOR.Especie> especie = JsonConvert.DeserializeObject<List<LANREDOR.Especie>>(json);

                // Guardar dados atuais para restaurar em caso de erro
                anteriores = getAllEspeciesVeiculo();

                // Apagar Dados antes
                deleteAllEspecie();

                for (int i = 0; i < especie.Count; i++)
                {
                    // The loop stops at the first insert that reports false, and the restore then
                    // discards the earlier inserts.
                    if (!InsertEspecie(especie[i]))
                        throw new Exception("");
                }
            }
            catch (Exception e)
            {
                // A deserialization error leaves anteriores null, and no restore is needed because
                // nothing was deleted yet.
                if (anteriores != null)
                {
                    deleteAllEspecie();
                    foreach (LANREDOR.Especie item in anteriores)
                        InsertEspecie(item);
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

        private bool InsertEspecie(LANREDOR.Especie esp)
        {
            bool ret = true;
            string sql = "";
            int resultado = 0;

            try
            {
                sql = "INSERT INTO tblDORROVO_Especie";
                sql += " (especie_codigo";
                sql += " , especie_descricao";
                sql += " , especie_dataCadastro)";
                // The ? markers are matched by position, so the three parameters must be added in
                // this column order.
                sql += " VALUES(?,?,?)";

                base.openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("especie_codigo", OleDbType.Numeric, 18).Value = esp.especie_codigo;
                // A null description throws here and the insert returns false; stored text is
                // trimmed, uppercased and declared at 50 characters.
                CM.Parameters.Add("especie_descricao", OleDbType.VarChar, 50).Value = esp.especie_descricao.ToUpper().Trim();
                // The registration date is always the current local time, formatted as text for a
                // Date parameter.
                CM.Parameters.Add("especie_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                resultado = CM.ExecuteNonQuery();

                // Treats zero affected rows as an error so that updateEspecie rolls back.
                if (resultado == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR ESPECIE .\nCM: " + JsonConvert.SerializeObject(CM.Parameters));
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
        /// Deletes every row unconditionally; it returns false only when the command throws.
        /// </summary>
        private bool deleteAllEspecie()
        {
            string sql = "";
            bool ret = true;

            try
            {
                sql = "DELETE FROM tblDORROVO_Especie";

                base.openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, GetType().Namespace);
                ret = false;
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }
    }
}
