/*
 * Reads and replaces the brand/model table tblDORROVO_MarcaModelo over OLE DB, and builds a report
 * of authenticated reports counted per brand/model. The lookups by description prefix and by code,
 * and the full listing, each call openConnection, fill a DataSet and copy its rows into
 * LANREDOR.MarcaModelo objects, then call closeConnection in finally. updateMarcaModelo rewrites
 * the whole table from a JSON list. It snapshots the current rows with getAllMarcaModelo, deletes
 * everything and inserts each new item; on a failure it empties the table again and reinserts the
 * snapshot. Each method catches its exceptions and reports failure through its return value: null,
 * false, 0 or an object carrying a result code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;


namespace TELRERA.VEICULO
{
    public class MarcaModelo : DataBase
    {
        /// <summary>
        ///Seleciona todas as MarcaModelo filtrando pela nome inicial de Marca/Modelo
        /// </summary>
        /// <param name="nome"></param>
        /// <returns></returns>
        public List<LANREDOR.MarcaModelo> getAllMarcaModeloByNome(string nome)
        {
            // Stays null unless the query returns at least one row, so callers get null both when
            // nothing matches and when the database call fails, because the catch resets it.
            List<LANREDOR.MarcaModelo> MMs = null;
            string sql = "";
            DataSet ds = new DataSet();

            try
            {
                sql = "SELECT marcaModelo_codigo";
                sql += " , marcaModelo_descricao";
                sql += " FROM tblDORROVO_MarcaModelo";
                // LTRIM makes the prefix match ignore leading spaces in the stored description.
                // The ? placeholder is positional in OLE DB, so the parameter name added below
                // plays no part in binding.
                sql += " WHERE LTRIM(marcaModelo_descricao) LIKE ?";
                sql += " ORDER BY marcaModelo_descricao";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                // The % wildcard turns nome into a prefix: for example "FI" becomes "FI%", which
                // matches "FIAT UNO" and also " FIORINO" once trimmed. An empty or null nome
                // becomes "%" and matches every row.
                CM.Parameters.AddWithValue("marcaModelo_descricao", nome + "%");
                DA = new OleDbDataAdapter(CM);
                // The rows go into a DataSet table named "MM", and the checks and the loop below
                // read it by that name.
                DA.Fill(ds, "MM");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                if (!ds.Tables.Contains("MM")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                // An empty result is thrown rather than returned as an empty list, so it is logged
                // in the catch and the method returns null.
                if (ds.Tables["MM"].Rows.Count == 0) throw new Exception("OPS! NENHUMA MARCA/MODELO ENCONTRADA NO DATA CENTER.");

                MMs = new List<LANREDOR.MarcaModelo>();

                for (int i = 0; i < ds.Tables["MM"].Rows.Count; i++)
                {
                    LANREDOR.MarcaModelo obj = new LANREDOR.MarcaModelo();

                    // Convert.ToInt64 throws on a DBNull code, and that also turns the whole
                    // result into null through the catch.
                    obj.marcaModelo_codigo = Convert.ToInt64(ds.Tables["MM"].Rows[i]["marcaModelo_codigo"]);
                    // Descriptions are upper-cased on the way out, so callers see capitals
                    // whatever case was stored.
                    obj.marcaModelo_descricao = ds.Tables["MM"].Rows[i]["marcaModelo_descricao"].ToString().ToUpper();

                    MMs.Add(obj);
                }

            }
            catch (Exception ex)
            {
                MMs = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace);
            }
            finally
            {
                // Runs on success and failure alike, after the catch has logged the error.
                closeConnection();
            }
            return MMs;
        }

        /// <summary>
        /// Atualiza a tabela marca/modelo quando há mudança no processo
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool updateMarcaModelo(string json)
        {
            string sql = "";
            bool retorno = false;
            // Snapshot of the table taken before the delete; only the catch uses it, to put the
            // old rows back.
            List<LANREDOR.MarcaModelo> anteriores = null;

            try
            {
                // Deserialization runs before anything is read or deleted, so malformed JSON fails
                // without touching the table. A JSON null gives a null list; MMs.Count then throws
                // after the delete, and the catch restores the snapshot.
                List<LANREDOR.MarcaModelo> MMs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LANREDOR.MarcaModelo>>(json);

                // getAllMarcaModelo returns null both on error and when the table is empty; in
                // either case the catch below skips the restore.
                anteriores = getAllMarcaModelo();

                // Clears the table so that the JSON list becomes its entire content instead of
                // being merged with the existing rows.
                deleteAllMarcaModelo();

                for (int i = 0; i < MMs.Count; i++)
                {
                    // InsertMarcaModelo logs its own failure and returns false. Throwing here
                    // jumps to the catch, which stops at the first failing item and starts the
                    // restore.
                    if (!InsertMarcaModelo(MMs[i])) throw new Exception("");
                }

                retorno = true;
            }

            catch (Exception ex)
            {
                // The table is emptied again, which drops any new rows inserted so far, and then
                // the snapshot is reinserted item by item. The results of these calls are not
                // checked, so a failed reinsert shows up only in InsertMarcaModelo's log.
                if (anteriores != null)
                {
                    deleteAllMarcaModelo();
                    foreach (LANREDOR.MarcaModelo item in anteriores)
                        InsertMarcaModelo(item);
                }
                retorno = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace);
            }
            finally
            {
            }
            return retorno;
        }

        /// <summary>
        /// INSERE OS DADOS QUE VIERAM NO JSON PARA A MARCA/MODELO
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        private bool InsertMarcaModelo(LANREDOR.MarcaModelo mm)
        {
            // Starts true and only the catch sets it to false, so any exception, including the
            // zero-row case below, yields false.
            bool retorno = true;
            string sql = "";
            int vAffected = 0;

            try
            {
                sql = "INSERT INTO tblDORROVO_MarcaModelo";
                sql += " (marcaModelo_codigo";
                sql += " , marcaModelo_descricao";
                sql += " , marcaModelo_dataCadastro)";
                // There are three positional placeholders, so the parameters below must be added
                // in this same column order.
                sql += " VALUES(?,?,?)";

                openConnection();
                CM = new System.Data.OleDb.OleDbCommand(sql, CN);

                // The parameter is declared as Numeric with size 18 and takes the long code from
                // the object.
                CM.Parameters.Add("marcaModelo_codigo", System.Data.OleDb.OleDbType.Numeric, 18).Value = mm.marcaModelo_codigo;
                // The description parameter is declared as VarChar with size 150.
                CM.Parameters.Add("marcaModelo_descricao", System.Data.OleDb.OleDbType.VarChar, 150).Value = mm.marcaModelo_descricao;
                // The registration date is always the current time, passed as a formatted string
                // on a parameter typed OleDbType.Date. When updateMarcaModelo restores rows, they
                // therefore get a new date instead of the one read by getAllMarcaModelo.
                CM.Parameters.Add("marcaModelo_dataCadastro", System.Data.OleDb.OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                
                vAffected = CM.ExecuteNonQuery();
                // Zero affected rows counts as a failure. The message carries the parameter
                // collection serialized to JSON so that the log shows the values sent.
                if (vAffected == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR MARCA/MODELO.\nCM: " + Newtonsoft.Json.JsonConvert.SerializeObject(CM.Parameters));
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VEICULO.MarcaModelo).Namespace);
                retorno = false;
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// DELETA TODOS OS REGISTROS DA TABELA MARCA/MODELO, EQUIVALENTE A UM RESET DA TABELA
        /// </summary>
        /// <returns></returns>
        private bool deleteAllMarcaModelo()
        {
            string sql = "";
            // True unless the DELETE throws; the affected count is ignored, so deleting from an
            // already empty table still returns true.
            bool retorno = true;

            try
            {

                sql = "DELETE FROM tblDORROVO_MarcaModelo";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.ExecuteNonQuery();

            }

            catch (Exception ex)
            {
                retorno = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// SELECIONA A MARCA/MODELO PARA O CÓDIGO INFORMADO PELO PARÂMETRO.
        /// </summary>
        /// <param name="codigoMarcaModelo"></param>
        /// <returns></returns>
        public LANREDOR.MarcaModelo getMarcaModeloByCodigo(long codigoMarcaModelo)
        {
            // On failure this is replaced by an empty object carrying codigoResultado -1110 and
            // the exception message, so when the method returns, the value is never null.
            LANREDOR.MarcaModelo MM = null;
            string sql = "";
            DataSet ds = new DataSet();

            try
            {
                sql = "SELECT marcaModelo_codigo";
                sql += " , marcaModelo_descricao";
                sql += " FROM tblDORROVO_MarcaModelo";
                // The code is concatenated into the SQL text instead of being bound as a
                // parameter, unlike the prefix search above.
                sql += " WHERE marcaModelo_codigo =" + codigoMarcaModelo.ToString();
                // Only row 0 is read below, so if several rows share the code, this ORDER BY
                // decides which one is returned.
                sql += " ORDER BY marcaModelo_descricao";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "MM");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                if (!ds.Tables.Contains("MM")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                // When nothing matches, the result is the -1110 object, with this message as
                // descricaoResultado.
                if (ds.Tables["MM"].Rows.Count == 0) throw new Exception("OPS! NENHUMA MARCA/MODELO ENCONTRADA NO DATA CENTER.");

              
                MM = new LANREDOR.MarcaModelo();

                MM.marcaModelo_codigo = Convert.ToInt64(ds.Tables["MM"].Rows[0]["marcaModelo_codigo"]);
                MM.marcaModelo_descricao = ds.Tables["MM"].Rows[0]["marcaModelo_descricao"].ToString().ToUpper();


            }
            catch (Exception ex)
            {
                MM = new LANREDOR.MarcaModelo();
                MM.codigoResultado = -1110;
                MM.descricaoResultado = ex.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return MM;
        }

        /// <summary>
        /// RETORNA TODAS AS MARCA/MODELO DO CADASTRO.
        /// </summary>
        /// <returns></returns>
        public List<LANREDOR.MarcaModelo> getAllMarcaModelo()
        {
            List<LANREDOR.MarcaModelo> MMs = null;
            string sql = "";
            DataSet ds = new DataSet();

            try
            {
                sql = "SELECT marcaModelo_codigo";
                sql += " ,marcaModelo_descricao";
                // marcaModelo_dataCadastro is selected only here, not in the other queries of this
                // class.
                sql += " ,marcaModelo_dataCadastro";
                sql += " FROM tblDORROVO_MarcaModelo";
                sql += " ORDER BY marcaModelo_descricao";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                DA = new OleDbDataAdapter(CM);

                // This method fills a table named "TBL" instead of "MM", and the checks below use
                // that name.
                DA.Fill(ds, "TBL");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                if (!ds.Tables.Contains("TBL")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR MARCA/MODELO NO DATA CENTER.");
                // An empty table makes the method return null, the same as an error;
                // updateMarcaModelo therefore skips its restore in both cases.
                if (ds.Tables["TBL"].Rows.Count == 0) throw new Exception("OPS! NENHUMA MARCA/MODELO ENCONTRADA NO DATA CENTER.");


                // Mapping rows to objects is left to ClsUtil.DataTableToList; unlike the other
                // readers in this class, no upper-casing is applied.
                MMs = ECVMAXWS_UTIL.ClsUtil.DataTableToList<LANREDOR.MarcaModelo>(ds.Tables["TBL"]);


            }
            catch (Exception ex)
            {
                MMs = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return MMs;
        }




        /// <summary>
        /// OBTÉM TODOS OS RESULTADOS DE MARCA/MODELO
        /// </summary>
        /// <returns></returns>
        public List<LANREDOR.RelatorioMarcaModelo> GetAllMarcaModeloByFiltro(LANREDOR.FiltroLaudosEmitidosWeb filtroLaudosEmitidosWeb)

        {
            // Builds a single aggregated query from two branches joined by UNION ALL, one over
            // tblDORROVO_LaudoSISCSV and one over tblDORROVO_LaudoTO. Each branch lists every
            // brand/model that has an authenticated report in the date range, with three
            // correlated counts split by status. The outer SELECT then adds up the two branches
            // per code and description.
            string sql = "";
            DataSet ds = null;
            List<LANREDOR.RelatorioMarcaModelo> RelatoriosMM = null;

            try
            {

                // Status 'N' is summed into totalConforme, 'I' into totalNaoConforme and 'IA' into
                // totalBloqueado; rows with any other status are not counted in any column.
                sql = "SELECT marcaModelo_codigo,marcaModelo_descricao, SUM(CONFORME) AS totalConforme ,SUM(NAOCONFORME) AS totalNaoConforme,SUM(BLOQUEADO) AS totalBloqueado FROM ( ";
                // The join yields one row per matching report, and DISTINCT collapses these to one
                // row per brand/model. Without it, the outer SUM would multiply each count by the
                // number of reports.
                sql += " (SELECT DISTINCT tblDORROVO_MarcaModelo.marcaModelo_codigo";
                sql += " , tblDORROVO_MarcaModelo.marcaModelo_descricao";
                sql += " , (SELECT COUNT(tblDORROVO_LaudoSISCSV.laudoSISCSV_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoSISCSV ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";
                // Dates are compared as text. CONVERT style 121 gives 'yyyy-mm-dd hh:mi:ss.mmm',
                // and CHAR(10) keeps only the 'yyyy-mm-dd' part, which matches the format of the
                // bounds, so BETWEEN includes both whole days. If a filter date cannot be parsed,
                // Convert.ToDateTime throws and the method returns null.
                sql += " AND  CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV." + "laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_status = 'N'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS CONFORME";
                sql += " ,(SELECT COUNT(tblDORROVO_LaudoSISCSV.laudoSISCSV_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoSISCSV ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";
                sql += " AND  CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV." + "laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_status = 'I'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS NAOCONFORME";
                sql += " ,(SELECT COUNT(tblDORROVO_LaudoSISCSV.laudoSISCSV_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoSISCSV ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";
                sql += " AND  CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV." + "laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_status = 'IA'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS BLOQUEADO";
                sql += " FROM tblDORROVO_MarcaModelo";
                sql += " INNER JOIN tblDORROVO_Veiculo ON tblDORROVO_MarcaModelo.marcaModelo_codigo = tblDORROVO_Veiculo.marcaModelo_codigo";
                sql += " INNER JOIN tblDORROVO_LaudoSISCSV ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";
                // The trailing parenthesis closes the first branch before UNION ALL.
                sql += " AND CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro  ,121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "')";
                sql += " UNION ALL";
                sql += " SELECT DISTINCT tblDORROVO_MarcaModelo.marcaModelo_codigo";
                sql += " , tblDORROVO_MarcaModelo.marcaModelo_descricao";
                sql += " ,(SELECT COUNT(tblDORROVO_LaudoTO.laudoTO_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                sql += " AND CONVERT(CHAR(10), tblDORROVO_LaudoTO." + "laudoTO_dataCadastro  ,121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoTO.laudoTO_status = 'N'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS CONFORME";
                sql += " ,(SELECT COUNT(tblDORROVO_LaudoTO.laudoTO_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                sql += " AND  CONVERT(CHAR(10), tblDORROVO_LaudoTO." + "laudoTO_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoTO.laudoTO_status = 'I'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS NAOCONFORME";
                sql += " ,(SELECT COUNT(tblDORROVO_LaudoTO.laudoTO_id)";
                sql += " FROM tblDORROVO_Veiculo";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                sql += " AND  CONVERT(CHAR(10), tblDORROVO_LaudoTO." + "laudoTO_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                sql += " AND tblDORROVO_LaudoTO.laudoTO_status = 'IA'";
                sql += " AND tblDORROVO_Veiculo.marcaModelo_codigo = tblDORROVO_MarcaModelo.marcaModelo_codigo) AS BLOQUEADO";
                sql += " FROM tblDORROVO_MarcaModelo";
                sql += " INNER JOIN tblDORROVO_Veiculo ON tblDORROVO_MarcaModelo.marcaModelo_codigo = tblDORROVO_Veiculo.marcaModelo_codigo";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                sql += " AND CONVERT(CHAR(10), tblDORROVO_LaudoTO.laudoTO_dataCadastro  ,121) BETWEEN '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtroLaudosEmitidosWeb.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                // The derived table gets the alias MARCA so that the outer GROUP BY can run over
                // it.
                sql += " ) AS MARCA";
                sql += " GROUP BY marcaModelo_codigo,marcaModelo_descricao";
                sql += " ORDER BY marcaModelo_descricao";

                // select receives the finished SQL text, and the loop below reads its rows from a
                // table named "TBL".
                ds = select(sql);

                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                RelatoriosMM = new List<LANREDOR.RelatorioMarcaModelo>();

                // Each row is handed to ClsUtil.ToObject, carrying the column aliases chosen in
                // the query.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    RelatoriosMM.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.RelatorioMarcaModelo>(ds.Tables["TBL"].Rows[i]));
                }
          
            }
            catch (Exception)
            {
                // Unlike the other methods in this class, the exception is not logged; any failure
                // simply returns null.
                RelatoriosMM = null;
            }
           
            return RelatoriosMM;
        }

        

        /// <summary>
        /// Counts the authenticated reports of one brand/model across both report tables within a
        /// date range and returns the sum, or 0 on any error. An empty status counts every status
        /// except 'D' and 'C'; any other value counts only that status. dataI and dataF are
        /// compared as text against the 'yyyy-mm-dd' prefix of the stored dates.
        /// </summary>
        private long GetTotalByMarcaModeloCodigo(long marcaModelo_codigo, string dataI, string dataF,string status)
        {
            string sql = "";
            DataSet ds = new DataSet();
            long retorno = 0;

            try
            {
                sql = "SELECT SUM (TOTAL) AS TOTAL FROM (";
                sql += " SELECT COUNT(tblDORROVO_LaudoSISCSV.laudoSISCSV_id) AS TOTAL";
                sql += " FROM tblDORROVO_Veiculo ";
                sql += " INNER JOIN tblDORROVO_LaudoSISCSV ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql += " WHERE tblDORROVO_Veiculo.marcaModelo_codigo =  " + marcaModelo_codigo.ToString();
                sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";

                // Choosing between NOT IN and IN(?) changes the number of placeholders per branch:
                // 2 with an empty status and 3 otherwise. The parameter loop below mirrors this.
                if(status =="")
                    sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_status NOT IN('D','C')";
                else
                    sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_status IN(?)";

                sql += " AND CONVERT(CHAR(10),tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro,121) BETWEEN ? AND ?";
                sql += " UNION ALL";
                sql += " SELECT COUNT(tblDORROVO_LaudoTO.laudoTO_id) AS TOTAL";
                sql += " FROM tblDORROVO_Veiculo ";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql += " WHERE tblDORROVO_Veiculo.marcaModelo_codigo =  " + marcaModelo_codigo.ToString();
                sql += " AND tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                if (status == "")
                    sql += " AND tblDORROVO_LaudoTO.laudoTO_status NOT IN('D','C')";
                else
                    sql += " AND tblDORROVO_LaudoTO.laudoTO_status IN(?)";
                sql += " AND CONVERT(CHAR(10),tblDORROVO_LaudoTO.laudoTO_dataCadastro,121) BETWEEN ? AND ?";
                sql += " ) AS TOTAL";
        

                openConnection();
                CM = new OleDbCommand(sql, CN);

                // OLE DB binds ? by position, so each pass adds one branch's parameters in the
                // order they appear: the status if there is one, then the start date, then the end
                // date. The first pass covers the SISCSV branch and the second the TO branch,
                // which gives 6 parameters with a status and 4 without.
                for (int i = 0; i < 2; i++)
                {
                    if (status != "") CM.Parameters.AddWithValue("status" + i.ToString(), status);
                    CM.Parameters.AddWithValue("dataI" + i.ToString(), dataI);
                    CM.Parameters.AddWithValue("dataF" + i.ToString(), dataF);
                }

                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "TBL");

                if (!ds.Tables.Contains("TBL")) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                // The outer SUM returns a single row: for example, 3 reports in the first table
                // and 2 in the second give TOTAL 5.
                retorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["TOTAL"].ToString());

          
            }
            catch (Exception)
            {
                // Nothing is logged here, and 0 is returned both on failure and for a real zero
                // count.
                retorno = 0;
            }
            finally
            {
                closeConnection();
            }

            return retorno;
        }
    }
}
