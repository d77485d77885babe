/*
 * Reads and replaces the vehicle type table tblDORROVO_TipoVeiculo. Reads go through select and
 * copy rows from its "TBL" table into LANREDOR.TipoVeiculo objects with upper-cased descriptions.
 * updateTipo rewrites the whole table from a JSON list: it snapshots the current rows, deletes
 * them all and inserts the new ones, and on failure empties the table again and reinserts the
 * snapshot. Failures are logged and returned as null, false or an object carrying a result code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace TELRERA.VEICULO
{
    public class Tipo : DataBase
    {
        /// <summary>
        /// OBTÉM UMA LISTA DE TODOS OS TIPOS DE VEICULO
        /// </summary>
        /// <returns></returns>
        public List<LANREDOR.TipoVeiculo> getAllTiposVeiculo()
        {
            // Stays null when select returns null. If a row fails to convert partway through, the
            // catch only logs, so the list built up to that row is returned. If select returns a
            // table with no rows, the result is an empty list.
            List<LANREDOR.TipoVeiculo> tipos_lista = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT tipoVeiculo_id";
                sql += " ,tipoveiculo_codigo";
                sql += " ,classificacaoVeiculo_codigo";
                sql += " ,tipoVeiculo_descricao";
                sql += " FROM tblDORROVO_TipoVeiculo";
                sql += " ORDER BY tipoVeiculo_descricao";

                ds = select(sql);

                if (ds == null) return tipos_lista;

                tipos_lista = new List<LANREDOR.TipoVeiculo>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.TipoVeiculo tipo = new LANREDOR.TipoVeiculo();
                    // tipoVeiculo_id is read here, but InsertTipoVeiculo does not include it in
                    // its column list.
                    tipo.tipoveiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoveiculo_codigo"]);
                    tipo.tipoVeiculo_descricao = ds.Tables["TBL"].Rows[i]["tipoVeiculo_descricao"].ToString().ToUpper();
                    tipo.classificacaoVeiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["classificacaoVeiculo_codigo"]);
                    tipo.tipoVeiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoVeiculo_id"]);
                    tipos_lista.Add(tipo);
                }
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Tipo).Namespace);
            }

            return tipos_lista;
        }

        /// <summary>
        /// REALIZA O UPDATE DA TABELA DE TIPOS DE VEICULO
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool updateTipo(string json)
        {
            string sql = "";
            bool retorno = false;
            List<LANREDOR.TipoVeiculo> anteriores = null;

            try
            {
                List<LANREDOR.TipoVeiculo> tipoVeiculo_lista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LANREDOR.TipoVeiculo>>(json);

                // Null when select returned null; the catch then skips the restore.
                anteriores = getAllTiposVeiculo();

                // Unlike the brand/model update, a failed delete aborts here before any insert is
                // attempted.
                if (!deleteAllTipos()) throw new Exception("");

                for (int i = 0; i < tipoVeiculo_lista.Count; i++)
                {
                    // InsertTipoVeiculo returns false on failure, and throwing here stops the loop
                    // at the first failing item and moves to the restore.
                    if (!InsertTipoVeiculo(tipoVeiculo_lista[i])) throw new Exception("");
                }

                retorno = true;
            }

            catch (Exception ex)
            {
                // && short-circuits, so with a null snapshot the table is not emptied again. With
                // a snapshot, the restore runs only if the second delete succeeds; the reinserts
                // are not checked.
                if (anteriores != null && deleteAllTipos())
                {
                    foreach (LANREDOR.TipoVeiculo item in anteriores)
                        InsertTipoVeiculo(item);
                }
                retorno = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Especie).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// INSERE OS DADOS QUE VIERAM NO JSON PARA A TABELA DE TIPOS DE VEICULO
        /// </summary>
        /// <param name="tv"></param>
        /// <returns></returns>
        private bool InsertTipoVeiculo(LANREDOR.TipoVeiculo tv)
        {
            // True unless an exception occurs, including the zero-row case below.
            bool retorno = true;
            string sql = "";
            int vAffected = 0;

            try
            {
                sql = "INSERT INTO tblDORROVO_TipoVeiculo";
                sql += " (tipoveiculo_codigo";
                sql += " , classificacaoVeiculo_codigo";
                sql += " , tipoVeiculo_descricao";
                sql += " , tipoVeiculo_dataCadastro)";
                // Four positional placeholders, which must match the order of the parameters added
                // below.
                sql += " VALUES(?,?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);

                CM.Parameters.Add("tipoveiculo_codigo", System.Data.OleDb.OleDbType.Numeric, 18).Value = tv.tipoveiculo_codigo;
                CM.Parameters.Add("classificacaoVeiculo_codigo", System.Data.OleDb.OleDbType.Numeric, 18).Value = tv.classificacaoVeiculo_codigo;
                // The description is upper-cased and trimmed before it is saved; a null
                // description throws here, and the insert returns false.
                CM.Parameters.Add("tipoVeiculo_descricao", System.Data.OleDb.OleDbType.VarChar, 100).Value = tv.tipoVeiculo_descricao.ToUpper().Trim();
                // The registration date is always the current time, so restored rows lose their
                // earlier date.
                CM.Parameters.Add("tipoVeiculo_dataCadastro", System.Data.OleDb.OleDbType.Date).Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                vAffected = CM.ExecuteNonQuery();
                if (vAffected == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR TIPO VEICULO .\nCM: " + Newtonsoft.Json.JsonConvert.SerializeObject(CM.Parameters));
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VEICULO.Tipo).Namespace);
                retorno = false;
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// DELETA TODOS OS REGISTROS, EQUIVALENTE A UM RESET DA TABELA
        /// </summary>
        /// <returns></returns>
        private bool deleteAllTipos()
        {
            string sql = "";
            // True unless the DELETE throws; the affected count is ignored.
            bool retorno = true;

            try
            {

                sql = "DELETE FROM tblDORROVO_TipoVeiculo";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.ExecuteNonQuery();

            }

            catch (Exception ex)
            {
                retorno = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Especie).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        public LANREDOR.TipoVeiculo getTipoVeiculoByCodigo(long codigo)
        {
            // When the method returns, the value is never null: on error it is an empty
            // TipoVeiculo with codigoResultado -2012 and the exception message.
            LANREDOR.TipoVeiculo tipo = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT tipoVeiculo_id";
                sql += " ,tipoveiculo_codigo";
                sql += " ,classificacaoVeiculo_codigo";
                sql += " ,tipoVeiculo_descricao";
                sql += " FROM tblDORROVO_TipoVeiculo";
                // Only row 0 is read below, so when several rows share the code, this ORDER BY
                // decides which one is returned.
                sql += " WHERE tipoveiculo_codigo = " + codigo.ToString();
                sql += " ORDER BY tipoVeiculo_descricao";

                ds = select(sql);

                // Only a null DataSet produces this not-found message. If select returns an empty
                // table instead, Rows[0] throws, and that exception's message ends up in
                // descricaoResultado.
                if (ds == null) throw new Exception("OPS! NENHUM TIPO DE VEÍCULO ENCONTRADO PARA O CÓDIGO INFORMADO.");

                tipo = new LANREDOR.TipoVeiculo();
                tipo.tipoveiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoveiculo_codigo"]);
                tipo.tipoVeiculo_descricao = ds.Tables["TBL"].Rows[0]["tipoVeiculo_descricao"].ToString().ToUpper();
                tipo.classificacaoVeiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["classificacaoVeiculo_codigo"]);
                tipo.tipoVeiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVeiculo_id"]);
            }
            catch (Exception ex)
            {
                tipo = new LANREDOR.TipoVeiculo();
                tipo.codigoResultado = -2012;
                tipo.descricaoResultado = ex.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Tipo).Namespace);
            }

            return tipo;
        }
    }
}
