/*
 * Saves, updates, reads and changes the status of laudo rows in tblDORROVO_LaudoTO. It does this
 * through OleDb commands built on the inherited CM/CN fields and the inherited select helper, and
 * it drives helper classes for owner, vehicle, Detrannet data, images, checklist, service order
 * and videos. Both save paths write the owner, then the vehicle, then the laudo row, then the
 * dependent data in that order. Once the laudo row exists, a failing step deletes it through
 * RollBackLaudoDetran before reporting. Read paths load one row, map it to LaudoBanco and assemble
 * a LaudoEmitido or LaudoEmitidoMobile by querying each helper with the ids in that row. Failures
 * come back as codigoResultado/descricaoResultado, a false return or a null list, not as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using LANREDOR;
using System.Data;
using System.Security;
using System.Security.Cryptography;

namespace TELRERA.LAUDO
{
    /// <summary>
    /// Inherits openConnection, closeConnection, select and the CM command and CN connection fields
    /// from DataBase. Every write here builds its OleDbCommand into the same CM field on CN, and
    /// reads go through select, whose DataSet is read from a table named "TBL". A null DataSet is
    /// treated as a failed query throughout.
    /// </summary>
    public class LaudoTO : DataBase
    {
        /// <summary>
        /// The helper objects live in fields, but each operation assigns fresh instances before
        /// using them. They therefore carry nothing useful between calls, except objOs, which
        /// salvarLaudoTOMobile creates only when it is still null.
        /// </summary>
        private TELRERA.PROPRIETARIO.Proprietario objProprietario;
        private TELRERA.USUARIO.Usuario objUsuaior;
        private TELRERA.VEICULO.Veiculo objVeiculo;
        private TELRERA.DETRANNET.DetranNet objDetrannet;
        private TELRERA.IMAGENS.Imagens objImagens;
        private TELRERA.CHECKLIST.CheckListSISCSV objCkeckList;
        private TipoVistoriaTO objTipoVistoriaTo;
        private TELRERA.MUNICIPIO.Municipio objMunicipio;
        private TELRERA.ORDEMSERVICO.OrdemServico objOs;
        private TELRERA.VIDEO.Video objVideoVistoria;

        /// <summary>
        /// Saves a complete new laudo: owner, vehicle, laudo row, then Detrannet data, images and
        /// checklist. On success it returns the same object it received, with the saved owner,
        /// vehicle and reread laudo put back into it. On any failure it returns a new LaudoEmitido
        /// holding ERRO_DATA_CENTER and the message.
        /// </summary>
        public LaudoEmitido salvarLaudoTO(LaudoEmitido laudo)
        {
            LaudoEmitido lret = null;
            try
            {
                // The helpers are created here rather than where they are declared, so each save
                // works with new instances.
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                // The owner and vehicle are saved first and their returned objects replace the
                // inputs. The proprietario_id and veiculo_id that salvarDadosLaudo binds into the
                // insert are read from these replaced objects.
                laudo.inicialProprietario.proprietario = objProprietario.salvarDadosProprietario(laudo.inicialProprietario.proprietario);
                laudo.veiculo = objVeiculo.salvarDadosVeiculo(laudo.veiculo);
                // salvarDadosLaudo does not throw; it signals failure with codigoResultado on the
                // returned LaudoBanco. Turning that into an exception here jumps to the outer
                // catch before anything that depends on laudo_id is written.
                laudo.laudo = salvarDadosLaudo(laudo);
                if (laudo.laudo.codigoResultado == (long)TipoErro.ERRO_DATA_CENTER)
                    throw new Exception(laudo.laudo.descricaoResultado);
                // From this point the laudo row exists. Each failing step first deletes that row
                // with RollBackLaudoDetran, then logs a transaction of type 19 with a
                // step-specific text, then throws so the outer catch builds the error result. Only
                // the tblDORROVO_LaudoTO row is deleted here; the owner and vehicle saved above
                // are not touched.
                if (!objDetrannet.salvarDadosDetrannetTO(laudo))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO DADOS DETRANNET", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar dados do detrannet no servidor.");
                }
                // Images and checklist are keyed by the laudo_id obtained from the reread row, so
                // they must run after salvarDadosLaudo has filled laudo.laudo.
                if (!objImagens.salvarImagensTO(laudo.laudo.laudo_id, laudo.imagens))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO IMAGENS", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar imagens no servidor.");
                }
                if (!objCkeckList.salvarCheckListVistoriaTO(laudo.laudo.laudo_id, laudo.resultado.checkList))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO CHECKLIST", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar checklist no servidor.");
                }
                // lret is set before the success log so that a logging failure cannot turn a saved
                // laudo into an error result. The inner catch only records the problem, and the
                // method still returns the saved object.
                lret = laudo;
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.SALVAR_LAUDO_TO), laudo.laudo.usuario_idVistoriador, "LAUDO TO SALVO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo.laudo.laudo_id);
                }
                catch (Exception ex)
                {
                    Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                // Errors are returned as data, not thrown. Callers must test codigoResultado
                // against ERRO_DATA_CENTER and read descricaoResultado for the exception text.
                lret = new LaudoEmitido();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Queries tblDORROVO_LaudoSISCSV rows joined to their vehicle that are not approved but
        /// authenticated, registered within the last 30 days, for one plate. It returns true when
        /// select yields a DataSet and false when it yields null or anything throws.
        /// </summary>
        public bool GetLaudoRetorno(string placa)
        {
            bool retorno = false;
            String sql = "";
            try
            {
                sql = "select laudoSISCSV_id  ";
                sql = sql + " from tblDORROVO_LaudoSISCSV";
                sql = sql + " inner join tblDORROVO_Veiculo on  tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoSISCSV.veiculo_id";
                sql = sql + " where laudoSISCSV_aprovado = 0 and laudoSISCSV_autenticado = 1 ";
                // The registration date is cut to its first 10 characters with style 121
                // (yyyy-mm-dd) and compared with datetimes, so each row counts as midnight of its
                // day. If it is now 15:00 on day N, the lower bound is 15:00 on day N-30. A row
                // from day N-30 then falls below it and is excluded, while rows from day N-29 up
                // to today match.
                sql = sql + " and (CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro, 121)) ";
                sql = sql + " between GETDATE()-30 and GETDATE() ";
                // A null plate becomes an empty string, and each single quote is doubled to stay
                // inside the SQL literal. For example, AB'C is sent as 'AB''C'.
                sql = sql + " and veiculo_placa = '" + (placa ?? "").Replace("'", "''") + "'";

                DataSet ds = select(sql);
                if (ds == null)
                {
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR RELATÓRIO DE LAUDOS DE VISTORIA EMITIDOS.");
                }
                // The result depends only on select returning a DataSet; the number of matching
                // rows is not inspected here.
                retorno = true;
            }
            catch (Exception e)
            {
                retorno = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Does the same check as GetLaudoRetorno against tblDORROVO_LaudoTO and its laudoTO_*
        /// columns. It has the same 30-day window, the same quote doubling and the same
        /// true-when-a-DataSet-comes-back result.
        /// </summary>
        public bool GetLaudoRetornoTO(string placa)
        {
            bool retorno = false;
            String sql = "";
            try
            {
                sql = "select laudoTO_id  ";
                sql = sql + " from tblDORROVO_LaudoTO";
                sql = sql + " inner join tblDORROVO_Veiculo on  tblDORROVO_Veiculo.veiculo_id = tblDORROVO_LaudoTO.veiculo_id";
                sql = sql + " where laudoTO_aprovado = 0 and laudoTO_autenticado = 1 ";
                sql = sql + " and (CONVERT(CHAR(10), tblDORROVO_LaudoTO.laudoTO_dataCadastro, 121)) ";
                sql = sql + " between GETDATE()-30 and GETDATE() ";
                // Quote doubling and null-to-empty work as in GetLaudoRetorno, so a plate
                // containing ' still stays inside the literal.
                sql = sql + " and veiculo_placa = '" + (placa ?? "").Replace("'", "''") + "'";

                DataSet ds = select(sql);
                if (ds == null)
                {
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR RELATÓRIO DE LAUDOS DE VISTORIA EMITIDOS.");
                }
                retorno = true;
            }
            catch (Exception e)
            {
                retorno = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Mobile save path. It can create a service order first when none is attached, then
        /// follows the same owner, vehicle, laudo and dependent-data order as salvarLaudoTO, with
        /// an optional video step at the end. The returned object has its media fields cleared;
        /// failures return a new LaudoEmitidoMobile with ERRO_DATA_CENTER.
        /// </summary>
        public LaudoEmitidoMobile salvarLaudoTOMobile(LaudoEmitidoMobile laudo)
        {
            LaudoEmitidoMobile lret = null;
            try
            {
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                // objVideoVistoria is created on every call because the video step below may use
                // it.
                objVideoVistoria = new VIDEO.Video();
                // A service order is built only when the request carries neither an order object
                // nor an ordemServico_id. If either is present, the laudo is saved against
                // whatever order id it already has.
                if (laudo.ordemServico == null && laudo.laudo.ordemServico_id == 0)
                {
                    laudo.ordemServico = new OrdemServicoEmitida();

                    laudo.ordemServico.ordemServico = new OrdemServico();
                    // The order copies plate, chassis, renavam, invoice and UF from the vehicle
                    // and initial-owner data, so these must already be filled in the request.
                    laudo.ordemServico.ordemServico.ordemServico_placa = laudo.veiculo.veiculo_placa;
                    laudo.ordemServico.ordemServico.ordemServico_chassi = laudo.veiculo.veiculo_chassi;
                    laudo.ordemServico.ordemServico.ordemServico_renavam = laudo.veiculo.veiculo_renavam;
                    laudo.ordemServico.ordemServico.ordemServico_nf = laudo.inicialProprietario.notaFiscal;
                    laudo.ordemServico.ordemServico.ordemServico_uf = laudo.inicialProprietario.uf;
                    laudo.ordemServico.ordemServico.projeto_id = Convert.ToInt64(laudo.laudo.projeto_id);
                    laudo.ordemServico.ordemServico.tipoLaudo_id = Convert.ToInt32(laudo.inicialProprietario.tipoVistoriaTO_id);
                    // The requesting user is recorded as both usuario_id and vistoriador_id of the
                    // new order.
                    laudo.ordemServico.ordemServico.usuario_id = laudo.idUsuario;
                    laudo.ordemServico.ordemServico.vistoriador_id = laudo.idUsuario;
                    // anoProcesso and numeroProcesso are converted with Convert.ToInt64.
                    // Non-numeric text throws FormatException, which ends in the outer catch as an
                    // error result before anything is written.
                    laudo.ordemServico.ordemServico.ordemServico_anoProcesso = Convert.ToInt64(laudo.inicialProprietario.anoProcesso);
                    laudo.ordemServico.ordemServico.ordemServico_numeroLaudo = Convert.ToInt64(laudo.inicialProprietario.numeroProcesso);
                    // The order created here always gets status "A", captador_id 0 and an empty
                    // condutor.
                    laudo.ordemServico.ordemServico.ordemServico_status = "A";
                    laudo.ordemServico.ordemServico.captador_id = 0;
                    laudo.ordemServico.ordemServico.empresa_id = laudo.idEmpresa;
                    laudo.ordemServico.ordemServico.ordemServico_condutor = "";

                    laudo.ordemServico.veiculo = laudo.veiculo;
                    laudo.ordemServico.proprietario = laudo.inicialProprietario.proprietario;

                    // The new order gets exactly one service. Its charged value is valorVistoria,
                    // its discount is 0, and both ids are left at 0 before the save.
                    laudo.ordemServico.servicos = new List<ServicoOs>();
                    ServicoOs objServico = new ServicoOs();

                    objServico.servicoOs_id = 0;
                    objServico.ordemServico_id = 0;
                    objServico.servicoOs_valorCobrado = Convert.ToDecimal(laudo.inicialProprietario.valorVistoria); ;
                    objServico.servicoOs_valorDesconto = 0;                   
                    objServico.tipoVistoriaTO_id = laudo.inicialProprietario.tipoVistoriaTO_id;

                    laudo.ordemServico.servicos.Add(objServico);

                    // objOs is created only if this instance has none yet. An instance left over
                    // from an earlier read on the same LaudoTO object is reused.
                    if (objOs == null)
                        objOs = new ORDEMSERVICO.OrdemServico();

                    // SalvarOrdemServico returns the order object that replaces the request's one,
                    // and its codigoResultado decides whether the save continues.
                    laudo.ordemServico = objOs.SalvarOrdemServico(laudo.ordemServico);

                    // Anything other than TipoSucesso.SUCESSO stops the save before owner, vehicle
                    // or laudo are written. No rollback is needed at this point.
                    if (laudo.ordemServico.codigoResultado != (long)TipoSucesso.SUCESSO)
                        throw new Exception("Ocorreu um problema ao salvar dados da ordem de serviço no servidor.");

                    // The id of the order just created is copied into laudo.laudo so that
                    // salvarDadosLaudoMobile binds it into ordemServico_id of the new row.
                    laudo.laudo.ordemServico_id = laudo.ordemServico.ordemServico.ordemServico_id;
                }
                laudo.inicialProprietario.proprietario = objProprietario.salvarDadosProprietario(laudo.inicialProprietario.proprietario);
                laudo.veiculo = objVeiculo.salvarDadosVeiculo(laudo.veiculo);
                // The mobile insert rereads the row through getlaudoTOByidMobile. A failure comes
                // back as codigoResultado, not as an exception, which is why the next line checks
                // it.
                laudo.laudo = salvarDadosLaudoMobile(laudo);
                if (laudo.laudo.codigoResultado == (long)TipoErro.ERRO_DATA_CENTER)
                    throw new Exception(laudo.laudo.descricaoResultado);
                // The Detrannet and image steps use their mobile variants. The
                // rollback-then-log-then-throw sequence is the same as in salvarLaudoTO.
                if (!objDetrannet.salvarDadosDetrannetTOMobile(laudo))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO DADOS DETRANNET", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar dados do detrannet no servidor.");
                }
                if (!objImagens.salvarImagensTOMobile(laudo.laudo.laudo_id, laudo.imagens))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO IMAGENS", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar imagens no servidor.");
                }

                // The checklist uses the same salvarCheckListVistoriaTO call as the non-mobile
                // path.
                if (!objCkeckList.salvarCheckListVistoriaTO(laudo.laudo.laudo_id, laudo.resultado.checkList))
                {
                    RollBackLaudoDetran(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO CHECKLIST", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar checklist no servidor.");
                }

                // Videos are optional. A null videosMobileVistoria skips this step entirely, while
                // a non-null list that fails to save rolls the laudo back like the other steps.
                if (laudo.videosMobileVistoria != null)
                {
                    if (!objVideoVistoria.SaveVideosMobile(laudo.laudo.empresa_id, laudo.laudo.laudo_id, laudo.videosMobileVistoria))
                    {
                        RollBackLaudoDetran(laudo.laudo.laudo_id);
                        SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO VIDEO", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                        throw new Exception("Ocorreu um problema ao salvar videos mobile no servidor.");
                    }
                }

                // As in salvarLaudoTO, the result is fixed before the success log so a logging
                // error cannot change it.
                lret = laudo;
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.SALVAR_LAUDO_TO_MOBILE), laudo.laudo.usuario_idVistoriador, "LAUDO TO MOBILE SALVO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo.laudo.laudo_id);
                }
                catch (Exception ex)
                {
                    Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
                // The images and all video fields are nulled on the returned object, so the
                // response carries the saved ids and result codes without the media it received.
                lret.imagens = null;
                lret.videoVistoria = null;
                lret.vistoria_video = null;
                lret.videosMobileVistoria =null;
            }
            catch (Exception e)
            {
                // A new object replaces the request on failure, so none of the request's data
                // comes back to the caller.
                lret = new LaudoEmitidoMobile();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Updates an existing laudo and its related data in the order owner, vehicle, laudo row,
        /// Detrannet, images, checklist. Unlike the save paths, nothing is undone: a failure after
        /// the first step leaves the earlier updates in place, and only the returned
        /// ERRO_DATA_CENTER result reports it.
        /// </summary>
        public LaudoEmitido atualizarLaudo(LaudoEmitido laudo)
        {
            LaudoEmitido lret = null;
            try
            {
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                // The owner and vehicle helpers report success as a boolean here. The update path
                // throws on false instead of checking a result code.
                if (!objProprietario.atualizarDadosProprietario(laudo.inicialProprietario.proprietario))
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO PROPRIÉTARIO NO DATA CENTER");
                // When the collected chassis differs from the vehicle's, the collected value wins
                // and is written to the vehicle in the next step.
                if (laudo.veiculo.veiculo_chassi != laudo.dadosColetados.chassi)
                    laudo.veiculo.veiculo_chassi = laudo.dadosColetados.chassi;
                if (!objVeiculo.atualizarDadosVeiculo(laudo.veiculo))
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO VEÍCULO NO DATA CENTER");
                if(!atualizarDadosLaudo(laudo))
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO LAUDO NO DATA CENTER");
                // Detrannet data, images and checklist go through the same save calls as a new
                // laudo, keyed by the existing laudo.laudo.laudo_id.
                if (!objDetrannet.salvarDadosDetrannetTO(laudo))
                    throw new Exception("OPS! OCORREU UM ERRO AO SALVAR DADOS DETRANNET NO DATA CENTER.");
                if (!objImagens.salvarImagensTO(laudo.laudo.laudo_id, laudo.imagens))
                    throw new Exception("OPS! OCORREU UM ERRO AO SALVAR IMAGENS DA VISTORIA NO DATA CENTER.");
                if (!objCkeckList.salvarCheckListVistoriaTO(laudo.laudo.laudo_id, laudo.resultado.checkList))
                    throw new Exception("OPS! OCORREU UM ERRO AO SALVAR CHECKLIST DA VISTORIA NO DATA CENTER.");
                

                // The input object is returned unchanged on success; the laudo row is not reread
                // after the update.
                lret = laudo;
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.ATUALIZAR_LAUDO_TO), laudo.laudo.usuario_idVistoriador, "LAUDO TO ATUALIZADO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo.laudo.laudo_id);
                }
                catch (Exception ex)
                {
                    Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                lret = new LaudoEmitido();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Rewrites the editable columns of one tblDORROVO_LaudoTO row. It returns false when the
        /// command throws or no row matches the id, and the connection is closed in finally either
        /// way.
        /// </summary>
        private bool atualizarDadosLaudo(LaudoEmitido TO)
        {
            Boolean ret = true;
            String sql = "";
            Int64 linhasAfetadas = 0;
            try
            {
                // The charged value is fetched before openConnection, because GetValorCobradoLaudo
                // runs its own select.
                string ValorCobrado = GetValorCobradoLaudo(TO.laudo.laudo_id);

                // OleDb binds ? placeholders by position, not by name. The Parameters.Add calls
                // below must stay in the same order as these SET clauses, and inserting a column
                // means inserting its parameter at the matching place.
                sql = "UPDATE tblDORROVO_LaudoTO SET";
                sql += " tipoVistoriaTO_id = ?";
                sql += " , projeto_id = ?";
                sql += " , empresa_id = ?";
                sql += " , proprietario_id = ?";
                sql += " , veiculo_id = ?";
                sql += " , usuario_id = ?";
                sql += " , usuario_idVistoriador = ?";
                sql += " , laudoTO_chassiColetado = ?";
                sql += " , laudoTO_motorColetado = ?";
                sql += " , laudoTO_plaqueta = ?";
                sql += " , laudoTO_dificilAcesso = ?";
                sql += " , laudoTO_recall = ?";
                sql += " , laudoTO_situacaoChassi = ?";
                sql += " , laudoTO_origemChassi = ?";
                sql += " , laudoTO_situacaoMotor = ?";
                sql += " , laudoTO_dataVistoria = ?";
                sql += " , laudoTO_dataValidade = ?";
                sql += " , laudoTO_lacre = ?";
                sql += " , laudoTO_observacao = ?";
                sql += " , laudoTO_status = ?";
                sql += " , laudoTO_aprovado = ?";
                sql += " , tipoPlacaInutulizada_id = ?";
                sql += " , laudoTO_serialPlacaDianteira = ?";
                sql += " , laudoTO_serialPlacaTraseira = ?";                               
                sql += " , laudoTO_numeroBoleto = ?";
                sql += " , laudoTO_analise = ?";
                sql += " , laudoTO_valorBoleto = ?";
                sql += " , tipoLaudo_id = ?";                
                // The row id is concatenated into the WHERE clause rather than bound, so it is not
                // among the positional parameters.
                sql += " WHERE laudoTO_id = " + TO.laudo.laudo_id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                // tipoVistoriaTO_id comes from inicialProprietario here, while salvarDadosLaudo
                // takes it from TO.laudo.
                CM.Parameters.Add("tipoVistoriaTO_id", OleDbType.Numeric, 18).Value = TO.inicialProprietario.tipoVistoriaTO_id;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = TO.laudo.projeto_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = TO.idEmpresa;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = TO.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = TO.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = TO.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = TO.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoTO_chassiColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.chassi;
                CM.Parameters.Add("laudoTO_motorColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.motor;
                CM.Parameters.Add("laudoTO_plaqueta", OleDbType.Boolean).Value = TO.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoTO_dificilAcesso", OleDbType.Boolean).Value = TO.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoTO_recall", OleDbType.Boolean).Value = TO.dadosColetados.recall;
                CM.Parameters.Add("laudoTO_situacaoChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoTO_origemChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoTO_situacaoMotor", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoTO_dataVistoria", OleDbType.Date).Value = TO.dadosColetados.dataVistoria;
                CM.Parameters.Add("laudoTO_dataValidade", OleDbType.Date).Value = TO.dadosColetados.dataValidade;
                CM.Parameters.Add("laudoTO_lacre", OleDbType.VarChar, 50).Value = TO.dadosColetados.lacre;
                CM.Parameters.Add("laudoTO_observacao", OleDbType.VarChar).Value = TO.resultado.observacao;
                // The status is derived only from the approval flag: approved writes "N", not
                // approved writes "I". Any status already stored on the row is overwritten.
                CM.Parameters.Add("laudoTO_status", OleDbType.VarChar, 2).Value = TO.resultado.aprovado ? "N" : "I";
                CM.Parameters.Add("laudoTO_aprovado", OleDbType.Boolean).Value = TO.resultado.aprovado;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoPlacaInutulizada_id;
                CM.Parameters.Add("laudoTO_serialPlacaDianteira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoTO_serialPlacaTraseira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("laudoTO_numeroBoleto", OleDbType.VarChar, 50).Value = TO.laudo.laudo_numeroBoleto;
                TELRERA.CONFIGURACAO.Configuracao objConfig = new TELRERA.CONFIGURACAO.Configuracao();
                // laudoTO_analise is 1 when VerificaMesaAnalise is true for the company and 0
                // otherwise. Both branches add the parameter at the same position, so the order is
                // kept.
                if (objConfig.VerificaMesaAnalise(TO.idEmpresa))
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = 1;
                else
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = 0;                
                // The boleto value prefers the sum of the order's services. When that lookup
                // returns null, it falls back to the first service of TO.ordemServico, which then
                // must be non-null and hold at least one service or the update fails.
                if(ValorCobrado != null)
                {
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = ValorCobrado;
                }
                else
                {
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = TO.ordemServico.servicos[0].servicoOs_valorCobrado.ToString();
                }
                // tipoLaudo_id is bound as VarChar here, while both inserts bind it as Numeric.
                CM.Parameters.Add("tipoLaudo_id", OleDbType.VarChar, 50).Value = TO.laudo.tipoLaudo_id;
                // ExecuteNonQuery returns the affected row count. Zero means no row had this
                // laudoTO_id and is treated as a failure.
                linhasAfetadas = CM.ExecuteNonQuery();
                if (linhasAfetadas == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO LAUDO NO DATA CENTER");

            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                // The connection opened above is closed whether the update succeeded or not.
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Inserts a new tblDORROVO_LaudoTO row from a LaudoEmitido and returns the LaudoBanco read
        /// back by getlaudoTOByid. On failure it returns a LaudoBanco holding ERRO_DATA_CENTER and
        /// the message instead of throwing.
        /// </summary>
        private LaudoBanco salvarDadosLaudo(LaudoEmitido TO)
        {
            LaudoBanco lret = null;
            String sql = "";
            Int64 idinserido = 0;
            try
            {
                // The sum is looked up with the id currently in TO.laudo. If no row matches that
                // id, GetValorCobradoLaudo returns null and laudo_valorBoleto from the request is
                // used below.
                var ValorCobrado = GetValorCobradoLaudo(TO.laudo.laudo_id); 
                sql = "INSERT INTO tblDORROVO_LaudoTO";
                sql += " (tipoVistoriaTO_id";
                sql += " , projeto_id";
                sql += " , empresa_id";
                sql += " , proprietario_id";
                sql += " , veiculo_id";
                sql += " , usuario_id";
                sql += " , usuario_idVistoriador";
                sql += " , laudoTO_chassiColetado";
                sql += " , laudoTO_motorColetado";
                sql += " , laudoTO_plaqueta";
                sql += " , laudoTO_dificilAcesso";
                sql += " , laudoTO_recall";
                sql += " , laudoTO_situacaoChassi";
                sql += " , laudoTO_origemChassi";
                sql += " , laudoTO_situacaoMotor";
                sql += " , laudoTO_dataVistoria";
                sql += " , laudoTO_dataValidade";
                sql += " , laudoTO_lacre";
                sql += " , laudoTO_observacao";
                sql += " , laudoTO_status";
                sql += " , laudoTO_aprovado";
                sql += " , tipoPlacaInutulizada_id";
                sql += " , laudoTO_serialPlacaDianteira";
                sql += " , laudoTO_serialPlacaTraseira";
                sql += " , videoVistoria_id";
                sql += " , laudoTO_numeroBoleto";
                sql += " , laudoTO_analise";
                sql += " , ordemServico_id";
                sql += " , laudoTO_valorBoleto";
                sql += " , laudoTO_mobile";                
                sql += " , laudoTO_dataInicio";
                sql += " , laudoTO_duracao";
                sql += " , tipoLaudo_id";
                sql += ")";
                // The batch inserts the row and then runs SELECT SCOPE_IDENTITY(). ExecuteScalar
                // therefore yields the identity generated by this insert in this scope, which
                // becomes the new laudo id.
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";
                openConnection();
                CM = new OleDbCommand(sql, CN);
                // Parameters are added in the same order as the column list above, as positional
                // OleDb binding requires.
                CM.Parameters.Add("tipoVistoriaTO_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoVistoriaTO_id;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = TO.laudo.projeto_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = TO.idEmpresa;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = TO.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = TO.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = TO.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = TO.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoTO_chassiColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.chassi;
                CM.Parameters.Add("laudoTO_motorColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.motor;
                CM.Parameters.Add("laudoTO_plaqueta", OleDbType.Boolean).Value = TO.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoTO_dificilAcesso", OleDbType.Boolean).Value = TO.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoTO_recall", OleDbType.Boolean).Value = TO.dadosColetados.recall;
                CM.Parameters.Add("laudoTO_situacaoChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoTO_origemChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoTO_situacaoMotor", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoTO_dataVistoria", OleDbType.Date).Value = TO.dadosColetados.dataVistoria;

                // For projeto_id 3, the stored validity is computed from the inspection date: 90
                // days later when approved, 10 days later when not. For example, an inspection on
                // the 1st of a 30-day month that is not approved gets the 11th. Other projects
                // store dataValidade as sent.
                if (TO.laudo.projeto_id == 3)
                {
                    DateTime d = Convert.ToDateTime(TO.dadosColetados.dataVistoria);
                    if (TO.resultado.aprovado)
                        d = d.AddDays(90);
                    else
                        d = d.AddDays(10);
                    // The computed date is bound as a yyyy-MM-dd string to a Date parameter, so no
                    // time of day is stored with it.
                    CM.Parameters.Add("laudoTO_dataValidade", OleDbType.Date).Value = d.ToString("yyyy-MM-dd");
                }
                else
                {
                    CM.Parameters.Add("laudoTO_dataValidade", OleDbType.Date).Value = TO.dadosColetados.dataValidade;
                }

                CM.Parameters.Add("laudoTO_lacre", OleDbType.VarChar, 50).Value = TO.dadosColetados.lacre;
                CM.Parameters.Add("laudoTO_observacao", OleDbType.VarChar).Value = TO.resultado.observacao;
                CM.Parameters.Add("laudoTO_status", OleDbType.VarChar, 2).Value = TO.resultado.aprovado ? "N" : "I";
                CM.Parameters.Add("laudoTO_aprovado", OleDbType.Boolean).Value = TO.resultado.aprovado;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoPlacaInutulizada_id;
                CM.Parameters.Add("laudoTO_serialPlacaDianteira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoTO_serialPlacaTraseira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("videoVistoria_id", OleDbType.Numeric, 18).Value = TO.videoVistoria_id;
                CM.Parameters.Add("laudoTO_numeroBoleto", OleDbType.VarChar, 50).Value = TO.laudo.laudo_numeroBoleto;
                TELRERA.CONFIGURACAO.Configuracao objConfig = new TELRERA.CONFIGURACAO.Configuracao();
                // When VerificaMesaAnalise is true for the company, the insert always writes 1;
                // otherwise it writes laudo_analise from the request. The update and mobile paths
                // write 0 in that case.
                if (objConfig.VerificaMesaAnalise(TO.idEmpresa))
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = 1;
                else
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = TO.laudo.laudo_analise;
                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = TO.laudo.ordemServico_id;
                if (ValorCobrado != null)
                {
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = ValorCobrado;
                }
                else
                {
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = TO.laudo.laudo_valorBoleto;
                }

                CM.Parameters.Add("laudoTO_mobile", OleDbType.Integer).Value = TO.laudo.laudoSISCSV_mobile;               
                CM.Parameters.Add("laudoTO_dataInicio", OleDbType.Date).Value = TO.laudo.laudo_dataInicio;
                CM.Parameters.Add("laudoTO_duracao", OleDbType.Numeric, 18).Value = TO.laudo.laudo_duracao;
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoLaudo_id;
                // A zero identity is treated as a failed insert.
                idinserido = Convert.ToInt64(CM.ExecuteScalar());
                if (idinserido == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");
                // AtualizaLaudoRetorno reports failure only through its return value, which is not
                // checked here, so the save continues even if that update did not happen.
                if(TO.inicialProprietario.Tipo == "4") // CASO TENHA SIDO FEITO RETORNO DE INSPEÇÃO
                {
                    AtualizaLaudoRetorno(idinserido);
                }
                // The row is reread so that the returned LaudoBanco carries database-set columns
                // such as laudo_id, the registration date and the status as stored.
                TO = getlaudoTOByid(idinserido);
                lret = TO.laudo;
                
            }
            catch (Exception e)
            {
                // The LaudoBanco error object replaces laudo.laudo in the caller, which checks its
                // codigoResultado.
                lret = new LaudoBanco();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                // The connection is closed after the insert and the reread, whatever the outcome.
                closeConnection();
            }
            return lret;
        }

        /// <summary>
        /// Sets laudoTO_mobile to '4' on one laudo row. It returns false if the update throws or no
        /// row has that id, and nothing here logs the error.
        /// </summary>
        public Boolean AtualizaLaudoRetorno(Int64 id)
        {
            bool ret = true;
            String sql = "";
            Int64 idinserido = 0;
            try
            {

                // The id is concatenated into the SQL text; the value '4' is a literal, not a
                // parameter.
                sql = "UPDATE tblDORROVO_LaudoTO SET laudoTO_mobile = '4' WHERE laudoTO_id = " + id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                idinserido = CM.ExecuteNonQuery();
                if (idinserido == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");               
            }catch(Exception)
            {
                // The exception is dropped without logging, so the boolean result is the only
                // trace of a failure.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Inserts a laudo row from a mobile request and returns the LaudoBanco reread by
        /// getlaudoTOByidMobile. Unlike salvarDadosLaudo, it also writes the video text and
        /// localPermitido_id. It fills defaults for several null fields and accepts a status sent
        /// by the device.
        /// </summary>
        private LaudoBanco salvarDadosLaudoMobile(LaudoEmitidoMobile TO)
        {
            LaudoBanco lret = null;
            String sql = "";
            Int64 idinserido = 0;
            try
            {
                // Same charged-value lookup as the non-mobile insert. A null result makes the
                // boleto value fall back to the request.
                string ValorCobrado = GetValorCobradoLaudo(TO.laudo.laudo_id);
                sql = "INSERT INTO tblDORROVO_LaudoTO";
                sql += " (tipoVistoriaTO_id";
                sql += " , empresa_id";
                sql += " , proprietario_id";
                sql += " , veiculo_id";
                sql += " , usuario_id";
                sql += " , usuario_idVistoriador";
                sql += " , laudoTO_chassiColetado";
                sql += " , laudoTO_motorColetado";
                sql += " , laudoTO_plaqueta";
                sql += " , laudoTO_dificilAcesso";
                sql += " , laudoTO_recall";
                sql += " , laudoTO_situacaoChassi";
                sql += " , laudoTO_origemChassi";
                sql += " , laudoTO_situacaoMotor";
                sql += " , laudoTO_dataVistoria";
                sql += " , laudoTO_dataValidade";
                sql += " , laudoTO_lacre";
                sql += " , laudoTO_observacao";
                sql += " , laudoTO_status";
                sql += " , laudoTO_aprovado";
                sql += " , laudoTO_mobile";
                sql += " , laudoTO_video";
                sql += " , localPermitido_id";
                sql += " , tipoPlacaInutulizada_id";
                sql += " , laudoTO_serialPlacaDianteira";
                sql += " , laudoTO_serialPlacaTraseira";
                sql += " , videoVistoria_id";
                sql += " , laudoTO_numeroBoleto";
                sql += " , laudoTO_valorBoleto";
                sql += " , laudoTO_analise";
                sql += " , ordemServico_id";
                sql += " , tipoLaudo_id";
                sql += " , projeto_id";
                sql += " , laudoTO_dataInicio";
                sql += " , laudoTO_duracao";
                sql += ")";
                // Parameters below follow this column list exactly; the column order differs from
                // salvarDadosLaudo, so the two parameter lists are not interchangeable.
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";
                openConnection();
                CM = new OleDbCommand(sql, CN);
                // tipoVistoriaTO_id comes from inicialProprietario here, whereas salvarDadosLaudo
                // reads it from TO.laudo.
                CM.Parameters.Add("tipoVistoriaTO_id", OleDbType.Numeric, 18).Value = TO.inicialProprietario.tipoVistoriaTO_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = TO.idEmpresa;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = TO.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = TO.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = TO.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = TO.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoTO_chassiColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.chassi;
                CM.Parameters.Add("laudoTO_motorColetado", OleDbType.VarChar, 50).Value = TO.dadosColetados.motor;
                CM.Parameters.Add("laudoTO_plaqueta", OleDbType.Boolean).Value = TO.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoTO_dificilAcesso", OleDbType.Boolean).Value = TO.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoTO_recall", OleDbType.Boolean).Value = TO.dadosColetados.recall;
                CM.Parameters.Add("laudoTO_situacaoChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoTO_origemChassi", OleDbType.VarChar, 2).Value = TO.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoTO_situacaoMotor", OleDbType.VarChar, 2).Value = TO.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoTO_dataVistoria", OleDbType.Date).Value = TO.dadosColetados.dataVistoria;


                // Same validity rule as the non-mobile insert. With projeto_id 3, validity is the
                // inspection date plus 90 days when approved or 10 when not; other projects use
                // dataValidade as sent.
                if (TO.laudo.projeto_id == 3)
                {
                    DateTime d = Convert.ToDateTime(TO.dadosColetados.dataVistoria);
                    if (TO.resultado.aprovado)
                        d = d.AddDays(90);
                    else
                        d = d.AddDays(10);
                    CM.Parameters.Add("laudoTO_dataValidade", OleDbType.Date).Value = d.ToString("yyyy-MM-dd");
                }
                else
                {
                    CM.Parameters.Add("laudoTO_dataValidade", OleDbType.Date).Value = TO.dadosColetados.dataValidade;
                }

                CM.Parameters.Add("laudoTO_lacre", OleDbType.VarChar, 50).Value = TO.dadosColetados.lacre;
                CM.Parameters.Add("laudoTO_observacao", OleDbType.VarChar).Value = TO.resultado.observacao;
                // A status sent by the device is stored as-is. Only a null or empty status falls
                // back to "N" for approved and "I" for not approved.
                if (TO.laudo.laudo_status == "" || TO.laudo.laudo_status == null)
                {
                    CM.Parameters.Add("laudoTO_status", OleDbType.VarChar, 2).Value = TO.resultado.aprovado ? "N" : "I";
                }
                else
                {
                    CM.Parameters.Add("laudoTO_status", OleDbType.VarChar, 2).Value = TO.laudo.laudo_status;
                }
                CM.Parameters.Add("laudoTO_aprovado", OleDbType.Boolean).Value = TO.resultado.aprovado;
                CM.Parameters.Add("laudoTO_mobile", OleDbType.Integer).Value = TO.laudo.laudoSISCSV_mobile;
                // The video text goes into laudoTO_video as LongVarChar, separately from the video
                // list saved later through SaveVideosMobile.
                CM.Parameters.Add("laudoTO_video", OleDbType.LongVarChar).Value = TO.videoVistoria;
                CM.Parameters.Add("localPermitido_id", OleDbType.Numeric, 18).Value = TO.localPermitido_id;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoPlacaInutulizada_id;
                // Null plate serials are stored as empty strings rather than passed as null.
                CM.Parameters.Add("laudoTO_serialPlacaDianteira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaDianteira == null ? "" : TO.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoTO_serialPlacaTraseira", OleDbType.VarChar, 20).Value = TO.laudo.laudoTO_serialPlacaTraseira == null ? "" : TO.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("videoVistoria_id", OleDbType.Numeric, 18).Value = TO.videoVistoria_id;
                // A null boleto number is stored as "0".
                CM.Parameters.Add("laudoTO_numeroBoleto", OleDbType.VarChar, 50).Value = TO.laudo.laudo_numeroBoleto == null ? "0" : TO.laudo.laudo_numeroBoleto;

                if (ValorCobrado != null)
                {
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = ValorCobrado;
                }
                else
                {
                    // When the service sum is unavailable and the request has no boleto value, "0"
                    // is stored.
                    CM.Parameters.Add("laudoTO_valorBoleto", OleDbType.VarChar, 50).Value = TO.laudo.laudo_valorBoleto == null ? "0" : TO.laudo.laudo_valorBoleto;
                }

                TELRERA.CONFIGURACAO.Configuracao objConfig = new TELRERA.CONFIGURACAO.Configuracao();
                // The mobile insert writes 1 or 0 here and ignores any laudo_analise value in the
                // request.
                if (objConfig.VerificaMesaAnalise(TO.idEmpresa))
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = 1;
                else
                    CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = 0;
                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = TO.laudo.ordemServico_id;
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = TO.laudo.tipoLaudo_id;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = TO.laudo.projeto_id;
                // dataHora_inicio_vistoria is parsed with Convert.ToDateTime, so its text must be
                // a date the current culture can read, or the insert fails before running.
                CM.Parameters.Add("laudoTO_dataInicio", OleDbType.Date).Value = Convert.ToDateTime(TO.dataHora_inicio_vistoria);
                CM.Parameters.Add("laudoTO_duracao", OleDbType.Numeric).Value = TO.duracao_vistoria_minutos;
                // As in salvarDadosLaudo, the batch returns SCOPE_IDENTITY of this insert, and 0
                // is treated as failure.
                idinserido = Convert.ToInt64(CM.ExecuteScalar());
                if (idinserido == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");
                // The reread uses the mobile loader, so the returned LaudoBanco matches what
                // getlaudoTOByidMobile maps from the row.
                TO = getlaudoTOByidMobile(idinserido);
                lret = TO.laudo;
            }
            catch (Exception e)
            {
                lret = new LaudoBanco();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lret;
        }

        /// <summary>
        /// Deletes one laudo row and never throws to its caller. A missing row or a database error
        /// is only written through Err.LogError, so the save paths go on to raise their own message
        /// either way.
        /// </summary>
        private void RollBackLaudoDetran(Int64 laudoTO_id)
        {
            string sql = "";
            int i = 0;
            try
            {
                sql = "DELETE FROM tblDORROVO_LaudoTO WHERE laudoTO_id = " + laudoTO_id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                i = CM.ExecuteNonQuery();
                // Zero deleted rows means no row had this id; it is reported as an error in the
                // log only.
                if (i == 0)
                    throw new Exception("Ocorreu um erro ao realizar rollback do laudo " + laudoTO_id);
            }
            catch (Exception e)
            {
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
            finally
            {
                // The connection is closed here, so the transaction log written right after the
                // rollback starts with no open command from this method.
                closeConnection();
            }
        }

        /// <summary>
        /// Lists a company's laudos that still wait for authentication, each with its vehicle,
        /// owner, inspection type name and inspector name. It returns an empty list when nothing
        /// matches and null when anything fails, including a lookup for a single row.
        /// </summary>
        public List<LaudoEmitido> getAutenticacao(Int64 empresa_id)
        {
            List<LaudoEmitido> lret;
            String sql = "";
            try
            {
                sql = "SELECT laudoTO_id";
                sql += " ,tipoVistoriaTO_id";
                sql += " ,empresa_id";
                sql += " ,proprietario_id";
                sql += " ,veiculo_id";
                sql += " ,usuario_id";
                sql += " ,usuario_idVistoriador";
                sql += " ,laudoTO_chassiColetado";
                sql += " ,laudoTO_motorColetado";
                sql += " ,laudoTO_plaqueta";
                sql += " ,laudoTO_dificilAcesso";
                sql += " ,laudoTO_recall";
                sql += " ,laudoTO_situacaoChassi";
                sql += " ,laudoTO_origemChassi";
                sql += " ,laudoTO_situacaoMotor";
                sql += " ,laudoTO_dataVistoria";
                sql += " ,laudoTO_dataValidade";
                sql += " ,laudoTO_lacre";
                sql += " ,laudoTO_observacao";
                sql += " ,laudoTO_status";
                sql += " ,laudoTO_aprovado";
                sql += " ,laudoTO_autenticado";
                sql += " ,laudoTO_pdf";
                sql += " ,laudoTO_numeroSISCSV";
                sql += " ,laudoTO_dataCadastro";
                sql += " ,tipoVistoriaTO_id";
                // The inspector name comes from a correlated subquery on tblDORROVO_Usuario, so no
                // extra lookup per row is needed for it.
                sql += " ,(SELECT usuario_nome FROM tblDORROVO_Usuario WHERE usuario_id = tblDORROVO_LaudoTO.usuario_idVistoriador) AS vistoriador_nome";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " WHERE laudoTO_autenticado = 0";
                // empresa_id is concatenated into the SQL as a number.
                sql+= " AND empresa_id = " + empresa_id;
                TELRERA.CONFIGURACAO.Configuracao objConfig = new TELRERA.CONFIGURACAO.Configuracao();
                // When VerificaMesaAnalise is true for the company, only rows whose
                // laudoTO_analise is 3 are listed.
                if (objConfig.VerificaMesaAnalise(empresa_id))
                    sql += " AND laudoTO_analise = 3";
                // Rows set to status 'D' by desativarLaudoTO are left out.
                sql += " AND laudoTO_status <> 'D'";
                // DATEDIFF with MINUTE counts minute boundaries crossed, not elapsed seconds. A
                // row registered at 12:00:30 is still listed at 13:59:10 (119) and drops out at
                // 14:00:05 (120).
                sql += " AND DATEDIFF(MINUTE,laudoTO_dataCadastro, GETDATE()) < 120";
                DataSet ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");
                lret = new List<LaudoEmitido>();
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objTipoVistoriaTo = new TipoVistoriaTO();
                // Each row costs three further lookups: vehicle, owner and inspection type. If any
                // of them throws, the whole list is discarded and null is returned.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LaudoBanco l = new LaudoBanco();
                    l.empresa_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["empresa_id"]);
                    l.laudo_aprovado = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoTO_aprovado"]);
                    l.laudo_autenticado = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoTO_autenticado"]);
                    l.laudo_chassiColetado = ds.Tables["TBL"].Rows[i]["laudoTO_chassiColetado"].ToString();
                    l.laudo_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoTO_dataCadastro"]);
                    l.laudo_dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoTO_dataValidade"]);
                    l.laudo_dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoTO_dataVistoria"]);
                    l.laudo_dificilAcesso = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoTO_dificilAcesso"]);
                    l.laudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["laudoTO_id"]);
                    l.laudo_lacre = ds.Tables["TBL"].Rows[i]["laudoTO_lacre"].ToString();
                    l.laudo_motorColetado = ds.Tables["TBL"].Rows[i]["laudoTO_motorColetado"].ToString();
                    l.laudo_numeroSISCSV = ds.Tables["TBL"].Rows[i]["laudoTO_numeroSISCSV"].ToString();
                    l.laudo_observacao = ds.Tables["TBL"].Rows[i]["laudoTO_observacao"].ToString();
                    l.laudo_origemChassi = ds.Tables["TBL"].Rows[i]["laudoTO_origemChassi"].ToString();
                    l.laudo_plaqueta = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoTO_plaqueta"]);
                    l.laudo_recall = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoTO_recall"]);
                    l.laudo_situacaoChassi = ds.Tables["TBL"].Rows[i]["laudoTO_situacaoChassi"].ToString();
                    l.laudo_situacaoMotor = ds.Tables["TBL"].Rows[i]["laudoTO_situacaoMotor"].ToString();
                    l.laudo_status = ds.Tables["TBL"].Rows[i]["laudoTO_status"].ToString();
                    l.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["proprietario_id"]);
                    l.usuario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["usuario_id"]);
                    l.usuario_idVistoriador = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["usuario_idVistoriador"]);
                    l.veiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["veiculo_id"]);
                    // tipoLaudo_id on the returned LaudoBanco is filled from the tipoVistoriaTO_id
                    // column, not from tipoLaudo_id, which this query does not select.
                    l.tipoLaudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoVistoriaTO_id"]);
                    Veiculo v = objVeiculo.getVeiculoById(l.veiculo_id);
                    Proprietario p = objProprietario.getProprietarioById(l.proprietario_id);
                    LaudoEmitido aul = new LaudoEmitido();
                    aul.laudo = l;
                    aul.inicialProprietario = new IniciaisProprietario();
                    aul.inicialProprietario.proprietario = p;
                    aul.inicialProprietario.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoVistoriaTO_id"]);
                    aul.veiculo = v;
                    // getTipoVistoriaTOById must return an object for every row's type id, because
                    // its name is read directly.
                    aul.tipo = objTipoVistoriaTo.getTipoVistoriaTOById(aul.inicialProprietario.tipoVistoriaTO_id).tipoVistoriaTO_nome;
                    aul.vistoriador_nome = ds.Tables["TBL"].Rows[i]["vistoriador_nome"].ToString();
                    lret.Add(aul);

                }
            }
            catch (Exception)
            {
                // The exception is not logged here, and the list built so far is discarded.
                lret = null;
            }
            return lret;
        }

        /// <summary>
        /// Loads one laudo by id and assembles the full LaudoEmitido: row data, vehicle, owner,
        /// inspector, images, checklist with its datasets, Detrannet data, service order and UF.
        /// The observation is prefixed with the order's laudo number. Any failure, including no
        /// matching row, returns a LaudoEmitido holding ERRO_DATA_CENTER.
        /// </summary>
        public LaudoEmitido getlaudoTOByid(Int64 idLaudo)
        {
            LaudoEmitido lret = null;
            String sql = "";
            try
            {
                // Aliases rename the laudoTO_* columns to laudo_* names. The reads below use these
                // names, and the whole row goes to ClsUtil.ToObject<LaudoBanco>.
                sql = "SELECT laudoTO_id AS laudo_id";
                sql += " , tipoVistoriaTO_id";
                sql += " ,empresa_id";
                sql += " ,proprietario_id";
                sql += " ,veiculo_id";
                sql += " ,usuario_id";
                sql += " ,usuario_idVistoriador";
                sql += " ,laudoTO_chassiColetado AS laudo_chassiColetado";
                sql += " ,laudoTO_motorColetado AS laudo_motorColetado";
                sql += " ,laudoTO_plaqueta AS laudo_plaqueta";
                sql += " ,laudoTO_dificilAcesso AS laudo_dificilAcesso";
                sql += " ,laudoTO_recall AS laudo_recall";
                sql += " ,laudoTO_situacaoChassi AS laudo_situacaoChassi";
                sql += " ,laudoTO_origemChassi AS laudo_origemChassi";
                sql += " ,laudoTO_situacaoMotor AS laudo_situacaoMotor";
                sql += " ,laudoTO_dataVistoria AS laudo_dataVistoria";
                sql += " ,laudoTO_dataValidade AS laudo_dataValidade";
                sql += " ,laudoTO_lacre AS laudo_lacre";
                sql += " ,laudoTO_observacao AS laudo_observacao";
                sql += " ,laudoTO_status AS laudo_status";
                sql += " ,laudoTO_aprovado AS laudo_aprovado";
                sql += " ,laudoTO_autenticado AS laudo_autenticado";
                sql += " ,laudoTO_pdf AS laudo_pdf";
                sql += " ,laudoTO_numeroSISCSV AS laudo_numeroSISCSV";
                sql += " ,laudoTO_dataCadastro AS laudo_dataCadastro";
                sql += " ,tipoPlacaInutulizada_id";
                sql += " ,laudoTO_serialPlacaDianteira";
                sql += " ,laudoTO_serialPlacaTraseira";
                sql += " ,laudoTO_numeroBoleto AS laudo_numeroBoleto";
                sql += " ,laudoTO_analise AS laudo_analise";
                sql += " , ordemServico_id";
                sql += " , laudoTO_valorBoleto AS laudo_valorBoleto";
                sql += " , laudoTO_mobile AS laudoSISCSV_mobile";
                sql += " , tipoLaudo_id";
                sql += " , projeto_id";
                sql += " , localPermitido_id";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " WHERE laudoTO_id = " + idLaudo;
                DataSet ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");
                LaudoBanco l = new LaudoBanco();
                // Rows[0] throws when no row has this id, which lands in the catch and yields the
                // error result.
                l = ClsUtil.ToObject<LaudoBanco>(ds.Tables["TBL"].Rows[0]);
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();
                // Each helper is queried with ids from the mapped row. Their results feed the
                // composed object, and dl is read for several fields, so a null Detrannet result
                // ends in the catch.
                Veiculo v = objVeiculo.getVeiculoById(l.veiculo_id);
                Proprietario p = objProprietario.getProprietarioById(l.proprietario_id);
                Usuario u = objUsuaior.getUsuarioById(l.usuario_idVistoriador);
                List<ImagemVistoria> i = objImagens.getImagensByIdLaudoTO(l.laudo_id);
                List<CheckList> c = objCkeckList.getCheckListVistoriaTOByLaudoID(l.laudo_id);
                DadosDetrannetLaudo dl = objDetrannet.getDadosByLaudoTOId(l.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(l.ordemServico_id);
                DadosColetados d = new DadosColetados();
                d.chassi = ds.Tables["TBL"].Rows[0]["laudo_chassiColetado"].ToString();
                d.motor = ds.Tables["TBL"].Rows[0]["laudo_motorColetado"].ToString();
                // Both dates are converted with Convert.ToDateTime, so a NULL in either column
                // makes the whole load fail.
                d.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataVistoria"]);
                d.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataValidade"]);
                d.lacre = ds.Tables["TBL"].Rows[0]["laudo_lacre"].ToString();
                d.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudo_situacaoChassi"].ToString();
                d.origemChassi = ds.Tables["TBL"].Rows[0]["laudo_origemChassi"].ToString();
                d.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudo_situacaoMotor"].ToString();
                ResultadoVistoria r = new ResultadoVistoria();
                r.observacao = ds.Tables["TBL"].Rows[0]["laudo_observacao"].ToString();
                r.aprovado = l.laudo_aprovado;
                // The Detrannet flags are copied onto the result, so ResultadoVistoria reflects
                // what was saved through salvarDadosDetrannetTO.
                r.baixarVeiculo = dl.detrannet_baixarVeiculo;
                r.criticarMotor = dl.detrannet_criticarMotor;
                r.motorNaoVisualizado = dl.detrannet_motorNaoVisualizado;
                r.mudarPlaca = dl.detrannet_mudarPlaca;
                r.remarcarChassi = dl.detrannet_remarcarChassi;
                r.remarcarMotor = dl.detrannet_remarcarMotor;
                r.checkList = c;
                // Only this loader fills dsCheckList and dsCheckListNC; the other loaders leave
                // them unset. The non-conformity query also depends on projeto_id.
                r.dsCheckList = objCkeckList.getDataSetCheckListTOByLaudoID(l.laudo_id);
                r.dsCheckListNC = objCkeckList.GetCheckListNC(l.laudo_id, l.projeto_id);
                lret = new LaudoEmitido();
                lret.laudo = l;
                lret.inicialProprietario = new IniciaisProprietario();
                // Outside projeto_id 4, the UF comes from getMunicipioByCodigo. For projeto_id 4,
                // GetMunicipioByCodigoSP is tried first and getMunicipioByCodigo only when it
                // returns null. A municipality code of 0 leaves uf unset in both cases.
                if (l.projeto_id != 4)
                {
                    if (v.Municipio_Codigo != 0)
                        lret.inicialProprietario.uf = objMunicipio.getMunicipioByCodigo(v.Municipio_Codigo).Municipio_UF;
                }
                else
                {
                    if (v.Municipio_Codigo != 0)
                    {
                        Municipio objMun = objMunicipio.GetMunicipioByCodigoSP(v.Municipio_Codigo);
                        if (objMun == null)
                            objMun = objMunicipio.getMunicipioByCodigo(v.Municipio_Codigo);
                        lret.inicialProprietario.uf = objMun.Municipio_UF;
                    }
                }
                // Process year and number come from the Detrannet data, while chassis, invoice,
                // plate and renavam come from the vehicle record, not from the laudo row.
                lret.inicialProprietario.anoProcesso = dl.detrannet_anoProcesso.ToString();
                lret.inicialProprietario.chassi = v.veiculo_chassi;
                lret.inicialProprietario.notaFiscal = v.veiculo_notaFiscal;
                lret.inicialProprietario.numeroProcesso = dl.detrannet_numeroProcesso.ToString();
                lret.inicialProprietario.placa = v.veiculo_placa;
                lret.inicialProprietario.renavam = v.veiculo_renavam.ToString();
                lret.inicialProprietario.proprietario = p;
                lret.inicialProprietario.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaTO_id"]);
                lret.inicialProprietario.vistoriador = u;
                lret.ordemServico = os;
                lret.dadosColetados = d;
                lret.resultado = r;
                lret.imagens = i;
                lret.veiculo = v;
                lret.tipo = "VISTORIA TO";
                // With a service order, numeroLaudo/anoProcesso plus a newline is prepended unless
                // the observation already contains the number as a substring. The existing text
                // then has each \n turned into Environment.NewLine. For example, with number 123
                // and year Y, "Sem avarias" becomes "123/Y", a newline, then "Sem avarias". A text
                // already containing 41234 is left unchanged, because 123 occurs inside it.
                if(lret.ordemServico != null)
                    if (!lret.resultado.observacao.Contains(lret.ordemServico.ordemServico.ordemServico_numeroLaudo.ToString()))
                        lret.resultado.observacao = lret.ordemServico.ordemServico.ordemServico_numeroLaudo.ToString() + "/" + lret.ordemServico.ordemServico.ordemServico_anoProcesso.ToString() + System.Environment.NewLine + lret.resultado.observacao.Replace("\n", System.Environment.NewLine);
                
            }
            catch (Exception e)
            {
                // The error object has no laudo, owner or vehicle, only the result code and the
                // message.
                lret = new LaudoEmitido();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Loads a laudo of one company through its service order code, optionally narrowed to one
        /// laudoTO_id. With laudoTO_id 0, it first looks up the newest laudo for that code. It
        /// composes the same object as getlaudoTOByid, without the checklist datasets and without
        /// the observation prefix.
        /// </summary>
        public LaudoEmitido GetlaudoTOByOrdemServicoId(Int64 empresa_id, Int64 laudoTO_id, Int64 ordemServico_codigo)
        {
            LaudoEmitido lret = null;
            String sql = "";
            try
            {                
                // A zero id is replaced by the highest laudoTO_id linked to the order code. If
                // that lookup also returns 0, the query below runs without the id filter.
                if(laudoTO_id == 0)
                    laudoTO_id = GetLaudoIdByOrdemServicoCodigo(empresa_id, ordemServico_codigo);

                sql = "SELECT laudoTO_id AS laudo_id";
                sql += " , tblDORROVO_LaudoTO.tipoVistoriaTO_id";
                sql += " , tblDORROVO_LaudoTO.empresa_id";
                sql += " , tblDORROVO_LaudoTO.proprietario_id";
                sql += " , tblDORROVO_LaudoTO.veiculo_id";
                sql += " , tblDORROVO_LaudoTO.usuario_id";
                sql += " , tblDORROVO_LaudoTO.usuario_idVistoriador";
                sql += " , tblDORROVO_LaudoTO.laudoTO_chassiColetado AS laudo_chassiColetado";
                sql += " , tblDORROVO_LaudoTO.laudoTO_motorColetado AS laudo_motorColetado";
                sql += " , tblDORROVO_LaudoTO.laudoTO_plaqueta AS laudo_plaqueta";
                sql += " , tblDORROVO_LaudoTO.laudoTO_dificilAcesso AS laudo_dificilAcesso";
                sql += " , tblDORROVO_LaudoTO.laudoTO_recall AS laudo_recall";
                sql += " , tblDORROVO_LaudoTO.laudoTO_situacaoChassi AS laudo_situacaoChassi";
                sql += " , tblDORROVO_LaudoTO.laudoTO_origemChassi AS laudo_origemChassi";
                sql += " , tblDORROVO_LaudoTO.laudoTO_situacaoMotor AS laudo_situacaoMotor";
                sql += " , tblDORROVO_LaudoTO.laudoTO_dataVistoria AS laudo_dataVistoria";
                sql += " , tblDORROVO_LaudoTO.laudoTO_dataValidade AS laudo_dataValidade";
                sql += " , tblDORROVO_LaudoTO.laudoTO_lacre AS laudo_lacre";
                sql += " , tblDORROVO_LaudoTO.laudoTO_observacao AS laudo_observacao";
                sql += " , tblDORROVO_LaudoTO.laudoTO_status AS laudo_status";
                sql += " , tblDORROVO_LaudoTO.laudoTO_aprovado AS laudo_aprovado";
                sql += " , tblDORROVO_LaudoTO.laudoTO_autenticado AS laudo_autenticado";
                sql += " , tblDORROVO_LaudoTO.laudoTO_pdf AS laudo_pdf";
                sql += " , tblDORROVO_LaudoTO.laudoTO_numeroSISCSV AS laudo_numeroSISCSV";
                sql += " , tblDORROVO_LaudoTO.laudoTO_dataCadastro AS laudo_dataCadastro";
                sql += " , tblDORROVO_LaudoTO.tipoPlacaInutulizada_id";
                sql += " , tblDORROVO_LaudoTO.laudoTO_serialPlacaDianteira";
                sql += " , tblDORROVO_LaudoTO.laudoTO_serialPlacaTraseira";
                sql += " , tblDORROVO_LaudoTO.laudoTO_numeroBoleto AS laudo_numeroBoleto";
                sql += " , tblDORROVO_LaudoTO.laudoTO_analise AS laudo_analise";
                sql += " , tblDORROVO_LaudoTO.ordemServico_id";
                sql += " , tblDORROVO_LaudoTO.laudoTO_mobile as laudoSISCSV_mobile";
                sql += " , tblDORROVO_LaudoTO.laudoTO_valorBoleto AS laudo_valorBoleto";
                sql += " , tblDORROVO_LaudoTO.tipoLaudo_id";
                sql += " , tblDORROVO_LaudoTO.projeto_id";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " INNER JOIN tblDORROVO_OrdemServico ON tblDORROVO_OrdemServico.ordemServico_id = tblDORROVO_LaudoTO.ordemServico_id";
                sql += " WHERE tblDORROVO_LaudoTO.empresa_id = " + empresa_id;

                // Without the id filter, every laudo of that order code in the company matches.
                // The query has no ORDER BY, so which one comes first in Rows[0] is left to the
                // database.
                if(laudoTO_id != 0)
                    sql += " AND tblDORROVO_LaudoTO.laudoTO_id = " + laudoTO_id;

                sql += " AND tblDORROVO_OrdemServico.ordemServico_codigo = " + ordemServico_codigo;

                DataSet ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");
                LaudoBanco l = new LaudoBanco();
                // Rows[0] throws when nothing matches, which lands in the catch and returns the
                // ERRO_DATA_CENTER result.
                l = ClsUtil.ToObject<LaudoBanco>(ds.Tables["TBL"].Rows[0]);
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();
                Veiculo v = objVeiculo.getVeiculoById(l.veiculo_id);
                Proprietario p = objProprietario.getProprietarioById(l.proprietario_id);
                Usuario u = objUsuaior.getUsuarioById(l.usuario_idVistoriador);
                List<ImagemVistoria> i = objImagens.getImagensByIdLaudoTO(l.laudo_id);
                List<CheckList> c = objCkeckList.getCheckListVistoriaTOByLaudoID(l.laudo_id);
                DadosDetrannetLaudo dl = objDetrannet.getDadosByLaudoTOId(l.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(l.ordemServico_id);
                DadosColetados d = new DadosColetados();
                d.chassi = ds.Tables["TBL"].Rows[0]["laudo_chassiColetado"].ToString();
                d.motor = ds.Tables["TBL"].Rows[0]["laudo_motorColetado"].ToString();
                d.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataVistoria"]);
                d.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataValidade"]);
                d.lacre = ds.Tables["TBL"].Rows[0]["laudo_lacre"].ToString();
                d.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudo_situacaoChassi"].ToString();
                d.origemChassi = ds.Tables["TBL"].Rows[0]["laudo_origemChassi"].ToString();
                d.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudo_situacaoMotor"].ToString();
                ResultadoVistoria r = new ResultadoVistoria();
                r.observacao = ds.Tables["TBL"].Rows[0]["laudo_observacao"].ToString();
                r.aprovado = l.laudo_aprovado;
                r.baixarVeiculo = dl.detrannet_baixarVeiculo;
                r.criticarMotor = dl.detrannet_criticarMotor;
                r.motorNaoVisualizado = dl.detrannet_motorNaoVisualizado;
                r.mudarPlaca = dl.detrannet_mudarPlaca;
                r.remarcarChassi = dl.detrannet_remarcarChassi;
                r.remarcarMotor = dl.detrannet_remarcarMotor;
                // Unlike getlaudoTOByid, this loader sets only checkList on the result, not
                // dsCheckList or dsCheckListNC.
                r.checkList = c;
                lret = new LaudoEmitido();
                lret.laudo = l;
                lret.inicialProprietario = new IniciaisProprietario();
                // The UF rule is the same as in getlaudoTOByid: the SP lookup first, only for
                // projeto_id 4, and a municipality code of 0 leaves uf unset.
                if (lret.laudo.projeto_id != 4)
                {
                    if (v.Municipio_Codigo != 0)
                        lret.inicialProprietario.uf = objMunicipio.getMunicipioByCodigo(v.Municipio_Codigo).Municipio_UF;
                }
                else
                {
                    if (v.Municipio_Codigo != 0)
                    {
                        Municipio objMun = objMunicipio.GetMunicipioByCodigoSP(v.Municipio_Codigo);
                        if (objMun == null)
                            objMun = objMunicipio.getMunicipioByCodigo(v.Municipio_Codigo);
                        lret.inicialProprietario.uf = objMun.Municipio_UF;
                    }
                }
                lret.inicialProprietario.anoProcesso = dl.detrannet_anoProcesso.ToString();
                lret.inicialProprietario.chassi = v.veiculo_chassi;
                lret.inicialProprietario.notaFiscal = v.veiculo_notaFiscal;
                lret.inicialProprietario.numeroProcesso = dl.detrannet_numeroProcesso.ToString();
                lret.inicialProprietario.placa = v.veiculo_placa;
                lret.inicialProprietario.renavam = v.veiculo_renavam.ToString();
                lret.inicialProprietario.proprietario = p;
                lret.inicialProprietario.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaTO_id"]);
                lret.inicialProprietario.vistoriador = u;
                lret.ordemServico = os;
                lret.dadosColetados = d;
                lret.resultado = r;
                lret.imagens = i;
                lret.veiculo = v;
                // The observation is returned exactly as stored, without the order-number prefix
                // that getlaudoTOByid adds.
                lret.tipo = "VISTORIA TO";

            }
            catch (Exception e)
            {
                lret = new LaudoEmitido();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Finds the newest laudoTO_id of a company linked to a service order code. It returns 0
        /// when nothing matches or the query fails.
        /// </summary>
        private Int64 GetLaudoIdByOrdemServicoCodigo(Int64 empresa_id, Int64 ordemServico_codigo)
        {
            String sql = "";
            Int64 laudoTO_Id = 0;
            DataSet dsRetorno = null;
            try
            {
                sql = "SELECT  TOP 1 tblDORROVO_LaudoTO.laudoTO_id";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " INNER JOIN tblDORROVO_OrdemServico ON tblDORROVO_LaudoTO.ordemServico_id = tblDORROVO_OrdemServico.ordemServico_id";
                sql += " WHERE tblDORROVO_LaudoTO.empresa_id = " + empresa_id;
                sql += " AND tblDORROVO_OrdemServico.ordemServico_codigo = " + ordemServico_codigo;
                // Ordering by id descending with TOP 1 picks the most recently inserted laudo when
                // an order has several.
                sql += " ORDER BY tblDORROVO_LaudoTO.laudoTO_id DESC";
                dsRetorno = select(sql);

                if (dsRetorno == null)
                    throw new Exception("NENHUM LAUDO ENCONTRADO PARA OS PARAMETROS INFORMADOS.");

                // With no matching row, Rows[0] throws and the catch turns that into 0. The caller
                // cannot tell an empty result from a query error.
                laudoTO_Id = Convert.ToInt64(dsRetorno.Tables["TBL"].Rows[0]["laudoTO_id"]);

            }
            catch (Exception)
            {
                laudoTO_Id = 0;
            }
            return laudoTO_Id;
        }

        /// <summary>
        /// Mobile version of getlaudoTOByid. It returns LaudoEmitidoMobile with mobile images, the
        /// stored video text and the list of mobile videos, and it applies a different UF lookup
        /// order. Failures return a LaudoEmitidoMobile with ERRO_DATA_CENTER.
        /// </summary>
        public LaudoEmitidoMobile getlaudoTOByidMobile(Int64 idLaudo)
        {
            LaudoEmitidoMobile lret = null;
            String sql = "";
            try
            {
                sql = "SELECT laudoTO_id AS laudo_id";
                sql += " , tipoVistoriaTO_id";
                sql += " ,empresa_id";
                sql += " ,proprietario_id";
                sql += " ,veiculo_id";
                sql += " ,usuario_id";
                sql += " ,usuario_idVistoriador";
                sql += " ,laudoTO_chassiColetado AS laudo_chassiColetado";
                sql += " ,laudoTO_motorColetado AS laudo_motorColetado";
                sql += " ,laudoTO_plaqueta AS laudo_plaqueta";
                sql += " ,laudoTO_dificilAcesso AS laudo_dificilAcesso";
                sql += " ,laudoTO_recall AS laudo_recall";
                sql += " ,laudoTO_situacaoChassi AS laudo_situacaoChassi";
                sql += " ,laudoTO_origemChassi AS laudo_origemChassi";
                sql += " ,laudoTO_situacaoMotor AS laudo_situacaoMotor";
                sql += " ,laudoTO_dataVistoria AS laudo_dataVistoria";
                sql += " ,laudoTO_dataValidade AS laudo_dataValidade";
                sql += " ,laudoTO_lacre AS laudo_lacre";
                sql += " ,laudoTO_observacao AS laudo_observacao";
                sql += " ,laudoTO_status AS laudo_status";
                sql += " ,laudoTO_aprovado AS laudo_aprovado";
                sql += " ,laudoTO_autenticado AS laudo_autenticado";
                sql += " ,laudoTO_pdf AS laudo_pdf";
                sql += " ,laudoTO_numeroSISCSV AS laudo_numeroSISCSV";
                sql += " ,laudoTO_dataCadastro AS laudo_dataCadastro";
                sql += " ,tipoPlacaInutulizada_id";
                sql += " ,laudoTO_serialPlacaDianteira";
                sql += " ,laudoTO_serialPlacaTraseira";
                sql += " ,laudoTO_numeroBoleto AS laudo_numeroBoleto";
                sql += " ,laudoTO_analise AS laudo_analise";
                sql += " ,laudoTO_valorBoleto AS laudo_valorBoleto";
                sql += " ,laudoTO_mobile AS laudoSISCSV_mobile";
                sql += " ,tipoLaudo_id";
                sql += " ,projeto_id";
                sql += " ,ordemServico_id";
                // laudoTO_video is selected here so the stored video text can be returned in
                // videoVistoria.
                sql += " ,laudoTO_video";
                sql += " ,localPermitido_id";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " WHERE laudoTO_id = " + idLaudo;
                DataSet ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");
                LaudoBanco l = new LaudoBanco();
                l = ClsUtil.ToObject<LaudoBanco>(ds.Tables["TBL"].Rows[0]);
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CHECKLIST.CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();
                objVideoVistoria = new VIDEO.Video();
                Veiculo v = objVeiculo.getVeiculoById(l.veiculo_id);
                Proprietario p = objProprietario.getProprietarioById(l.proprietario_id);
                Usuario u = objUsuaior.getUsuarioById(l.usuario_idVistoriador);
                // Images are read with the mobile variant, giving ImagemVistoriaMobile items
                // instead of ImagemVistoria.
                List<ImagemVistoriaMobile> i = objImagens.getImagensByIdLaudoTOMobile(l.laudo_id);
                List<CheckList> c = objCkeckList.getCheckListVistoriaTOByLaudoID(l.laudo_id);
                DadosDetrannetLaudo dl = objDetrannet.getDadosByLaudoTOId(l.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(l.ordemServico_id);
                DadosColetados d = new DadosColetados();
                d.chassi = ds.Tables["TBL"].Rows[0]["laudo_chassiColetado"].ToString();
                d.motor = ds.Tables["TBL"].Rows[0]["laudo_motorColetado"].ToString();
                d.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataVistoria"]);
                d.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataValidade"]);
                d.lacre = ds.Tables["TBL"].Rows[0]["laudo_lacre"].ToString();
                d.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudo_situacaoChassi"].ToString();
                d.origemChassi = ds.Tables["TBL"].Rows[0]["laudo_origemChassi"].ToString();
                d.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudo_situacaoMotor"].ToString();
                ResultadoVistoria r = new ResultadoVistoria();
                r.observacao = ds.Tables["TBL"].Rows[0]["laudo_observacao"].ToString();
                r.aprovado = l.laudo_aprovado;
                r.baixarVeiculo = dl.detrannet_baixarVeiculo;
                r.criticarMotor = dl.detrannet_criticarMotor;
                r.motorNaoVisualizado = dl.detrannet_motorNaoVisualizado;
                r.mudarPlaca = dl.detrannet_mudarPlaca;
                r.remarcarChassi = dl.detrannet_remarcarChassi;
                r.remarcarMotor = dl.detrannet_remarcarMotor;
                r.checkList = c;
                lret = new LaudoEmitidoMobile();
                lret.laudo = l;
                lret.inicialProprietario = new IniciaisProprietario();
                // For every project, getMunicipioByCodigo is tried first and
                // GetMunicipioByCodigoSP only when it returns null. There is no check for a code
                // of 0, so if both lookups return null, reading Municipio_UF ends in the catch.
                Municipio tecnologia = objMunicipio.getMunicipioByCodigo(v.Municipio_Codigo);
                if (tecnologia == null)
                    tecnologia = objMunicipio.GetMunicipioByCodigoSP(v.Municipio_Codigo); 
                lret.inicialProprietario.uf = tecnologia.Municipio_UF;
                lret.inicialProprietario.anoProcesso = dl.detrannet_anoProcesso.ToString();
                lret.inicialProprietario.chassi = v.veiculo_chassi;
                lret.inicialProprietario.notaFiscal = v.veiculo_notaFiscal;
                lret.inicialProprietario.numeroProcesso = dl.detrannet_numeroProcesso.ToString();
                lret.inicialProprietario.placa = v.veiculo_placa;
                lret.inicialProprietario.renavam = v.veiculo_renavam.ToString();
                lret.inicialProprietario.proprietario = p;
                lret.inicialProprietario.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaTO_id"]);
                lret.inicialProprietario.vistoriador = u;
                lret.dadosColetados = d;
                lret.resultado = r;
                // The service order is attached as loaded, and the observation is not prefixed
                // with its number.
                lret.ordemServico = os;
                lret.imagens = i;
                lret.veiculo = v;
                lret.tipo = "VISTORIA TO";
                lret.videoVistoria = ds.Tables["TBL"].Rows[0]["laudoTO_video"].ToString();
                // Videos are loaded by laudo id after all other data, so a video lookup failure
                // discards the whole result.
                lret.videosMobileVistoria = objVideoVistoria.GetAllVideoVistoriaMobile(lret.laudo.laudo_id);
            }
            catch (Exception e)
            {
                lret = new LaudoEmitidoMobile();
                lret.codigoResultado = (long)TipoErro.ERRO_DATA_CENTER;
                lret.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lret;
        }

        /// <summary>
        /// Marks a laudo with status 'D', which hides it from getAutenticacao. It returns false
        /// when no row has the id or the update throws, and logs a DESATIVAR_LAUDO transaction on
        /// success.
        /// </summary>
        public Boolean desativarLaudoTO(Int64 codigoLaudo, Int64 vistoriador_id)
        {
            Boolean ret = true;
            String sql = "";
            Int32 linhasAfetadas = 0;
            try
            {
                // The status is set without any other check on the row, so a laudo that is already
                // 'D' is updated again and still counts as one affected row.
                sql = "UPDATE tblDORROVO_LaudoTO SET laudoTO_status='D' WHERE laudoTO_id = " + codigoLaudo;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                linhasAfetadas = CM.ExecuteNonQuery();
                if (linhasAfetadas == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO DESATIVAR LAUDO.");
                try
                {
                    // The transaction log is attempted only after the update succeeded, and a log
                    // failure does not change the true result.
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.DESATIVAR_LAUDO), vistoriador_id, "LAUDO TO DESATIVADO NO DATA CENTER", TipoLaudo.VISTORIA_TO, codigoLaudo);
                }
                catch (Exception e)
                {
                    Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Sets laudoTO_autenticado to true on one row. It returns false when no row matches or the
        /// command throws, then logs an UPLOAD_LAUDO_ASSINADO transaction.
        /// </summary>
        public Boolean SetLaudoAutenticado(Int64 laudo_id, Int64 vistoriador_id)
        {
            Boolean ret = true;
            String sql = "";
            Int32 linhasAfetadas = 0;
            try
            {
                sql = "UPDATE tblDORROVO_LaudoTO SET laudoTO_autenticado = ?";
                sql += "  WHERE laudoTO_id = " + laudo_id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                // The flag is bound as a Boolean parameter, while the id stays in the SQL text.
                CM.Parameters.Add("laudoTO_autenticado", OleDbType.Boolean).Value = true;
                linhasAfetadas = CM.ExecuteNonQuery();
                if (linhasAfetadas == 0)
                    throw new Exception("OPS! OCORREU UM ERRO AO SETAR LAUDO COMO AUTENTICADO.\n" + sql);
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.UPLOAD_LAUDO_ASSINADO), vistoriador_id, "LAUDO TO DESATIVADO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Marks a laudo authenticated and stores its SISCSV number and PDF bytes. When statusUniv
        /// is "S", it also sets the status to "IA". It returns false when no row matches or the
        /// command throws.
        /// </summary>
        public Boolean SetLaudoDFAutenticado(Int64 laudo_id, String numeroSISCSV, Byte[] pdf, Int64 vistoriador_id, String statusUniv)
        {
            Boolean ret = true;
            String sql = "";
            Int32 linhasAfetadas = 0;
            try
            {
                sql = "UPDATE tblDORROVO_LaudoTO SET laudoTO_autenticado = ?";
                sql += ", laudoTO_numeroSISCSV = ? ";
                sql += ", laudoTO_pdf = ?  ";
                // The status clause is appended after laudoTO_pdf, so its parameter has to be
                // added last as well to keep the positional binding aligned.
                if (statusUniv == "S")
                    sql += " , laudoTO_status = ?";
                sql += " WHERE laudoTO_id = " + laudo_id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("laudoTO_autenticado", OleDbType.Boolean).Value = true;
                CM.Parameters.Add("laudoTO_numeroSISCSV", OleDbType.VarChar).Value = numeroSISCSV;
                // The PDF goes in as LongVarBinary with no size limit set here.
                CM.Parameters.Add("laudoTO_pdf", OleDbType.LongVarBinary).Value = pdf;
                // Same "S" test as above. Adding this parameter without the matching SQL clause,
                // or the reverse, would shift or leave a value unbound.
                if (statusUniv == "S")
                    CM.Parameters.Add("laudoTO_status", OleDbType.VarChar).Value = "IA";
                linhasAfetadas = CM.ExecuteNonQuery();

                if (linhasAfetadas == 0)
                    throw new Exception("OPS! OCORREU UM ERRO AO SETAR LAUDO COMO AUTENTICADO.\n" + sql);
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.UPLOAD_LAUDO_ASSINADO), vistoriador_id, "LAUDO TO DESATIVADO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Marks a laudo authenticated and stores the SISCSV number, a caller-supplied status and
        /// the PDF in one update. It returns false when no row matches or the command throws.
        /// </summary>
        public Boolean SetLaudoSPAutenticado(Int64 laudo_id, String numeroSISCSV, String laudo_status, Byte[] pdf, Int64 vistoriador_id)
        {
            Boolean ret = true;
            String sql = "";
            Int32 linhasAfetadas = 0;
            try
            {
                sql = "UPDATE tblDORROVO_LaudoTO SET laudoTO_autenticado = ?, laudoTO_numeroSISCSV = ? ,laudoTO_status = ?, laudoTO_pdf = ?  WHERE laudoTO_id = " + laudo_id;
                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("laudoTO_autenticado", OleDbType.Boolean).Value = true;
                // The SISCSV number parameter is sized at 15 characters, so a longer value is cut
                // to that size or rejected by the provider before it reaches the column.
                CM.Parameters.Add("laudoTO_numeroSISCSV", OleDbType.VarChar, 15).Value = numeroSISCSV;
                // The status is written exactly as the caller passes it, with no mapping from the
                // approval flag.
                CM.Parameters.Add("laudoTO_status", OleDbType.VarChar).Value = laudo_status;
                CM.Parameters.Add("laudoTO_pdf", OleDbType.LongVarBinary).Value = pdf;
                linhasAfetadas = CM.ExecuteNonQuery();

                if (linhasAfetadas == 0)
                    throw new Exception("OPS! OCORREU UM ERRO AO SETAR LAUDO COMO AUTENTICADO.\n" + sql);
                try
                {
                    SalvarLogTransacao(Convert.ToInt64(TipoLogTransacao.UPLOAD_LAUDO_ASSINADO), vistoriador_id, "LAUDO TO DESATIVADO NO DATA CENTER", TipoLaudo.VISTORIA_TO, laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                ret = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return ret;
        }

        /// <summary>
        /// Writes a transaction log from a LogTransacao and returns the same object. On error it
        /// returns a log with codigoResultado -1 and the message; on success it leaves
        /// codigoResultado unset.
        /// </summary>
        public LogTransacao SalvarCancelamentoLaudo(LogTransacao log)
        {
            try
            {
                // SalvarLogTransacao handles its own errors. The catch below is reached when
                // reading log's fields fails, for example when log is null.
                SalvarLogTransacao(log.tipoLog_id, log.usuario_id, log.logTransacao_descricao,log.tipolaudo,log.numeroLaudo);
            }
            catch (Exception e)
            {
                // A null log is replaced by a new instance so the error code and message can still
                // be returned.
                if (log == null)
                    log = new LogTransacao();
                log.codigoResultado = -1;
                log.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return log;
        }

        /// <summary>
        /// Wrapper around TELRERA.LOGS.Logs.SalvarLogTransacao that never throws. Every success log
        /// and rollback log in this class goes through it, so a logging problem never interrupts a
        /// save, update or status change.
        /// </summary>
        private void SalvarLogTransacao(Int64 tipolog_id, Int64 usuario_id, String descricao, Int64 tipolaudo, Int64 numeroLaudo)
        {
            try
            {
                TELRERA.LOGS.Logs objLog = new TELRERA.LOGS.Logs();
                objLog.SalvarLogTransacao(tipolog_id, usuario_id, descricao, tipolaudo, numeroLaudo);
            }
            catch (Exception e)
            {
                // The error is logged under this class's namespace, while most other methods pass
                // LaudoSISCSV's namespace to Err.LogError.
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
        }

        /// <summary>
        /// Returns the sum of servicoOs_valorCobrado over the services of the order linked to a
        /// laudo, as a decimal formatted with the current culture. It returns null when the query
        /// fails or the sum cannot be converted.
        /// </summary>
        private String GetValorCobradoLaudo(Int64 laudo_id)
        {
            string sql = "";
            DataSet ds = null;
            String lret = "";
            try
            {
                // SUM over the services joined through the laudo's ordemServico_id returns a
                // single row. That row holds NULL when the laudo does not exist or its order has
                // no services.
                sql = "SELECT SUM( servicoOs_valorCobrado) AS servicoOs_valorCobrado";
                sql += " FROM tblDORROVO_ServicoOs";
                sql += " INNER JOIN tblDORROVO_LaudoTO ON tblDORROVO_LaudoTO.ordemServico_id = tblDORROVO_ServicoOs.ordemServico_id";
                sql += " WHERE laudoTO_id = " + laudo_id;

                ds = select(sql);
                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para o laudo informado.");
                // A NULL sum is read as DBNull, whose ToString is an empty string.
                // Convert.ToDecimal("") then throws, which sends control to the catch and returns
                // null. For services of 150.00 and 30.50, the result is 180.50 written in the
                // current culture's format.
                lret = Convert.ToDecimal(ds.Tables["TBL"].Rows[0]["servicoOs_valorCobrado"].ToString()).ToString();

            }
            catch (Exception e)
            {
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                // Callers treat null as "no sum available" and fall back to the value carried by
                // the request or the order.
                lret = null;

            }
            return lret;
        }
    }
}
