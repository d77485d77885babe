/*
 * Stores and reads per-laudo Detrannet result data (process number and year, an observation and
 * six boolean flags) in two tables, tblECVMAX_DadosDetrannetLaudo and
 * tblECVMAX_DadosDetrannetLaudoTO, through the CN connection and CM command it inherits from
 * DataBase. The save methods come in pairs that differ mainly in taking LaudoEmitido or
 * LaudoEmitidoMobile. Each pair opens the connection, builds a ten-placeholder INSERT, binds the
 * same ten values in column order, treats zero affected rows as failure and closes the connection
 * in finally. The TO and SISCSV pairs first open a transaction and call a private delete helper on
 * it, so existing rows for the laudo are replaced, and commit only after the insert. The two
 * getters select by idLaudo and map the first row to a DadosDetrannetLaudo, reporting failure
 * inside the returned object; every catch block in the class logs through ERROR.Err.LogError and
 * none rethrows.
 */
using System;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ERROR = ECVMAXWS_UTIL.ERROR;
using System.Data.OleDb;
using System.Data;

namespace TELRERA.DETRANNET
{
    /// <summary>
    /// CM is a shared field reassigned by every save and delete call, so after any call it holds
    /// the last command that call built.
    /// </summary>
    public class DetranNet : DataBase
    {
        /// <summary>
        /// Inserts one row into tblECVMAX_DadosDetrannetLaudo with no transaction and without
        /// deleting earlier rows for the same idLaudo. Returns true when the insert affects at
        /// least one row. Returns false after any exception, which is logged instead of propagated.
        /// </summary>
        public bool salvarDadosDetrannet(LaudoEmitido laudo)
        {
            // Starts as true and only the catch block sets it to false, so reaching the return
            // without an exception means success.
            bool retorno = true;
            string cmdSql;
            int linhas = 0;

            try
            {
                // The column list here and the VALUES placeholders must stay the same length and
                // order, because OleDb binds parameters by position.
                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudo";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                // There is one "?" per listed column. OleDb ignores the parameter names and fills
                // the markers in the order the parameters are added to CM.Parameters.
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                // Opened before the command is created because the OleDbCommand is built on CN.
                // The finally block calls closeConnection whether the insert succeeds or not.
                openConnection();
                CM = new OleDbCommand(cmdSql, CN);

                // The parameter order mirrors the column list: idLaudo, then the process number
                // and year from inicialProprietario, then the observation and six flags from
                // resultado. Moving any Add call shifts every later value into the wrong column.
                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                // An empty anoProcesso is replaced by the string "2021" before binding. Any other
                // value, including null, passes through unchanged. For example, "" becomes "2021"
                // and "2019" stays "2019".
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso == "" ? "2021" : laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                // The six resultado flags are bound as OleDbType.Boolean in the same order as the
                // last six columns.
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                // ExecuteNonQuery returns the affected row count. An insert reporting 0 is turned
                // into an exception, so the catch block logs it and the method returns false.
                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET.");
            }
            catch (Exception ex)
            {
                // Failures in opening the connection, binding, executing or the zero-row check all
                // end here. Nothing is rethrown, so callers learn of failure only through the
                // returned bool.
                retorno = false;
                // Logs the exception with the current method's name, read through reflection, and
                // the DetranNet namespace as context.
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                // Called on both the success and the failure path, including when openConnection
                // itself threw.
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Same insert as salvarDadosDetrannet, including the "2021" substitution for an empty
        /// year, but it reads from a LaudoEmitidoMobile. Keep the two bodies aligned so both
        /// sources write identical rows.
        /// </summary>
        public bool salvarDadosDetrannetMobile(LaudoEmitidoMobile laudo)
        {
            bool retorno = true;
            string cmdSql;
            int linhas = 0;

            try
            {
                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudo";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(cmdSql, CN);

                // LaudoEmitidoMobile is read through the same laudo, inicialProprietario and
                // resultado paths as LaudoEmitido, so these bindings match the desktop method one
                // for one.
                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso == "" ? "2021" : laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                // A zero row count raises the same message as the desktop method, so the logged
                // method name is what tells the two apart.
                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET.");
            }
            catch (Exception ex)
            {
                retorno = false;
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Replaces the laudo's row in tblECVMAX_DadosDetrannetLaudoTO inside one transaction: it
        /// deletes every row with this idLaudo, inserts the new one and commits. If a later step
        /// throws, the rollback also undoes the delete, so the previous rows remain.
        /// </summary>
        public bool salvarDadosDetrannetTO(LaudoEmitido laudo)
        {
            bool retorno = true;
            string cmdSql;
            int linhas = 0;
            // Stays null until BeginTransaction succeeds, which lets the catch block tell whether
            // there is a transaction to roll back.
            OleDbTransaction TR = null;

            try
            {
                openConnection();
                // Both the delete and the insert are attached to this transaction, so they commit
                // or roll back together.
                TR = CN.BeginTransaction();
                // This call has to come after BeginTransaction because the helper builds its
                // command from CN and TR. The helper catches and logs its own exceptions without
                // rethrowing, so execution continues to the insert even if the delete failed.
                deleteAllDadosDetrannetByIdVistoria(laudo.laudo.laudo_id, TR);

                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudoTO";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                // The three-argument constructor enlists the insert in TR. OleDb rejects a command
                // on a connection with a pending local transaction unless the command carries that
                // transaction.
                CM = new OleDbCommand(cmdSql, CN, TR);

                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                // Here anoProcesso is bound as is, with no substitution for an empty string.
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                // The row-count check runs inside the transaction, so throwing here leads to
                // Rollback, which also reverts the delete.
                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET TO.");
                // Commit is the last step in the try block. If it is not reached, neither the
                // delete nor the insert persists.
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                // TR is null only when openConnection or BeginTransaction threw, and then there is
                // no transaction to roll back.
                if (TR != null) TR.Rollback();
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                // Runs after Commit or Rollback has already completed in the try or catch block.
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Mobile counterpart of salvarDadosDetrannetTO, with the same delete-then-insert
        /// transaction on the TO table. It differs in taking a LaudoEmitidoMobile and in replacing
        /// an empty anoProcesso with "2021".
        /// </summary>
        public bool salvarDadosDetrannetTOMobile(LaudoEmitidoMobile laudo)
        {
            bool retorno = true;
            string cmdSql;
            int linhas = 0;
            OleDbTransaction TR = null;

            try
            {
                openConnection();
                TR = CN.BeginTransaction();
                // Same ordering rule as the desktop TO method: the delete runs on the transaction
                // just opened.
                deleteAllDadosDetrannetByIdVistoria(laudo.laudo.laudo_id, TR);

                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudoTO";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                CM = new OleDbCommand(cmdSql, CN, TR);

                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                // Empty year falls back to "2021" here, while salvarDadosDetrannetTO binds the
                // year unchanged.
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso == "" ? "2021" : laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET TO.");
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                if (TR != null) TR.Rollback();
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Replaces the laudo's row in tblECVMAX_DadosDetrannetLaudo, the table
        /// salvarDadosDetrannet also writes to. It uses the TO methods' delete-insert-commit
        /// pattern but with the SISCSV delete helper. Its zero-row message carries the "TO" wording
        /// although the target is the non-TO table.
        /// </summary>
        public bool salvarDadosDetrannetSISCSV(LaudoEmitido laudo)
        {
            bool retorno = true;
            string cmdSql;
            int linhas = 0;
            OleDbTransaction TR = null;

            try
            {
                openConnection();
                TR = CN.BeginTransaction();
                // Deletes from tblECVMAX_DadosDetrannetLaudo, matching the insert below. The other
                // helper would clear the TO table instead.
                deleteAllDadosDetrannetByIdVistoriaSISCSV(laudo.laudo.laudo_id, TR);

                // Same column list and placeholder count as the TO insert, only the table name
                // differs.
                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudo";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                // Enlisted in TR, like the TO variants.
                CM = new OleDbCommand(cmdSql, CN, TR);

                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                // Year bound as is, without the empty-string fallback.
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET TO.");
                // Makes the delete and the insert durable together.
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                if (TR != null) TR.Rollback();
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Mobile counterpart of salvarDadosDetrannetSISCSV. Like it, it binds anoProcesso without
        /// the "2021" fallback.
        /// </summary>
        public bool salvarDadosDetrannetSISCSVMobile(LaudoEmitidoMobile laudo)
        {
            bool retorno = true;
            string cmdSql;
            int linhas = 0;
            OleDbTransaction TR = null;

            try
            {
                openConnection();
                TR = CN.BeginTransaction();
                // Removes prior rows for this idLaudo from the non-TO table inside the same
                // transaction as the insert.
                deleteAllDadosDetrannetByIdVistoriaSISCSV(laudo.laudo.laudo_id, TR);

                cmdSql = "INSERT INTO tblECVMAX_DadosDetrannetLaudo";
                cmdSql = cmdSql + " (idLaudo";
                cmdSql = cmdSql + " , detrannet_numeroProcesso";
                cmdSql = cmdSql + " , detrannet_anoProcesso";
                cmdSql = cmdSql + " , detrannet_observacao";
                cmdSql = cmdSql + " , detrannet_remarcarMotor";
                cmdSql = cmdSql + " , detrannet_remarcarChassi";
                cmdSql = cmdSql + " , detrannet_criticarMotor";
                cmdSql = cmdSql + " , detrannet_baixarVeiculo";
                cmdSql = cmdSql + " , detrannet_mudarPlaca";
                cmdSql = cmdSql + " , detrannet_motorNaoVisualizado)";
                cmdSql = cmdSql + " VALUES(?,?,?,?,?,?,?,?,?,?)";

                CM = new OleDbCommand(cmdSql, CN, TR);

                CM.Parameters.Add("idLaudo", OleDbType.Numeric, 18).Value = laudo.laudo.laudo_id;
                CM.Parameters.Add("detrannet_numeroProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.numeroProcesso;
                CM.Parameters.Add("detrannet_anoProcesso", OleDbType.Numeric, 18).Value = laudo.inicialProprietario.anoProcesso;
                CM.Parameters.Add("detrannet_observacao", OleDbType.VarChar).Value = laudo.resultado.observacao;
                CM.Parameters.Add("detrannet_remarcarMotor", OleDbType.Boolean).Value = laudo.resultado.remarcarMotor;
                CM.Parameters.Add("detrannet_remarcarChassi", OleDbType.Boolean).Value = laudo.resultado.remarcarChassi;
                CM.Parameters.Add("detrannet_criticarMotor", OleDbType.Boolean).Value = laudo.resultado.criticarMotor;
                CM.Parameters.Add("detrannet_baixarVeiculo", OleDbType.Boolean).Value = laudo.resultado.baixarVeiculo;
                CM.Parameters.Add("detrannet_mudarPlaca", OleDbType.Boolean).Value = laudo.resultado.mudarPlaca;
                CM.Parameters.Add("detrannet_motorNaoVisualizado", OleDbType.Boolean).Value = laudo.resultado.motorNaoVisualizado;

                linhas = CM.ExecuteNonQuery();
                if (linhas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DETRANNET TO.");
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                if (TR != null) TR.Rollback();
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Reads one laudo's Detrannet data from the TO table. On success the object is built from
        /// the first matching row. On any failure it is a new DadosDetrannetLaudo with
        /// codigoResultado -8000 and the exception message in descricaoResultado.
        /// </summary>
        public DadosDetrannetLaudo getDadosByLaudoTOId(long codigo)
        {
            DadosDetrannetLaudo ret = null;
            string cmdSql = "";
            try
            {
                // Montando a instrução a ser executada
                cmdSql = "SELECT detrannet_id";
                cmdSql = cmdSql + " ,idLaudo";
                cmdSql = cmdSql + " ,detrannet_numeroProcesso";
                cmdSql = cmdSql + " ,detrannet_anoProcesso";
                cmdSql = cmdSql + " ,detrannet_observacao";
                cmdSql = cmdSql + " ,detrannet_remarcarMotor";
                cmdSql = cmdSql + " ,detrannet_remarcarChassi";
                cmdSql = cmdSql + " ,detrannet_criticarMotor";
                cmdSql = cmdSql + " ,detrannet_baixarVeiculo";
                cmdSql = cmdSql + " ,detrannet_mudarPlaca";
                cmdSql = cmdSql + " ,detrannet_motorNaoVisualizado";
                cmdSql = cmdSql + " FROM tblECVMAX_DadosDetrannetLaudoTO";
                // The id is concatenated into the SQL text rather than bound. For example, codigo
                // 123 yields "WHERE idLaudo = 123".
                cmdSql = cmdSql + " WHERE idLaudo = " + codigo.ToString();

                // select is inherited from DataBase, and the code below reads its result from a
                // table named "TBL".
                DataSet rsDados = select(cmdSql);

                // Se retornar vazio...
                if (rsDados == null)
                    throw new Exception("OPS! NENHUM DADO DE DETRANNET ENCONTRADO PARA O LAUDO INFORMDADO.");

                // Only Rows[0] is mapped, so if several rows share the idLaudo the rest are
                // ignored. A "TBL" table with no rows makes Rows[0] throw, and the catch block
                // turns that into the -8000 result.
                ret = ClsUtil.ToObject<DadosDetrannetLaudo>(rsDados.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // The failure path returns a fresh object rather than null, carrying the error
                // code and message for the caller to inspect.
                ret = new DadosDetrannetLaudo();
                ret.codigoResultado = -8000;
                ret.descricaoResultado = ex.Message;
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Same lookup as getDadosByLaudoTOId but against tblECVMAX_DadosDetrannetLaudo, the table
        /// written by the non-TO and SISCSV save methods. Failures produce the same -8000 result.
        /// </summary>
        public DadosDetrannetLaudo getDadosByLaudoSISCSVID(long codigo)
        {
            DadosDetrannetLaudo ret = null;
            string cmdSql = "";
            try
            {
                // Montando a instrução a ser executada
                cmdSql = "SELECT detrannet_id";
                cmdSql = cmdSql + " ,idLaudo";
                cmdSql = cmdSql + " ,detrannet_numeroProcesso";
                cmdSql = cmdSql + " ,detrannet_anoProcesso";
                cmdSql = cmdSql + " ,detrannet_observacao";
                cmdSql = cmdSql + " ,detrannet_remarcarMotor";
                cmdSql = cmdSql + " ,detrannet_remarcarChassi";
                cmdSql = cmdSql + " ,detrannet_criticarMotor";
                cmdSql = cmdSql + " ,detrannet_baixarVeiculo";
                cmdSql = cmdSql + " ,detrannet_mudarPlaca";
                cmdSql = cmdSql + " ,detrannet_motorNaoVisualizado";
                // The only difference from the TO query is this table name.
                cmdSql = cmdSql + " FROM tblECVMAX_DadosDetrannetLaudo";
                cmdSql = cmdSql + " WHERE idLaudo = " + codigo.ToString();

                DataSet rsDados = select(cmdSql);

                // Se retornar vazio...
                if (rsDados == null)
                    throw new Exception("OPS! NENHUM DADO DE DETRANNET ENCONTRADO PARA O LAUDO INFORMDADO.");

                // The first-row-only mapping and the empty-table behaviour are the same as in
                // getDadosByLaudoTOId.
                ret = ClsUtil.ToObject<DadosDetrannetLaudo>(rsDados.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                ret = new DadosDetrannetLaudo();
                ret.codigoResultado = -8000;
                ret.descricaoResultado = ex.Message;
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Deletes every row of tblECVMAX_DadosDetrannetLaudoTO for the given idLaudo within the
        /// caller's transaction. It expects CN to be open and TR to belong to it; both TO save
        /// methods call it right after BeginTransaction.
        /// </summary>
        private void deleteAllDadosDetrannetByIdVistoria(long codigo, OleDbTransaction TR)
        {
            try
            {
                // For example, codigo 55 gives "DELETE FROM tblECVMAX_DadosDetrannetLaudoTO WHERE
                // idLaudo = 55".
                String cmdSql = "DELETE FROM tblECVMAX_DadosDetrannetLaudoTO WHERE idLaudo = " + codigo.ToString();
                 // Assigns the shared CM field, which the calling save method then replaces with
                 // its insert command.
                 CM = new OleDbCommand(cmdSql, CN, TR);
                 // The affected row count is ignored, so deleting zero rows, as on a laudo's first
                 // save, is not treated as an error.
                 CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so the calling save method goes on to the insert and
                // commit.
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
        }

        /// <summary>
        /// Same as the TO helper but against tblECVMAX_DadosDetrannetLaudo; only the two SISCSV
        /// save methods call it.
        /// </summary>
        private void deleteAllDadosDetrannetByIdVistoriaSISCSV(long codigo, OleDbTransaction TR)
        {
            try
            {
                // For example, codigo 55 gives "DELETE FROM tblECVMAX_DadosDetrannetLaudo WHERE
                // idLaudo = 55".
                String cmdSql = "DELETE FROM tblECVMAX_DadosDetrannetLaudo WHERE idLaudo = " + codigo.ToString();
                CM = new OleDbCommand(cmdSql, CN, TR);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Logged without rethrowing, so the SISCSV save continues to its insert.
                ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranNet).Namespace);
            }
        }
    }
}
