/*
 * Reads and replaces the vehicle body catalogue in tblDORROVO_Carroceria through the inherited
 * DataBase helpers. The readers map rows of the "TBL" table in the returned DataSet into
 * LANREDOR.Carroceria objects and upper-case each description. updateCarroceria replaces the whole
 * table in four steps: it snapshots the current rows with getAllCarrocerias, empties the table
 * with deleteAllCarroceria, and inserts each incoming item through InsertCarroceria. On the first
 * failed insert it rebuilds the table from the snapshot via restaurarCarrocerias. Errors are
 * logged through Err.LogError and not thrown to callers.
 */
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using LANREDOR;
using Newtonsoft.Json;
using System.Reflection;

namespace TELRERA.VEICULO
{
    public class Carroceria : DataBase
    {
        #region SELECT´S
        /// <summary>
        /// Returns every body ordered by description. It returns null when select yields null or
        /// any step throws, and an empty list when the query returns no rows.
        /// </summary>
        public List<LANREDOR.Carroceria> getAllCarrocerias()
        {
            List<LANREDOR.Carroceria> ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT carroceria_codigo";
                SQL += " , carroceria_descricao";
                SQL += " FROM tblDORROVO_Carroceria";
                SQL += " ORDER BY carroceria_descricao";
                ds = select(SQL);

                if (ds == null)
                    return ret;

                ret = new List<LANREDOR.Carroceria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.Carroceria temp = new LANREDOR.Carroceria();
                    temp.carroceria_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["carroceria_codigo"]);
                    temp.carroceria_descricao = ds.Tables["TBL"].Rows[i]["carroceria_descricao"].ToString().ToUpper();
                    ret.Add(temp);
                }
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// On success only the code and description are set. On any failure it returns a new object
        /// with codigoResultado -2015 and the exception message in descricaoResultado, not null.
        /// Failures include a missing row, where Rows[0] throws.
        /// </summary>
        public LANREDOR.Carroceria getCarroceriaByCodigo(long codigo)
        {
            LANREDOR.Carroceria ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT carroceria_codigo";
                SQL += " , carroceria_descricao";
                SQL += " FROM tblDORROVO_Carroceria";
                SQL += " WHERE carroceria_codigo = " + codigo;
                SQL += " ORDER BY carroceria_descricao";
                ds = select(SQL);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA CARROCERIA DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                ret = new LANREDOR.Carroceria();
                ret.carroceria_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["carroceria_codigo"]);
                ret.carroceria_descricao = ds.Tables["TBL"].Rows[0]["carroceria_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                ret = new LANREDOR.Carroceria();
                ret.codigoResultado = -2015;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace);
            }
            return ret;
        }
        #endregion

        #region UPDATE'S
        /// <summary>
        /// Expects a JSON array of bodies, e.g.
        /// [{"carroceria_codigo":1,"carroceria_descricao":"bau"}]. It returns true only when every
        /// item was inserted, and the table then holds exactly the incoming list.
        /// </summary>
        public bool updateCarroceria(string json)
        {
            string SQL = "";
            bool ret = false;
            try
            {
                var carroceria = JsonConvert.DeserializeObject<List<LANREDOR.Carroceria>>(json);
                // The snapshot must be taken before the delete below, because it is the only copy
                // used to rebuild the table when an insert fails.
                var anteriores = getAllCarrocerias();
                deleteAllCarroceria();
                for (int index = 0; index < carroceria.Count; index++)
                {
                    if (!InsertCarroceria(carroceria[index]))
                    {
                        // Restoring first and then throwing an exception with an empty message
                        // sends control to the catch, so the method logs and returns false.
                        restaurarCarrocerias(anteriores);
                        throw new Exception("");
                    }
                }
                ret = true;
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Opens and closes its own connection on each call and reports failure as false after
        /// logging, so the caller decides whether to roll back. OleDb binds the ? placeholders by
        /// position, so the parameters must be added in column order.
        /// </summary>
        private bool InsertCarroceria(LANREDOR.Carroceria car)
        {
            bool ret = true;
            string SQL = "";
            int linhasAfetadas = 0;
            try
            {
                SQL = "INSERT INTO tblDORROVO_Carroceria";
                SQL += " (carroceria_codigo";
                SQL += " , carroceria_descricao)";
                SQL += " VALUES(?,?)";
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("carroceria_codigo", OleDbType.Numeric, 18).Value = car.carroceria_codigo;
                // A null description makes ToUpper throw, which lands in the catch and yields
                // false.
                CM.Parameters.Add("carroceria_descricao", OleDbType.VarChar, 80).Value = car.carroceria_descricao.ToUpper().Trim();

                linhasAfetadas = CM.ExecuteNonQuery();

                if (linhasAfetadas == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR CARROCARIA .\nCM: " + JsonConvert.SerializeObject(CM.Parameters));
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace);
                ret = false;
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Always clears the table first. When the snapshot is null the table is left empty, and
        /// the results of the inserts here are not checked.
        /// </summary>
        private void restaurarCarrocerias(List<LANREDOR.Carroceria> anteriores)
        {
            deleteAllCarroceria();
            if (anteriores == null)
                return;
            foreach (var c in anteriores)
                InsertCarroceria(c);
        }

        /// <summary>
        /// Removes every row with no filter, and logs and returns false on error.
        /// </summary>
        private bool deleteAllCarroceria()
        {
            string SQL = "";
            bool ret = true;
            try
            {
                SQL = "DELETE FROM tblDORROVO_Carroceria";
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Carroceria).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }
        #endregion
    }
}
