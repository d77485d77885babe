/*
 * Saves, updates, deactivates and queries service orders and their service rows in SQL Server
 * tables over OleDb, along with the owner and vehicle each order points to. A save or update runs
 * in a fixed order: the owner through Proprietario, then the vehicle through Veiculo, then their
 * ids are copied onto the order row, then the order row is written, and last the order's service
 * rows are replaced. The order row needs the owner and vehicle ids, and the service rows need the
 * order id. Single-order reads load the order row and then fetch the owner, vehicle and services
 * by the ids stored on it. Every method catches its own exceptions, logs them through
 * Err.LogError, and signals failure by returning null, false, an empty string or codigoResultado
 * -1.
 */
using TELRERA.PROPRIETARIO;
using TELRERA.VEICULO;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.ORDEMSERVICO
{
    /// <summary>
    /// NESSA CLASSE SÃO FEITAS TODAS AS CONEXÕES COM O BANCO DE DADOS DA TABELA ORDEM SERVICO
    /// </summary>
    public class OrdemServico : DataBase
    {
        /// <summary>
        /// Helper for owner rows. Each method that uses this field assigns a fresh instance just
        /// before using it, so no state carries over between calls through it.
        /// </summary>
        private TELRERA.PROPRIETARIO.Proprietario objProprietario;
        /// <summary>
        /// Helper for vehicle rows, recreated the same way as objProprietario before each use.
        /// </summary>
        private TELRERA.VEICULO.Veiculo objVeiculo;

        /// <summary>
        /// Creates a new order with its owner, vehicle and services, and returns the input object
        /// with the new ids filled in. On any failure it returns an object holding only
        /// codigoResultado -1 and the error message.
        /// </summary>
        public OrdemServicoEmitida SalvarOrdemServico(OrdemServicoEmitida ordemServico)
        {
            // Stays null until every step succeeds, so the catch block always starts from null.
            OrdemServicoEmitida ret = null;

            try
            {
                // Both helpers are built here because the owner and vehicle must be saved before
                // the order row can reference their ids.
                objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                objVeiculo = new TELRERA.VEICULO.Veiculo();

                //SALVANDO PROPRIETARIO
                ordemServico.proprietario = objProprietario.salvarDadosProprietario(ordemServico.proprietario);
                // A null result and an id of 0 are both treated as a failed owner save.
                if (ordemServico.proprietario == null) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO PROPRIETÁRIO.");
                if (ordemServico.proprietario.proprietario_id == 0) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO PROPRIETÁRIO.");

                //SALVANDO VEÍCULO
                ordemServico.veiculo = objVeiculo.salvarDadosVeiculo(ordemServico.veiculo);
                // A null result and an id of 0 are both treated as a failed vehicle save, the same
                // way as for the owner.
                if (ordemServico.veiculo == null) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO VEÍCULO.");
                if (ordemServico.veiculo.veiculo_id == 0) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO VEÍCULO.");

                //TRATANDO ID'S DO PROPRIETARIO E DO VEICULO PARA SALVAR ORDEM DE SERVICO
                ordemServico.ordemServico.proprietario_id = ordemServico.proprietario.proprietario_id;
                // Copies the ids onto the order row so that it refers to the owner and vehicle
                // rows just written, whatever ids the caller sent.
                ordemServico.ordemServico.veiculo_id = ordemServico.veiculo.veiculo_id;

                //SALVANDO DADOS ORDEM SERVICO
                ordemServico.ordemServico = InsertOrdemServico(ordemServico.ordemServico);
                // InsertOrdemServico fills in ordemServico_codigo and ordemServico_id on the
                // object it returns.
                if (ordemServico.ordemServico == null) throw new Exception("OPS OCORREU UM PROBLEMA AO SALVAR DADOS DA ORDEM DE SERVIÇO NO DATA CENTER.");
                // InsertOrdemServico reports its own failures by setting codigoResultado -1 and a
                // message on the returned object rather than returning null, so this check carries
                // that message up.
                if (ordemServico.ordemServico.codigoResultado != 0) throw new Exception(ordemServico.ordemServico.descricaoResultado);
                // A code of 0 means GetCodigoOrdemServico failed, because that method returns 0
                // from its catch block.
                if (ordemServico.ordemServico.ordemServico_codigo == 0) throw new Exception("OPS OCORREU UM PROBLEMA AO SALVAR DADOS DA ORDEM DE SERVIÇO NO DATA CENTER.");

                //SALVANDO SERVIÇOS DA ORDEM SERVIÇO
                if (!SalvarServicosOrdemServico(ordemServico.ordemServico.ordemServico_id, ordemServico.servicos))
                    throw new Exception("OPS OCORREU UM PROBLEMA AO SALVAR OS SERVIÇOS DA ORDEM DE SERVIÇO NO DATA CENTER.");

                // Reached only when the order row and all service rows were written.
                ret = ordemServico;
            }
            catch (Exception e)
            {
                // ret is always null here, so the caller gets a new empty OrdemServicoEmitida
                // rather than the partly saved input.
                if (ret == null) ret = new OrdemServicoEmitida();

                // -1 is the failure code that callers read together with descricaoResultado.
                ret.codigoResultado = -1;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Updates an existing order. Its owner and vehicle are updated when they already have ids
        /// and inserted when their id is 0, and its service list is replaced in full.
        /// </summary>
        public OrdemServicoEmitida AtualizarOrdemServico(OrdemServicoEmitida ordemServico)
        {
            OrdemServicoEmitida ret = null;

            // Assumes ordemServico.proprietario, ordemServico.veiculo and
            // ordemServico.ordemServico are not null. A null one throws and ends in the catch
            // block like any other failure.
            try
            {
                // Fresh helpers, as in SalvarOrdemServico.
                objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                objVeiculo = new TELRERA.VEICULO.Veiculo();

                //SALVANDO PROPRIETARIO
                if (ordemServico.proprietario.proprietario_id != 0)
                {
                    // A nonzero id means the owner exists. It is updated in place and the passed
                    // object is kept as it is, because an update returns only a bool.
                    if (!objProprietario.atualizarDadosProprietario(ordemServico.proprietario)) throw new Exception("OCORREU UM ERRO AO ATUALIZAR DADOS DO PROPRIETÁRIO.");
                }
                else
                {
                    // An id of 0 means a new owner. The object is replaced by the saved one so
                    // that its new id can be copied onto the order below.
                    ordemServico.proprietario = objProprietario.salvarDadosProprietario(ordemServico.proprietario);
                    if (ordemServico.proprietario == null) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO PROPRIETÁRIO.");
                    if (ordemServico.proprietario.proprietario_id == 0) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO PROPRIETÁRIO.");
                }


                //SALVANDO VEÍCULO
                if (ordemServico.veiculo.veiculo_id != 0)
                {
                    // The vehicle follows the same rule as the owner: a nonzero id is updated, an
                    // id of 0 is inserted.
                    if (!objVeiculo.atualizarDadosVeiculo(ordemServico.veiculo)) throw new Exception("OCORREU UM ERRO AO ATUALIZAR DADOS DO VEÍCULO.");
                }
                else
                {
                    // The insert result replaces the passed vehicle so that veiculo_id holds the
                    // new key.
                    ordemServico.veiculo = objVeiculo.salvarDadosVeiculo(ordemServico.veiculo);
                    if (ordemServico.veiculo == null) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO VEÍCULO.");
                    if (ordemServico.veiculo.veiculo_id == 0) throw new Exception("OCORREU UM ERRO AO SALVAR DADOS DO VEÍCULO.");
                }

                //TRATANDO ID'S DO PROPRIETARIO E DO VEICULO PARA SALVAR ORDEM DE SERVICO
                ordemServico.ordemServico.proprietario_id = ordemServico.proprietario.proprietario_id;
                // The ids are copied on the update path too, so the order row points at whichever
                // owner and vehicle rows were just saved, including newly inserted ones.
                ordemServico.ordemServico.veiculo_id = ordemServico.veiculo.veiculo_id;

                //SALVANDO DADOS ORDEM SERVICO
                if (!UpdateOrdemServico(ordemServico.ordemServico)) throw new Exception("OPS OCORREU UM PROBLEMA AO ATUALIZAR DADOS DA ORDEM DE SERVIÇO NO DATA CENTER.");

                //SALVANDO SERVIÇOS DA ORDEM SERVIÇO
                if (!SalvarServicosOrdemServico(ordemServico.ordemServico.ordemServico_id, ordemServico.servicos))
                    throw new Exception("OPS OCORREU UM PROBLEMA AO SALVAR OS SERVIÇOS DA ORDEM DE SERVIÇO NO DATA CENTER.");

                // The services were deleted and written again by SalvarServicosOrdemServico, so
                // the stored list now matches ordemServico.servicos exactly.
                ret = ordemServico;
            }
            catch (Exception e)
            {
                // The catch block always discards the input and returns a new object carrying only
                // the error fields.
                ret = new OrdemServicoEmitida();

                ret.codigoResultado = -1;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Marks an order as deactivated instead of deleting the row. Returns a Resultado with
        /// codigoResultado -1 and a message when no row matched or the command failed.
        /// </summary>
        public Resultado DesativarOrdemServico(long ordemServico_id)
        {
            // On success this Resultado is returned exactly as constructed, with no field set by
            // this method.
            Resultado ret = new Resultado();
            string sql = "";
            int retExec = 0;

            try
            {
                // Status 'D' marks the order as deactivated. GetAllOrdemServicoWithoutLaudo keeps
                // only status 'A', so deactivated orders drop out of that list. The lookups by id,
                // code or plate do not filter on status.
                sql = "UPDATE tblECVMAX_OrdemServico SET ordemServico_status = 'D' WHERE ordemServico_id =" + ordemServico_id;

                // CM and CN come from the DataBase base class. The connection is opened here and
                // closed in the finally block.
                openConnection();

                CM = new OleDbCommand(sql, CN);
                retExec = CM.ExecuteNonQuery();

                // An id that matches no row affects 0 rows and is reported as a failure.
                if (retExec == 0) throw new Exception("OCORREU UM PROBLEMA AO DESATIVAR ORDEM DE SERVICO.");
            }
            catch (Exception e)
            {
                // Replaces the Resultado so that only the error fields are set.
                ret = new Resultado();

                ret.codigoResultado = -1;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                // Runs on success and on failure, so the connection is never left open by this
                // method.
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Loads one order by its id together with its owner, vehicle and services.
        /// </summary>
        public OrdemServicoEmitida GetOrdemServicoById(long ordemServico_id)
        {
            // Stays null when the query fails, and in that case the caller gets null with no error
            // code.
            OrdemServicoEmitida ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                // Columns are selected by the names that ClsUtil.ToObject uses to fill
                // LANREDOR.OrdemServico.
                sql = "SELECT ordemServico_id";
                sql += " ,tblECVMAX_OrdemServico.empresa_id";
                sql += " ,usuario_id";
                sql += " ,proprietario_id";
                sql += " ,veiculo_id";
                sql += " ,ordemServico_codigo";
                sql += " ,ordemServico_condutor";
                sql += " ,ordemServico_status";
                sql += " ,ordemServico_dataCadastro";
                sql += " , ordemServico_numeroLaudo";
                sql += " , vistoriador_id";
                sql += " , ordemServico_anoProcesso";
                sql += " , ordemServico_nf";
                sql += " , ordemServico_numeroNF";
                sql += " , ordemServico_dataEmissao";
                sql += " , ordemServico_placa";
                sql += " , ordemServico_chassi";
                sql += " , ordemServico_renavam";
                sql += " , ordemServico_uf";
                sql += " , tblECVMAX_Projeto.projeto_id";
                sql += " , captador_id";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " INNER JOIN tblECVMAX_Empresa on tblECVMAX_Empresa.empresa_id = tblECVMAX_OrdemServico.empresa_id";
                // Matches the company's empresa_projeto against the project's projeto_uf.
                // projeto_id in the result comes from that Projeto row, not from the order's own
                // projeto_id column. Because the join is INNER, an order whose company has no
                // matching project returns no row.
                sql += " INNER JOIN tblECVMAX_Projeto on tblECVMAX_Empresa.empresa_projeto = tblECVMAX_Projeto.projeto_uf";
                sql += " WHERE ordemServico_id = " + ordemServico_id;

                ds = select(sql);
                // A null DataSet from select is read as "no record found".
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA O PARAMETRO INFORMADO.");

                objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                objVeiculo = new TELRERA.VEICULO.Veiculo();

                // ret is created before the row is read and the catch block leaves it alone. A
                // failure from here on, such as an empty table at Rows[0], returns this partly
                // filled object instead of null.
                ret = new OrdemServicoEmitida();
                // Only the first row is used. ordemServico_id is unique, so at most one row is
                // expected.
                ret.ordemServico = ClsUtil.ToObject<LANREDOR.OrdemServico>(ds.Tables["TBL"].Rows[0]);
                // The owner and vehicle are looked up by the ids stored on the order row, so these
                // lookups depend on the mapping just above.
                ret.proprietario = objProprietario.getProprietarioById(ret.ordemServico.proprietario_id);
                ret.veiculo = objVeiculo.getVeiculoById(ret.ordemServico.veiculo_id);
                // Each order's services live in tblECVMAX_ServicoOs and are read in a separate
                // query.
                ret.servicos = GetServicosByOrdemServico(ordemServico_id);

            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Loads an order by company and order code. Codes are numbered per company by
        /// GetCodigoOrdemServico, so the code alone does not identify an order.
        /// </summary>
        public OrdemServicoEmitida GetOrdemServicoByEmpresaCodigo(long empresa_id, long ordemServico_codigo)
        {
            // Follows the same null and partial-result rules as GetOrdemServicoById.
            OrdemServicoEmitida ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT ordemServico_id";
                // This query has no joins, and projeto_id is not among the selected columns.
                sql += " ,empresa_id";
                sql += " ,usuario_id";
                sql += " ,vistoriador_id";
                sql += " ,proprietario_id";
                sql += " ,veiculo_id";
                sql += " ,ordemServico_codigo";
                sql += " ,ordemServico_condutor";
                sql += " ,ordemServico_numeroLaudo";
                sql += " ,ordemServico_anoProcesso";
                sql += " ,ordemServico_nf";
                sql += " ,ordemServico_numeroNF";
                sql += " ,ordemServico_dataEmissao";
                sql += " ,ordemServico_placa";
                sql += " ,ordemServico_chassi";
                sql += " ,ordemServico_renavam";
                sql += " ,ordemServico_uf";
                sql += " ,ordemServico_status";
                sql += " ,ordemServico_dataCadastro";
                sql += " ,captador_id";
                sql += " FROM tblECVMAX_OrdemServico";
                // Both numbers are concatenated straight into the SQL, since both are long values.
                sql += " WHERE ordemServico_codigo = " + ordemServico_codigo;
                sql += " AND empresa_id = " + empresa_id;

                ds = select(sql);
                // A null DataSet from select is read as "no record found".
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA O PARAMETRO INFORMADO.");

                objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                objVeiculo = new TELRERA.VEICULO.Veiculo();

                // As in GetOrdemServicoById, a failure after this point returns a partly filled
                // object.
                ret = new OrdemServicoEmitida();
                ret.ordemServico = ClsUtil.ToObject<LANREDOR.OrdemServico>(ds.Tables["TBL"].Rows[0]);
                ret.proprietario = objProprietario.getProprietarioById(ret.ordemServico.proprietario_id);
                ret.veiculo = objVeiculo.getVeiculoById(ret.ordemServico.veiculo_id);
                // The services are loaded by the id read from the row, because this lookup starts
                // from the code and not the id.
                ret.servicos = GetServicosByOrdemServico(ret.ordemServico.ordemServico_id);

            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Finds an order for a company by vehicle plate, skipping vehicles that have an
        /// unauthenticated inspection report.
        /// </summary>
        public OrdemServicoEmitida GetOrdemServicoByEmpresaCodigoPlaca(long empresa_id, string veiculo_placa)
        {
            // Stays null on failure before the result object is built.
            OrdemServicoEmitida ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                // Every column is qualified with its table because tblECVMAX_Veiculo is joined and
                // also has veiculo_id.
                sql = "SELECT tblECVMAX_OrdemServico.ordemServico_id";
                sql += " , tblECVMAX_OrdemServico.empresa_id";
                sql += " , tblECVMAX_OrdemServico.usuario_id";
                sql += " , tblECVMAX_OrdemServico.vistoriador_id";
                sql += " , tblECVMAX_OrdemServico.proprietario_id";
                sql += " , tblECVMAX_OrdemServico.veiculo_id";
                sql += " , tblECVMAX_OrdemServico.ordemServico_codigo";
                sql += " , tblECVMAX_OrdemServico.ordemServico_condutor";
                sql += " , tblECVMAX_OrdemServico.ordemServico_numeroLaudo";
                sql += " , tblECVMAX_OrdemServico.ordemServico_anoProcesso";
                sql += " , tblECVMAX_OrdemServico.ordemServico_nf";
                sql += " , tblECVMAX_OrdemServico.ordemServico_placa";
                sql += " , tblECVMAX_OrdemServico.ordemServico_chassi";
                sql += " , tblECVMAX_OrdemServico.ordemServico_renavam";
                sql += " , tblECVMAX_OrdemServico.ordemServico_uf";
                sql += " , tblECVMAX_OrdemServico.ordemServico_status";
                sql += " , tblECVMAX_OrdemServico.ordemServico_dataCadastro";
                sql += " , tblECVMAX_OrdemServico.captador_id";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_OrdemServico.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                // The plate has hyphens removed and is trimmed before comparing, so "ABC-1234 " is
                // searched as "ABC1234". A null plate throws here, and the method returns null.
                sql += " WHERE tblECVMAX_Veiculo.veiculo_placa = '" + EscaparTexto(veiculo_placa.Replace("-", "").Trim()) + "'";
                // Excludes any vehicle that has a tblECVMAX_LaudoTO row with laudoTO_autenticado =
                // 0.
                sql += " AND tblECVMAX_Veiculo.veiculo_id NOT IN(SELECT veiculo_id FROM tblECVMAX_LaudoTO WHERE veiculo_id = tblECVMAX_Veiculo.veiculo_id AND  laudoTO_autenticado = 0)";
                sql += " AND tblECVMAX_OrdemServico.empresa_id = " + empresa_id;

                ds = select(sql);
                // A null DataSet from select is read as "no record found".
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA O PARAMETRO INFORMADO.");

                objProprietario = new TELRERA.PROPRIETARIO.Proprietario();
                objVeiculo = new TELRERA.VEICULO.Veiculo();

                ret = new OrdemServicoEmitida();
                // The query has no ORDER BY, so when several orders share the plate the one used
                // is whichever row the database returns first.
                ret.ordemServico = ClsUtil.ToObject<LANREDOR.OrdemServico>(ds.Tables["TBL"].Rows[0]);
                ret.proprietario = objProprietario.getProprietarioById(ret.ordemServico.proprietario_id);
                ret.veiculo = objVeiculo.getVeiculoById(ret.ordemServico.veiculo_id);
                // As in the other single-order lookups, a failure from here on leaves a partly
                // filled ret.
                ret.servicos = GetServicosByOrdemServico(ret.ordemServico.ordemServico_id);

            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Lists summary rows of a company's orders that match the filters and fall within a
        /// creation-date range.
        /// </summary>
        public List<RelatorioOrdeServico> GetAllOrdemServicoByFiltro(Filtros filtros)
        {
            // Set to null in the catch block, so null means failure and an empty list means no
            // match.
            List<RelatorioOrdeServico> ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                // DISTINCT is needed because the INNER JOIN with tblECVMAX_ServicoOs below yields
                // one row per service of an order.
                sql = "SELECT DISTINCT tblECVMAX_OrdemServico.ordemServico_id";
                sql += " , tblECVMAX_OrdemServico.ordemServico_codigo";
                sql += " , tblECVMAX_OrdemServico.ordemServico_condutor";
                sql += " , tblECVMAX_OrdemServico.ordemServico_status";
                sql += " , tblECVMAX_OrdemServico.ordemServico_dataCadastro";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , tblECVMAX_Proprietario.proprietario_doc";
                sql += " , tblECVMAX_OrdemServico.captador_id";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                // Builds the servicos column by joining the names of the order's service types,
                // each followed by ';'. Two services named A and B give "A;B;".
                sql += " , COALESCE((SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome + ';' AS [text()]";
                sql += " FROM tblECVMAX_ServicoOs";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblECVMAX_ServicoOs.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                sql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                // FOR XML PATH('') concatenates the subquery rows into one value. COALESCE turns
                // the null result of an order with no services into ''.
                sql += " FOR XML PATH(''), TYPE).value('.[1]', 'VARCHAR(MAX)'),'') AS servicos";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_OrdemServico.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_OrdemServico.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                // Because this join is INNER, orders with no service rows never appear in the
                // list.
                sql += " INNER JOIN tblECVMAX_ServicoOs ON tblECVMAX_OrdemServico.ordemServico_id = tblECVMAX_ServicoOs.ordemServico_id";
                // empresa_id is always applied here. FiltrosWeb in the web variant makes it
                // optional.
                sql += " WHERE tblECVMAX_OrdemServico.empresa_id = " + filtros.empresa_id;

                // Numeric filters with the value 0 are skipped, so 0 means "any".
                if (filtros.usuario_id != 0) sql += " AND tblECVMAX_OrdemServico.usuario_id = " + filtros.usuario_id;
                if (filtros.docProprietario != 0) sql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtros.docProprietario;
                // Text filters are skipped only for an exact empty string. A null value still adds
                // the condition, and EscaparTexto turns it into ''.
                if (filtros.placa != "") sql += " AND tblECVMAX_Veiculo.veiculo_placa = '" + EscaparTexto(filtros.placa) + "'";
                if (filtros.chassi != "") sql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + EscaparTexto(filtros.chassi) + "'";
                // Filters on the joined service row, so an order is kept when any one of its
                // services has this type.
                if (filtros.codigoTipoLaudo != 0) sql += " AND tblECVMAX_ServicoOs.tipoVistoriaTO_id = " + filtros.codigoTipoLaudo;
                if (filtros.codigoTipoVeiculo != 0) sql += " AND tblECVMAX_Veiculo.tipoveiculo_codigo = " + filtros.codigoTipoVeiculo;
                if (filtros.status != "") sql += " AND tblECVMAX_OrdemServico.ordemServico_status = '" + EscaparTexto(filtros.status) + "'";
                // The creation time is cut to a yyyy-mm-dd string (style 121) and compared as
                // text, so both ends of the range are inclusive whole days. A date that
                // Convert.ToDateTime cannot parse throws, and the method returns null.
                sql += " AND CONVERT(CHAR(10), tblECVMAX_OrdemServico.ordemServico_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtros.dataInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtros.dataFinal).ToString("yyyy-MM-dd") + "'";

                ds = select(sql);
                // The error message includes the filters serialized as JSON so that the failing
                // search can be read in the log.
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.\nFILTROS: " + JsonConvert.SerializeObject(filtros));

                // Each row is mapped by column name into a RelatorioOrdeServico.
                ret = new List<RelatorioOrdeServico>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    ret.Add(ClsUtil.ToObject<RelatorioOrdeServico>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception e)
            {
                // Discards any rows already mapped, so the caller never sees a partial list.
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// FILTRO WEB
        /// </summary>
        public List<RelatorioOrdeServico> GetAllOrdemServicoByFiltroWeb(FiltrosWeb filtros)
        {
            // Set to null in the catch block, as in GetAllOrdemServicoByFiltro.
            List<RelatorioOrdeServico> ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                // Same DISTINCT summary query as GetAllOrdemServicoByFiltro, with the charged
                // total, project and agent name added.
                sql = "SELECT DISTINCT tblECVMAX_OrdemServico.ordemServico_id";
                sql += " , tblECVMAX_OrdemServico.ordemServico_codigo";
                sql += " , tblECVMAX_OrdemServico.ordemServico_condutor";
                sql += " , tblECVMAX_OrdemServico.ordemServico_status";
                sql += " , tblECVMAX_OrdemServico.ordemServico_dataCadastro";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , tblECVMAX_Proprietario.proprietario_doc";
                sql += " , tblECVMAX_Proprietario.proprietario_doc";
                sql += " , tblECVMAX_OrdemServico.empresa_id";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , COALESCE((SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome + ';' AS [text()]";
                sql += " FROM tblECVMAX_ServicoOs";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblECVMAX_ServicoOs.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                sql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                sql += " FOR XML PATH(''), TYPE).value('.[1]', 'VARCHAR(MAX)'),'') AS servicos";
                // The sum is correlated only on ordemServico_id, so it totals every service of the
                // order even when codigoTipoLaudo narrows the joined rows. Services charged 50 and
                // 30 give 80.
                sql += " , (SELECT SUM(servicoOs_valorCobrado) FROM tblECVMAX_ServicoOs WHERE ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id) AS servicoOs_valorCobrado";
                sql += " , tblECVMAX_OrdemServico.projeto_id";
                sql += " , tblECVMAX_Captador.captador_nome";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_OrdemServico.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_OrdemServico.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_ServicoOs ON tblECVMAX_OrdemServico.ordemServico_id = tblECVMAX_ServicoOs.ordemServico_id";
                // LEFT JOIN keeps orders with no matching agent, and captador_nome is null for
                // them.
                sql += " LEFT JOIN tblECVMAX_Captador ON tblECVMAX_Captador.captador_id = tblECVMAX_OrdemServico.captador_id";
                // This always-true condition lets every optional filter below be appended with "
                // AND ...".
                sql += " WHERE tblECVMAX_OrdemServico.ordemServico_id <> 0";

                // Unlike GetAllOrdemServicoByFiltro, the company is optional here, and 0 searches
                // across all companies.
                if (filtros.empresa_id != 0) sql += " AND tblECVMAX_OrdemServico.empresa_id = " + filtros.empresa_id;
                if (filtros.usuario_id != 0) sql += " AND tblECVMAX_OrdemServico.usuario_id = " + filtros.usuario_id;
                if (filtros.docProprietario != 0) sql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtros.docProprietario;
                if (filtros.placa != "") sql += " AND tblECVMAX_Veiculo.veiculo_placa = '" + EscaparTexto(filtros.placa) + "'";
                if (filtros.chassi != "") sql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + EscaparTexto(filtros.chassi) + "'";
                if (filtros.codigoTipoLaudo != 0) sql += " AND tblECVMAX_ServicoOs.tipoVistoriaTO_id = " + filtros.codigoTipoLaudo;
                if (filtros.codigoTipoVeiculo != 0) sql += " AND tblECVMAX_Veiculo.tipoveiculo_codigo = " + filtros.codigoTipoVeiculo;
                if (filtros.status != "") sql += " AND tblECVMAX_OrdemServico.ordemServico_status = '" + EscaparTexto(filtros.status) + "'";
                // projeto_id, captador_id and vistoriador_id follow the same rule: 0 skips the
                // filter.
                if (filtros.projeto_id != 0) sql += " AND tblECVMAX_OrdemServico.projeto_id = " + filtros.projeto_id;
                if (filtros.captador_id != 0) sql += " AND tblECVMAX_OrdemServico.captador_id = " + filtros.captador_id;
                if (filtros.vistoriador_id != 0) sql += " AND tblECVMAX_OrdemServico.vistoriador_id = " + filtros.vistoriador_id;
                // Same inclusive whole-day date range as in GetAllOrdemServicoByFiltro, and it is
                // always applied.
                sql += " AND CONVERT(CHAR(10), tblECVMAX_OrdemServico.ordemServico_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtros.dataInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtros.dataFinal).ToString("yyyy-MM-dd") + "'";

                ds = select(sql);
                // The filters are logged as JSON, as in the other filtered list.
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.\nFILTROS: " + JsonConvert.SerializeObject(filtros));

                ret = new List<RelatorioOrdeServico>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    ret.Add(ClsUtil.ToObject<RelatorioOrdeServico>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception e)
            {
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Lists a company's active orders from the last 90 days that have no report registered
        /// today in either report table, sorted by plate.
        /// </summary>
        public List<RelatorioOrdeServico> GetAllOrdemServicoWithoutLaudo(long ecv_id)
        {
            // Set to null on failure.
            List<RelatorioOrdeServico> ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT DISTINCT tblECVMAX_OrdemServico.ordemServico_id";
                sql += " , tblECVMAX_OrdemServico.ordemServico_codigo";
                sql += " , tblECVMAX_OrdemServico.ordemServico_condutor";
                sql += " , tblECVMAX_OrdemServico.ordemServico_status";
                sql += " , tblECVMAX_OrdemServico.ordemServico_dataCadastro";
                sql += " , tblECVMAX_OrdemServico.captador_id";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , tblECVMAX_Proprietario.proprietario_doc";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                // Adds the vehicle's make and model description to each summary row.
                sql += " , tblECVMAX_MarcaModelo.marcaModelo_descricao";
                sql += " , COALESCE((SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome + ';' AS [text()]";
                sql += " FROM tblECVMAX_ServicoOs";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblECVMAX_ServicoOs.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                sql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                sql += " FOR XML PATH(''), TYPE).value('.[1]', 'VARCHAR(MAX)'),'') AS servicos";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_OrdemServico.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_OrdemServico.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                // INNER JOIN, so a vehicle whose marcaModelo_codigo has no match in
                // tblECVMAX_MarcaModelo keeps its orders out of this list.
                sql += " INNER JOIN tblECVMAX_MarcaModelo ON tblECVMAX_MarcaModelo.marcaModelo_codigo = tblECVMAX_Veiculo.marcaModelo_codigo";
                sql += " INNER JOIN tblECVMAX_ServicoOs ON tblECVMAX_OrdemServico.ordemServico_id = tblECVMAX_ServicoOs.ordemServico_id";
                // The parameter is named ecv_id, but it is compared with the order's empresa_id.
                sql += " WHERE tblECVMAX_OrdemServico.empresa_id = " + ecv_id;
                // Only status 'A' orders are listed, which leaves out those deactivated by
                // DesativarOrdemServico.
                sql += " AND tblECVMAX_OrdemServico.ordemServico_status = 'A'";
                // "Today" is the database server's GETDATE(), compared as yyyy-mm-dd. Reports in
                // status 'D' do not count, so an order whose only report today was deactivated
                // appears again.
                sql += " AND tblECVMAX_OrdemServico.ordemServico_id NOT IN (SELECT ordemServico_id FROM tblECVMAX_LaudoSISCSV WHERE CONVERT(CHAR(10),tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro, 121) = CONVERT(CHAR(10), GETDATE(), 121) AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status <> 'D')";
                // Applies the same today-and-not-'D' rule to tblECVMAX_LaudoTO.
                sql += " AND tblECVMAX_OrdemServico.ordemServico_id NOT IN (SELECT ordemServico_id FROM tblECVMAX_LaudoTO WHERE CONVERT(CHAR(10),tblECVMAX_LaudoTO.laudoTO_dataCadastro, 121) = CONVERT(CHAR(10), GETDATE(), 121) AND tblECVMAX_LaudoTO.laudoTO_status <> 'D')";
                // DATEDIFF(DAY) counts midnight boundaries crossed, so an order created late
                // yesterday counts as 1 day. The condition keeps differences 0 to 89.
                sql += " AND DATEDIFF(DAY,tblECVMAX_OrdemServico.ordemServico_dataCadastro, GETDATE()) < 90";
                // Sorted by plate for display. The other list queries here have no ORDER BY.
                sql += " ORDER BY tblECVMAX_Veiculo.veiculo_placa";

                ds = select(sql);
                if (ds == null) throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                // Maps the whole table at once with ClsUtil.DataTableToList instead of a row loop.
                ret = ClsUtil.DataTableToList<RelatorioOrdeServico>(ds.Tables["TBL"]);
            }
            catch (Exception e)
            {
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Records the invoice number and issue date on an order found by company and order code.
        /// Returns false when nothing was updated or the command failed.
        /// </summary>
        public bool SetNotaFiscalOrdemServico(long emmpresa_id, long ordemServico_codigo, string ordemServico_dataEmissao, string ordemServico_numeroNF)
        {
            string sql = "";
            bool ret = true;
            int retE = 0;

            try
            {
                // The two values go in as '?' parameters. The company and code are long values
                // concatenated into the WHERE clause.
                sql = "UPDATE tblECVMAX_OrdemServico";
                sql += " SET ordemServico_numeroNF = ?";
                sql += " ,ordemServico_dataEmissao = ?";
                // The parameter name emmpresa_id is used exactly as declared.
                sql += " WHERE empresa_id = " + emmpresa_id;
                sql += " AND ordemServico_codigo = " + ordemServico_codigo;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                // OleDb binds '?' placeholders by position, so these Add calls must stay in the
                // same order as the SET list.
                CM.Parameters.Add("ordemServico_numeroNF", OleDbType.VarChar).Value = ordemServico_numeroNF;
                // The text date is parsed by Convert.ToDateTime with the current culture and sent
                // as a yyyy-MM-dd string, so any time of day is dropped. An unparseable date
                // throws, and the method returns false.
                CM.Parameters.Add("ordemServico_dataEmissao", OleDbType.Date).Value = Convert.ToDateTime(ordemServico_dataEmissao).ToString("yyyy-MM-dd");

                retE = CM.ExecuteNonQuery();
                // No order with this company and code means 0 rows, which is reported as false.
                if (retE == 0) throw new Exception("Não foi possível vincular NF na ordem de serviço.");
            }
            catch (Exception e)
            {
                // The exception is logged, and the caller sees only false.
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Inserts a new order row with a freshly numbered code and returns the object with
        /// ordemServico_codigo and ordemServico_id set. On failure it returns the object with
        /// codigoResultado -1 instead of throwing.
        /// </summary>
        private LANREDOR.OrdemServico InsertOrdemServico(LANREDOR.OrdemServico ordemServico)
        {
            string sql = "";
            long idAtual = 0;

            try
            {
                // The code is computed first so that it can be sent with the insert. It is 0 when
                // GetCodigoOrdemServico failed, which SalvarOrdemServico then rejects.
                ordemServico.ordemServico_codigo = GetCodigoOrdemServico(ordemServico.empresa_id);

                sql = "INSERT INTO tblECVMAX_OrdemServico";
                sql += " (tipoLaudo_id";
                sql += " , projeto_id";
                sql += " , empresa_id";
                sql += " , usuario_id";
                sql += " , vistoriador_id";
                sql += " , proprietario_id";
                sql += " , veiculo_id";
                sql += " , ordemServico_codigo";
                sql += " , ordemServico_condutor";
                sql += " , ordemServico_status";
                sql += " , ordemServico_dataCadastro";
                sql += " , ordemServico_numeroLaudo";
                sql += " , ordemServico_anoProcesso";
                sql += " , ordemServico_nf";
                sql += " , ordemServico_placa";
                sql += " , ordemServico_chassi";
                sql += " , ordemServico_renavam";
                sql += " , ordemServico_uf";
                sql += " , captador_id)";
                // 19 placeholders, one for each of the 19 columns listed above.
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
                // The trailing SELECT in the same batch returns @@IDENTITY, the last identity
                // value generated on this connection, which is the new ordemServico_id.
                sql += " SELECT @@IDENTITY AS 'Identity';";

                openConnection();

                // Opened in this method and closed in its finally block, so the insert and the
                // identity SELECT run on the same connection.
                CM = new OleDbCommand(sql, CN);
                // Parameters bind by position to the '?' list, so this sequence must match the
                // column order exactly.
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = ordemServico.tipoLaudo_id;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = ordemServico.projeto_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = ordemServico.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = ordemServico.usuario_id;
                CM.Parameters.Add("vistoriador_id", OleDbType.Numeric, 18).Value = ordemServico.vistoriador_id;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = ordemServico.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = ordemServico.veiculo_id;
                CM.Parameters.Add("ordemServico_codigo", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_codigo;
                CM.Parameters.Add("ordemServico_condutor", OleDbType.VarChar, 300).Value = ordemServico.ordemServico_condutor;
                CM.Parameters.Add("ordemServico_status", OleDbType.VarChar, 1).Value = ordemServico.ordemServico_status;
                // The creation time comes from the application clock at insert time. Any
                // ordemServico_dataCadastro on the input is ignored.
                CM.Parameters.Add("ordemServico_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                CM.Parameters.Add("ordemServico_numeroLaudo", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_numeroLaudo;
                CM.Parameters.Add("ordemServico_anoProcesso", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_anoProcesso;
                CM.Parameters.Add("ordemServico_nf", OleDbType.VarChar, 20).Value = ordemServico.ordemServico_nf;
                CM.Parameters.Add("ordemServico_placa", OleDbType.VarChar, 10).Value = ordemServico.ordemServico_placa;
                CM.Parameters.Add("ordemServico_chassi", OleDbType.VarChar, 35).Value = ordemServico.ordemServico_chassi;
                CM.Parameters.Add("ordemServico_renavam", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_renavam;
                CM.Parameters.Add("ordemServico_uf", OleDbType.VarChar, 2).Value = ordemServico.ordemServico_uf;
                // captador_id is added without a size, unlike the other numeric parameters.
                CM.Parameters.Add("captador_id", OleDbType.Numeric).Value = ordemServico.captador_id;

                // ExecuteScalar returns the identity from the trailing SELECT. A null result would
                // throw in Convert.ToInt64 and end in the catch block.
                idAtual = Convert.ToInt64(CM.ExecuteScalar());
                // An id of 0 is treated as a failed insert, and the order data is logged as JSON.
                if (idAtual == 0) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR DADOS DA OS.\n DADOS: " + JsonConvert.SerializeObject(ordemServico));

                // Only after this assignment does the caller have the key that the service rows
                // need.
                ordemServico.ordemServico_id = idAtual;
            }
            catch (Exception e)
            {
                // The input is null here only when the caller passed null, which fails at the
                // first line of the try block. A blank object is then created to carry the error.
                if (ordemServico == null) ordemServico = new LANREDOR.OrdemServico();

                ordemServico.codigoResultado = -1;
                ordemServico.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }

            // The same object is returned on success and on failure, and callers tell them apart
            // by codigoResultado.
            return ordemServico;
        }

        /// <summary>
        /// Overwrites an existing order row, found by ordemServico_id, with the values on the
        /// object. Returns false when no row matched or the command failed.
        /// </summary>
        private bool UpdateOrdemServico(LANREDOR.OrdemServico ordemServico)
        {
            string sql = "";
            bool ret = true;
            int retE = 0;

            try
            {
                // ordemServico_status and ordemServico_dataCadastro are not in the SET list, so an
                // update keeps the stored status and creation time. ordemServico_codigo is written
                // from the input, so the object must carry the code that was read earlier.
                sql = "UPDATE tblECVMAX_OrdemServico";
                sql += " SET tipoLaudo_id = ?";
                sql += " , projeto_id = ?";
                sql += " , empresa_id = ?";
                sql += " , usuario_id = ?";
                sql += " , vistoriador_id = ?";
                sql += " , proprietario_id = ?";
                sql += " , veiculo_id = ?";
                sql += " , ordemServico_codigo = ?";
                sql += " , ordemServico_condutor = ?";
                sql += " , ordemServico_numeroLaudo = ?";
                sql += " , ordemServico_anoProcesso = ?";
                sql += " , ordemServico_nf = ?";
                sql += " , ordemServico_placa = ?";
                sql += " , ordemServico_chassi = ?";
                sql += " , ordemServico_renavam = ?";
                sql += " , ordemServico_uf = ?";
                sql += " , captador_id = ?";
                // The id is concatenated as a number. An id of 0 matches no row, and the method
                // returns false.
                sql += " WHERE ordemServico_id = " + ordemServico.ordemServico_id;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                // 17 positional parameters in the same order as the 17 '?' placeholders in the SET
                // list.
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = ordemServico.tipoLaudo_id;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = ordemServico.projeto_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = ordemServico.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = ordemServico.usuario_id;
                CM.Parameters.Add("vistoriador_id", OleDbType.Numeric, 18).Value = ordemServico.vistoriador_id;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = ordemServico.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = ordemServico.veiculo_id;
                CM.Parameters.Add("ordemServico_codigo", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_codigo;
                CM.Parameters.Add("ordemServico_condutor", OleDbType.VarChar, 300).Value = ordemServico.ordemServico_condutor;
                CM.Parameters.Add("ordemServico_numeroLaudo", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_numeroLaudo;
                CM.Parameters.Add("ordemServico_anoProcesso", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_anoProcesso;
                CM.Parameters.Add("ordemServico_nf", OleDbType.VarChar, 20).Value = ordemServico.ordemServico_nf;
                CM.Parameters.Add("ordemServico_placa", OleDbType.VarChar, 10).Value = ordemServico.ordemServico_placa;
                CM.Parameters.Add("ordemServico_chassi", OleDbType.VarChar, 35).Value = ordemServico.ordemServico_chassi;
                CM.Parameters.Add("ordemServico_renavam", OleDbType.Numeric, 18).Value = ordemServico.ordemServico_renavam;
                CM.Parameters.Add("ordemServico_uf", OleDbType.VarChar, 2).Value = ordemServico.ordemServico_uf;
                CM.Parameters.Add("captador_id", OleDbType.Numeric).Value = ordemServico.captador_id;

                retE = CM.ExecuteNonQuery();
                // No row updated is reported as a failure, and the order data is logged as JSON.
                if (retE == 0) throw new Exception("OCORREU UM PROBLEMA AO ATUALIZAR ORDEM DE SERVIÇO.\n OS: " + JsonConvert.SerializeObject(ordemServico));
            }
            catch (Exception e)
            {
                // The exception is logged, and AtualizarOrdemServico turns the false into its own
                // error message.
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Gives the next order code for a company: 1 when select returns null, the latest code
        /// plus 1 otherwise, and 0 on any error.
        /// </summary>
        private long GetCodigoOrdemServico(long empresa_id)
        {
            string sql = "";
            long ret = 0;
            DataSet ds = null;

            try
            {
                // TOP 1 with ORDER BY ordemServico_id DESC reads the code of the most recently
                // inserted order for the company, not the largest code.
                sql = "SELECT TOP 1 ordemServico_codigo";
                sql += " FROM tblECVMAX_OrdemServico";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " ORDER BY ordemServico_id DESC";

                ds = select(sql);
                // A null DataSet starts the company's numbering at 1.
                if (ds == null) ret = 1;
                else
                {
                    // A latest stored code of 41 gives 42. An empty table throws at Rows[0], and
                    // the result becomes 0.
                    ret = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["ordemServico_codigo"]) + 1;
                }
            }
            catch (Exception e)
            {
                // 0 is the failure value that SalvarOrdemServico checks through
                // ordemServico_codigo.
                ret = 0;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Replaces all service rows of an order: deletes the existing ones, then inserts each item
        /// of the list. Returns false when any insert fails or the list is null.
        /// </summary>
        private bool SalvarServicosOrdemServico(long ordemServico_id, List<LANREDOR.ServicoOs> servicos)
        {
            // An empty list leaves ret true and the order with no service rows, which keeps it out
            // of the list queries that join tblECVMAX_ServicoOs.
            bool ret = true;

            try
            {
                //DELETANDO REGISTROS DE SERVIÇO DA ORDEM DE SERVIÇO
                DeleteAllServicosByOsId(ordemServico_id);

                //SALVANDO NOVOS SERVIÇOS
                for (int i = 0; i < servicos.Count; i++)
                {
                    // Stops at the first failed insert. The rows inserted before it, and the
                    // earlier delete, are not undone here.
                    if (!InsertServicoOS(ordemServico_id, servicos[i]))
                    {
                        // The failing item is already logged by InsertServicoOS.
                        ret = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Reached, for example, when servicos is null. DeleteAllServicosByOsId catches its
                // own errors, so a failed delete does not get here.
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Inserts one service row for an order. Returns false when the command fails or affects no
        /// row.
        /// </summary>
        private bool InsertServicoOS(long ordemServico_id, LANREDOR.ServicoOs servicoOs)
        {
            bool ret = true;
            string sql = "";
            int retE = 0;

            try
            {
                sql = "INSERT INTO tblECVMAX_ServicoOs";
                sql += " (ordemServico_id";
                sql += " , tipoVistoriaTO_id";
                sql += " , servicoOs_valorDesconto";
                sql += " , servicoOs_valorCobrado)";
                // Four positional placeholders, filled in the order of the column list.
                sql += " VALUES(?,?,?,?)";

                // Each service opens and closes the connection on its own, so a list of n services
                // makes n round trips.
                openConnection();

                CM = new OleDbCommand(sql, CN);
                // The order id comes from the caller, not from servicoOs, so the row always
                // belongs to the order being saved.
                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = ordemServico_id;
                CM.Parameters.Add("tipoVistoriaTO_id", OleDbType.Numeric, 18).Value = servicoOs.tipoVistoriaTO_id;
                CM.Parameters.Add("servicoOs_valorDesconto", OleDbType.Decimal).Value = servicoOs.servicoOs_valorDesconto;
                CM.Parameters.Add("servicoOs_valorCobrado", OleDbType.Decimal).Value = servicoOs.servicoOs_valorCobrado;

                retE = CM.ExecuteNonQuery();
                // The service is logged as JSON so that the failing item can be identified.
                if (retE == 0) throw new Exception("OPS! ERRO AO SALVAR SERVICO.\n SERVICO: " + JsonConvert.SerializeObject(servicoOs));
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Removes every service row of an order. Deleting zero rows is not an error, and failures
        /// are logged and never reported to the caller.
        /// </summary>
        private void DeleteAllServicosByOsId(long ordemServico_id)
        {
            string sql = "";

            try
            {
                // The id is a long concatenated into the SQL. An id with no services simply
                // deletes nothing.
                sql = "DELETE FROM tblECVMAX_ServicoOs WHERE ordemServico_id = " + ordemServico_id;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                // The affected row count is ignored, so a new order with no existing services
                // passes through.
                CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Logged and swallowed, so SalvarServicosOrdemServico continues with the inserts
                // even when the delete failed.
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Reads an order's service rows into ServicoOs objects. Returns null on failure.
        /// </summary>
        private List<LANREDOR.ServicoOs> GetServicosByOrdemServico(long ordemServico_id)
        {
            List<LANREDOR.ServicoOs> ret = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT servicoOs_id";
                sql += " ,ordemServico_id";
                sql += " ,tipoVistoriaTO_id";
                sql += " ,servicoOs_valorDesconto";
                sql += " ,servicoOs_valorCobrado";
                sql += " FROM tblECVMAX_ServicoOs";
                sql += " WHERE ordemServico_id = " + ordemServico_id;

                ds = select(sql);
                // A null DataSet is reported with the order id in the message.
                if (ds == null) throw new Exception("NENHUM SERVICO ENCONTRADO PARA OS INFORMADA.\n" + ordemServico_id);

                // Each row is mapped by column name.
                ret = new List<LANREDOR.ServicoOs>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    ret.Add(ClsUtil.ToObject<LANREDOR.ServicoOs>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception e)
            {
                // Null here becomes the servicos value of the single-order lookups.
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }

            return ret;
        }

        /// <summary>
        /// Builds a comma-separated list of the names of an order's service types, sorted by name.
        /// Returns "" when there are none or on any error, and does not log.
        /// </summary>
        public string GetDescricaoServicosByOrdemServicoID(long ordemServico_id)
        {
            DataSet ds = null;
            string sql = "";
            string descricao = "";

            try
            {
                sql = "SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome";
                sql += " FROM tblECVMAX_ServicoOs";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblECVMAX_ServicoOs.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                sql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = " + ordemServico_id;
                // Sorting makes the text stable. Types named B and A give "A, B".
                sql += " ORDER BY tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome";

                ds = select(sql);
                if (ds == null) throw new Exception("OCORREU UM PROBLEMA AO BUSCAR DESCRICAO DOS SERVICOS NO SERVIDOR.");

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    // Each name is followed by ", ", so "A, B, " is built before trimming.
                    descricao = descricao + ds.Tables["TBL"].Rows[i]["tipoVistoriaTO_nome"].ToString() + ", ";
                }

                // Removes the last ", ": "A, B, " becomes "A, B". With no rows descricao is "",
                // Substring gets a negative length and throws, and the catch block returns "".
                descricao = descricao.Substring(0, descricao.Length - 2).Trim();

            }
            catch (Exception)
            {
                // The exception is dropped without logging, unlike in the other methods here.
                descricao = "";
            }

            return descricao;
        }

        /// <summary>
        /// Sets an order's report number and process year by id. Returns false when no row was
        /// updated or the command failed.
        /// </summary>
        public bool UpdateDadosProcessoOrdemServico(long ordemServico_id, long ordemServico_numeroLaudo, long ordemServico_anoProcesso)
        {
            string sql = "";
            bool ret = true;
            int retE = 0;

            try
            {
                // Only these two columns change. All other order fields stay as stored.
                sql = "UPDATE tblECVMAX_OrdemServico SET";
                sql += " ordemServico_numeroLaudo = ? ";
                sql += " , ordemServico_anoProcesso = ? ";
                sql += " WHERE ordemServico_id = " + ordemServico_id;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                // Parameters are bound by position: numeroLaudo first, then anoProcesso, matching
                // the SET order.
                CM.Parameters.Add("ordemServico_numeroLaudo", OleDbType.Numeric).Value = ordemServico_numeroLaudo;
                CM.Parameters.Add("ordemServico_anoProcesso", OleDbType.Numeric).Value = ordemServico_anoProcesso;

                retE = CM.ExecuteNonQuery();
                // An unknown id updates no row and is reported as false.
                if (retE == 0) throw new Exception("Nenhum registro atualizado.");

            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each single quote, and maps
        /// null to "".
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            // Doubling a quote turns "AB'C" into "AB''C", which SQL Server reads back as AB'C
            // inside quotes. Null becomes "", so a null filter compares against the empty string.
            return valor == null ? "" : valor.Replace("'", "''");
        }
    }
}
