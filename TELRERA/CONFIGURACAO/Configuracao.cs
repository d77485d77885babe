/*
 * Persists each company's general configuration rows in tblDORROVO_ConfiguracaoGeral, using the
 * connection helpers inherited from DataBase. SalvarConfiguracoesGerais replaces a company's rows
 * all at once. It first snapshots the current rows with GetAllConfiguracaoGeralByEmpresaId, then
 * deletes them and inserts each new row. On any failure it deletes again and re-inserts the
 * snapshot. Reads go through the inherited select helper, whose rows the code reads from a table
 * named TBL. Writes open the shared connection, build the shared CM command on CN, and close the
 * connection in a finally block. Errors are logged through Err.LogError and come back to callers
 * as false or null results instead of exceptions.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;

namespace TELRERA.CONFIGURACAO
{
    /// <summary>
    /// Every write assigns a new OleDbCommand to the single inherited CM field and runs it on the
    /// inherited CN connection. Each call therefore replaces the command the previous one left
    /// there.
    /// </summary>
    public class Configuracao : DataBase
    {
        /// <summary>
        /// Replaces every configuration row of the company named by the first list element. Each
        /// element is inserted exactly as given, so all elements are expected to carry that same
        /// empresa_id. Returns true only when the delete-and-insert pass ends without an exception.
        /// Otherwise it restores the snapshot taken before the delete and returns false.
        /// DeleteAllConfiguracoesByEmpresaId logs and swallows its own errors, so a failed delete
        /// does not stop the inserts that follow it.
        /// </summary>
        public bool SalvarConfiguracoesGerais(List<ConfiguracaoGeral> _configuracoes)
        {
            bool retorno = true;
            // Holds the rows read before the delete. It stays null when the exception comes before
            // the snapshot is taken, or when the read itself returned null. In both cases the
            // catch block skips the restore.
            List<ConfiguracaoGeral> anteriores = null;

            try
            {
                // A null list is thrown into the local catch, so the caller only sees false and a
                // logged error. An empty list fails one step later, when the snapshot line indexes
                // _configuracoes[0]. That ArgumentOutOfRangeException also lands in the catch
                // before anything is deleted.
                if (_configuracoes == null)
                    throw new Exception("OPS! A LISTA DE CONFIGURAÇÕES NÂO PODE SER NULA.");

                // Guardar dados atuais para restaurar em caso de erro
                anteriores = this.GetAllConfiguracaoGeralByEmpresaId(_configuracoes[0].empresa_id);

                // Deleting first keeps the table from holding old and new rows for the same
                // company at once. The insert loop below then writes the complete new set.
                this.DeleteAllConfiguracoesByEmpresaId(_configuracoes[0].empresa_id);

                // Stops at the first insert that reports false. Rows inserted before it are
                // removed again by the restore in the catch block. Example: with three items where
                // the second fails, one new row exists when the exception is raised, and the catch
                // deletes it before re-inserting the snapshot.
                for (int i = 0; i < _configuracoes.Count; i++)
                {
                    // InsertConfiguracaoGeral reports failure as false instead of throwing.
                    // Turning that false into an exception is what routes control to the rollback
                    // in the catch block.
                    if (!this.InsertConfiguracaoGeral(_configuracoes[i]))
                        throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR CONFIGURAÇÂO GERAL NO DATACENTER.");
                }
            }
            catch (Exception ex)
            {
                // The restore runs only when a snapshot was read. It deletes whatever partial rows
                // the failed pass left, then re-inserts the old rows one by one and ignores each
                // insert's result. A failure during the restore is therefore only logged inside
                // InsertConfiguracaoGeral. The insert omits configuracaoGeral_id, so restored rows
                // take whatever id the database assigns.
                if (anteriores != null)
                {
                    // Indexing _configuracoes[0] is valid here, because a non-null snapshot means
                    // the list was already indexed successfully before the snapshot was taken.
                    this.DeleteAllConfiguracoesByEmpresaId(_configuracoes[0].empresa_id);
                    foreach (ConfiguracaoGeral item in anteriores)
                        this.InsertConfiguracaoGeral(item);
                }
                retorno = false;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Reads every configuration row of the company and maps each DataRow to a
        /// ConfiguracaoGeral with ClsUtil.ToObject. Returns null, after logging, on a null DataSet
        /// or any exception. If the TBL table comes back with no rows, the loop adds nothing and an
        /// empty list is returned.
        /// </summary>
        public List<ConfiguracaoGeral> GetAllConfiguracaoGeralByEmpresaId(long empresa_id)
        {
            List<ConfiguracaoGeral> retorno = null;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                // The selected columns are the ones InsertConfiguracaoGeral writes, plus
                // configuracaoGeral_id. A new column therefore has to be added to both queries and
                // to the parameter list.
                query = "SELECT configuracaoGeral_id";
                query += " , empresa_id";
                query += " , configuracaoGeral_projeto";
                query += " , configuracaoGeral_MesaAnalise";
                query += " , configuracaoGeral_OrdemServico";
                query += " , configuracaoGeral_tipoSISECV";
                query += " , configuracaoGeral_tipoTO";
                query += " , configuracaoGeral_tipoDF";
                query += " , configuracaoGeral_tipoConsultaOS";
                query += " , configuracaoGeral_grantType";
                query += " , configuracaoGeral_userName";
                query += " , configuracaoGeral_passwordDF";
                query += " , configuracaoGeral_clientID";
                query += " , configuracaoGeral_ClientSecret";
                query += " , configuracaoGeral_validarBoletoAlianca";
                query += " , configuracaoGeral_tokenEmpresa";
                query += " , configuracaoGeral_tipoSP";
                query += " , configuracaoGeral_distancia";
                query += " , configuracaoGeral_videoFixa";
                query += " , configuracaoGeral_videoMovel";
                query += " , configuracaoGeral_biometriaFixa";
                query += " , configuracaoGeral_biometriaMovel";
                query += " , configuracaoGeral_exigirfacialfinal";
                query += " , configuracaoGeral_leveminimo";
                query += " , configuracaoGeral_levemaximo";
                query += " , configuracaoGeral_pesadominimo";
                query += " , configuracaoGeral_pesadomaximo";
                query += " , configuracaoGeral_exibirpanoramica";
                // empresa_id is a long, so it is appended to the query text as plain digits.
                query += " FROM tblDORROVO_ConfiguracaoGeral WHERE empresa_id = " + empresa_id;

                // select is the inherited helper. A null DataSet is treated as no configuration
                // found and raised into the catch, which returns null.
                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! NENHUMA CONFIGURAÇÃO ENCONTRADA NO DATA CENTER.");

                retorno = new List<ConfiguracaoGeral>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    // ToObject copies the row's columns onto the ConfiguracaoGeral members. The
                    // mapping rules live in ClsUtil.
                    retorno.Add(ClsUtil.ToObject<ConfiguracaoGeral>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                retorno = null;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Inserts one configuration row using positional OleDb parameters. Returns false, after
        /// logging, when execution throws or affects no rows. It opens the connection itself and
        /// closes it in finally, which is why SalvarConfiguracoesGerais can call it once per item
        /// in a loop.
        /// </summary>
        private bool InsertConfiguracaoGeral(ConfiguracaoGeral configuracaoGeral)
        {
            bool retorno = true;
            string query = "";
            int exec = 0;

            try
            {
                query = "INSERT INTO tblDORROVO_ConfiguracaoGeral";
                query += " (empresa_id";
                query += " , configuracaoGeral_projeto";
                query += " , configuracaoGeral_MesaAnalise";
                query += " , configuracaoGeral_OrdemServico";
                query += " , configuracaoGeral_tipoSISECV";
                query += " , configuracaoGeral_tipoTO";
                query += " , configuracaoGeral_tipoDF";
                query += " , configuracaoGeral_tipoConsultaOS";
                query += " , configuracaoGeral_grantType";
                query += " , configuracaoGeral_userName";
                query += " , configuracaoGeral_passwordDF";
                query += " , configuracaoGeral_clientID";
                query += " , configuracaoGeral_ClientSecret";
                query += " , configuracaoGeral_validarBoletoAlianca";
                query += " , configuracaoGeral_tokenEmpresa";
                query += " , configuracaoGeral_tipoSP";
                query += " , configuracaoGeral_distancia";
                query += " , configuracaoGeral_videoFixa";
                query += " , configuracaoGeral_videoMovel";
                query += " , configuracaoGeral_biometriaFixa";
                query += " , configuracaoGeral_biometriaMovel";
                query += " , configuracaoGeral_exigirfacialfinal";
                query += " , configuracaoGeral_leveminimo";
                query += " , configuracaoGeral_levemaximo";
                query += " , configuracaoGeral_pesadominimo";
                query += " , configuracaoGeral_pesadomaximo";
                query += " , configuracaoGeral_exibirpanoramica";
                query += ")";
                // OleDb binds each ? placeholder by position, not by name. The 27 placeholders
                // must stay in the same order as the 27 columns above and the 27 Parameters.Add
                // calls below. The parameter names only label the parameters.
                query += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";

                this.openConnection();

                CM = new System.Data.OleDb.OleDbCommand(query, this.CN);
                // empresa_id is bound as Numeric with size 18, and the string values are bound as
                // VarChar with the declared sizes 3, 50 and 150.
                CM.Parameters.Add("empresa_id", System.Data.OleDb.OleDbType.Numeric, 18).Value = configuracaoGeral.empresa_id;
                CM.Parameters.Add("configuracaoGeral_projeto", System.Data.OleDb.OleDbType.VarChar, 3).Value = configuracaoGeral.configuracaoGeral_projeto;
                CM.Parameters.Add("configuracaoGeral_MesaAnalise", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_MesaAnalise;
                CM.Parameters.Add("configuracaoGeral_OrdemServico", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_OrdemServico;
                CM.Parameters.Add("configuracaoGeral_tipoSISECV", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_tipoSISECV;
                CM.Parameters.Add("configuracaoGeral_tipoTO", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_tipoTO;
                CM.Parameters.Add("configuracaoGeral_tipoDF", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_tipoDF;
                CM.Parameters.Add("configuracaoGeral_tipoConsultaOS", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_tipoConsultaOS;
                CM.Parameters.Add("configuracaoGeral_grantType", System.Data.OleDb.OleDbType.VarChar, 50).Value = configuracaoGeral.configuracaoGeral_grantType;
                CM.Parameters.Add("configuracaoGeral_userName", System.Data.OleDb.OleDbType.VarChar, 50).Value = configuracaoGeral.configuracaoGeral_userName;
                CM.Parameters.Add("configuracaoGeral_passwordDF", System.Data.OleDb.OleDbType.VarChar, 50).Value = configuracaoGeral.configuracaoGeral_passwordDF;
                CM.Parameters.Add("configuracaoGeral_clientID", System.Data.OleDb.OleDbType.VarChar, 50).Value = configuracaoGeral.configuracaoGeral_clientID;
                CM.Parameters.Add("configuracaoGeral_ClientSecret", System.Data.OleDb.OleDbType.VarChar, 50).Value = configuracaoGeral.configuracaoGeral_ClientSecret;
                CM.Parameters.Add("configuracaoGeral_validarBoletoAlianca", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_validarBoletoAlianca;
                CM.Parameters.Add("configuracaoGeral_tokenEmpresa", System.Data.OleDb.OleDbType.VarChar, 150).Value = configuracaoGeral.configuracaoGeral_tokenEmpresa;
                CM.Parameters.Add("configuracaoGeral_tipoSP", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_tipoSP;
                CM.Parameters.Add("configuracaoGeral_distancia", System.Data.OleDb.OleDbType.Numeric).Value = configuracaoGeral.configuracaoGeral_distancia;

                CM.Parameters.Add("configuracaoGeral_videoFixa", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_videoFixa;
                CM.Parameters.Add("configuracaoGeral_videoMovel", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_videoMovel;
                CM.Parameters.Add("configuracaoGeral_biometriaFixa", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_biometriaFixa;
                CM.Parameters.Add("configuracaoGeral_biometriaMovel", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_biometriaMovel;
                CM.Parameters.Add("configuracaoGeral_exigirfacialfinal", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_exigirfacialfinal;
                CM.Parameters.Add("configuracaoGeral_leveminimo", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_leveminimo;
                CM.Parameters.Add("configuracaoGeral_levemaximo", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_levemaximo;
                CM.Parameters.Add("configuracaoGeral_pesadominimo", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_pesadominimo;
                CM.Parameters.Add("configuracaoGeral_pesadomaximo", System.Data.OleDb.OleDbType.Integer).Value = configuracaoGeral.configuracaoGeral_pesadomaximo;
                CM.Parameters.Add("configuracaoGeral_exibirpanoramica", System.Data.OleDb.OleDbType.Boolean).Value = configuracaoGeral.configuracaoGeral_exibirpanoramica;

                exec = CM.ExecuteNonQuery();
                // ExecuteNonQuery returns the number of affected rows. A result of 0 means nothing
                // was inserted, and it is turned into an exception that carries the company id, so
                // the catch logs it and returns false.
                if (exec == 0)
                    throw new Exception("ERRO AO SALVAR CONFIGURACAO.\nempresa_id: " + configuracaoGeral.empresa_id);

            }
            catch (Exception ex)
            {
                retorno = false;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace);
            }
            finally
            {
                // Runs on success and failure alike, so each insert leaves the shared connection
                // closed for the next call.
                this.closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Removes every configuration row of the company. Errors are logged and swallowed, so
        /// callers cannot tell whether the delete ran. A company with no rows simply affects zero
        /// rows.
        /// </summary>
        private void DeleteAllConfiguracoesByEmpresaId(long empresa_id)
        {
            string query = "";

            try
            {
                query = "DELETE FROM tblDORROVO_ConfiguracaoGeral WHERE empresa_id = " + empresa_id;

                this.openConnection();

                CM = new System.Data.OleDb.OleDbCommand(query, this.CN);

                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace);
            }
            finally
            {
                this.closeConnection();
            }
        }

        /// <summary>
        /// Reports whether configuracaoGeral_MesaAnalise is non-zero in the company's first
        /// configuration row. Any failure yields false without logging, including a null DataSet,
        /// no rows, or a null or non-numeric value. Example: a stored 2 gives true and a stored 0
        /// gives false.
        /// </summary>
        public bool VerificaMesaAnalise(long empresa_id)
        {
            bool retorno = true;
            string query = "";
            System.Data.DataSet ds = null;

            try
            {
                query = "SELECT configuracaoGeral_MesaAnalise";
                query += " FROM tblDORROVO_ConfiguracaoGeral WHERE empresa_id = " + empresa_id;

                ds = select(query);
                if (ds == null)
                    throw new Exception("OPS! NENHUMA CONFIGURAÇÃO ENCONTRADA NO DATA CENTER.");

                // Only Rows[0] is read and the query has no ORDER BY. If the company has several
                // configuration rows, the value comes from whichever row the database returns
                // first. A DBNull value makes Convert.ToInt32 throw, and the catch then returns
                // false.
                retorno = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["configuracaoGeral_MesaAnalise"]) == 0 ? false : true;
            }
            catch (Exception)
            {
                retorno = false;
            }

            return retorno;
        }            
    }
}
