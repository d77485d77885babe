using TELRERA.CHECKLIST;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.LAUDO
{
    /// <summary>
    /// Inherits its data access from DataBase: select returns a DataSet whose result table is read
    /// as "TBL", and commands are assigned to the inherited CM field against the CN connection
    /// opened by openConnection.
    /// </summary>
    public class LaudoSISCSV : DataBase
    {
        /// <summary>
        /// Helper objects for the related records; each public method assigns fresh instances to
        /// the ones it uses before calling them, so no method depends on an instance left behind by
        /// an earlier call.
        /// </summary>
        private PROPRIETARIO.Proprietario objProprietario;
        private USUARIO.Usuario objUsuaior;
        private VEICULO.Veiculo objVeiculo;
        private DETRANNET.DetranNet objDetrannet;
        private IMAGENS.Imagens objImagens;
        private CheckListSISCSV objCkeckList;
        private TipoVistoriaTO objTipoVistoriaTo;
        private MUNICIPIO.Municipio objMunicipio;
        private ORDEMSERVICO.OrdemServico objOs;
        private VIDEO.Video objVideoVistoria;


        #region Vistoria
        /// <summary>
        /// Saves a full report from the web flow and returns the same object with the saved owner,
        /// vehicle and report row filled in, or a new LaudoEmitido with code -3000 and the error
        /// message when any step throws.
        /// </summary>
        public LaudoEmitido salvarLaudoSISCSV(LaudoEmitido laudo)
        {
            LaudoEmitido lRetorno = null;
            try
            {
                // Owner and vehicle are saved first because salvarDadosLaudo reads proprietario_id
                // and veiculo_id from the objects these saves return; the Detrannet, image and
                // checklist steps come after the report insert because they need the new laudo_id.
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();

                // salvar proprietario
                laudo.inicialProprietario.proprietario = objProprietario.salvarDadosProprietario(laudo.inicialProprietario.proprietario);

                //salvar veiculo
                laudo.veiculo = objVeiculo.salvarDadosVeiculo(laudo.veiculo);

                //salvar laudo
                laudo.laudo = salvarDadosLaudo(laudo);
                // salvarDadosLaudo reports failure through the returned LaudoBanco rather than by
                // throwing, so both the null case and the result code have to be checked before
                // laudo.laudo.laudo_id can be used.
                if (laudo.laudo == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO SERVIDOR.");
                // A non-zero code comes from the catch blocks of salvarDadosLaudo or
                // getDadoslaudoByid; rethrowing its text makes that message the descricaoResultado
                // of the -3000 result below.
                if (laudo.laudo.codigoResultado != 0) throw new Exception(laudo.laudo.descricaoResultado);

                //salvar dados Detrannet
                if (!objDetrannet.salvarDadosDetrannet(laudo)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR DADOS DETRANNET NO DATA CENTER.");

                //salvar imagens
                if (!objImagens.salvarImagensSISCSV(laudo.laudo.laudo_id, laudo.imagens)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR IMAGENS DA VISTORIA NO DATA CENTER.");

                //salvar checklist
                if (!objCkeckList.salvarCheckListVistoriaSISCSV(laudo.laudo.laudo_id, laudo.resultado.checkList)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR CHECKLIST DA VISTORIA NO DATA CENTER.");

                // The result is fixed before the log write, so a failure while logging cannot turn
                // a completed save into an error result.
                lRetorno = laudo;

                try
                {
                    // Log type 4 is paired with the saved message and the new report id;
                    // SalvarLogTransacao already catches its own exceptions, so this inner catch
                    // only guards the call itself.
                    SalvarLogTransacao(4, laudo.laudo.usuario_idVistoriador, "LAUDO SISCSV SALVO NO DATA CENTER", 1, laudo.laudo.laudo_id);
                }
                catch (Exception e)
                {
                    // Errors here are logged and swallowed; the caller still receives the saved
                    // report.
                    Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }

            }
            catch (Exception e)
            {
                // In this web path nothing already written is undone: a failure after the report
                // insert leaves the inserted row and any earlier helper records in place, and the
                // caller only sees the -3000 code.
                lRetorno = new LaudoEmitido();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            // Either the input object, now carrying saved ids, or a fresh error object; never null
            // after the try/catch runs.
            return lRetorno;
        }

        /// <summary>
        /// Updates an existing report and its related records in the same order as the save path,
        /// with each helper returning a bool that is turned into an exception with a specific
        /// message; returns the input object or a -3000 error object.
        /// </summary>
        public LaudoEmitido atualizarLaudo(LaudoEmitido laudo)
        {
            LaudoEmitido lRetorno = null;
            try
            {
                // The update reuses the save helpers for Detrannet data, images and checklist,
                // keyed by the laudo_id already present on the input, so the input must carry the
                // id of an existing row.
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();

                //atualizar proprietario
                if (!objProprietario.atualizarDadosProprietario(laudo.inicialProprietario.proprietario)) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO PROPRIÉTARIO NO DATA CENTER"); ;

                //atualizar veiculo
                if (!objVeiculo.atualizarDadosVeiculo(laudo.veiculo)) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO VEÍCULO NO DATA CENTER");

                //atualizar laudo
                if (!atualizarDadosLaudo(laudo)) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO LAUDO NO DATA CENTER");

                //atualizar dados Detrannet
                if (!objDetrannet.salvarDadosDetrannetSISCSV(laudo)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR DADOS DETRANNET NO DATA CENTER.");

                //atualizar imagens
                if (!objImagens.salvarImagensSISCSV(laudo.laudo.laudo_id, laudo.imagens)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR IMAGENS DA VISTORIA NO DATA CENTER.");

                //atualizar checklist
                if (!objCkeckList.salvarCheckListVistoriaSISCSV(laudo.laudo.laudo_id, laudo.resultado.checkList)) throw new Exception("OPS! OCORREU UM ERRO AO SALVAR CHECKLIST DA VISTORIA NO DATA CENTER.");

                // Set before logging, as in the save path, so a log failure does not change the
                // returned result.
                lRetorno = laudo;

                try
                {
                    // Log type 10 marks an update of this report.
                    SalvarLogTransacao(10, laudo.laudo.usuario_idVistoriador, "LAUDO SISCSV ATUALIZADO NO DATA CENTER", 1, laudo.laudo.laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                // Same error shape as the save path: code -3000 with the message of the first
                // failing step.
                lRetorno = new LaudoEmitido();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }

        // retornar todos os dados do laudo emitido
        public LaudoEmitido getLaudoSISCSVById(Int64 idLaudo)
        {
            // Loads one report by id and rebuilds the full LaudoEmitido from the row plus helper
            // lookups; any failure, including an id with no row, yields a LaudoEmitido with code
            // -9000.
            LaudoEmitido lRetorno = null;
            string strSQL = "";
            try
            {
                // The query selects a constant text column aliased tipoVistoriaTO_id; the code
                // below reads the numeric type from tipoVistoriaSISCSV_id instead.
                strSQL = "SELECT laudoSISCSV_id";
                strSQL += " , 'SISCVS' AS tipoVistoriaTO_id";
                strSQL += " ,empresa_id";
                strSQL += " ,proprietario_id";
                strSQL += " ,veiculo_id";
                strSQL += " ,usuario_id";
                strSQL += " ,usuario_idVistoriador";
                strSQL += " ,laudoSISCSV_chassiColetado";
                strSQL += " ,laudoSISCSV_motorColetado";
                strSQL += " ,laudoSISCSV_plaqueta";
                strSQL += " ,laudoSISCSV_dificilAcesso";
                strSQL += " ,laudoSISCSV_recall";
                strSQL += " ,laudoSISCSV_situacaoChassi";
                strSQL += " ,laudoSISCSV_origemChassi";
                strSQL += " ,laudoSISCSV_situacaoMotor";
                strSQL += " ,laudoSISCSV_dataVistoria";
                strSQL += " ,laudoSISCSV_dataValidade";
                strSQL += " ,laudoSISCSV_lacre";
                strSQL += " ,laudoSISCSV_observacao";
                strSQL += " ,laudoSISCSV_status";
                strSQL += " ,laudoSISCSV_aprovado";
                strSQL += " ,laudoSISCSV_autenticado";
                strSQL += " ,laudoSISCSV_pdf";
                strSQL += " ,laudoSISCSV_numeroSISCSV";
                strSQL += " ,laudoSISCSV_dataCadastro";
                strSQL += " ,laudoSISCSV_mobile";
                strSQL += " , tipoPlacaInutulizada_id";
                strSQL += " , laudoSISCSV_serialPlacaDianteira";
                strSQL += " , laudoSISCSV_serialPlacaTraseira";
                strSQL += " , laudoSISCSV_numeroBoleto";
                strSQL += " , laudoSISCSV_valorBoleto";
                strSQL += " , laudoSISCSV_analise AS laudo_analise";
                strSQL += " , tipoLaudo_id";
                strSQL += " , ordemServico_id";
                strSQL += " , projeto_id";
                strSQL += " , tipoVistoriaSISCSV_id";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                // idLaudo is an Int64, so the concatenated text is always a plain number.
                strSQL += " WHERE laudoSISCSV_id = " + idLaudo;

                // select signals a failed query with null; an id that matches nothing returns an
                // empty table, and the first Rows[0] access then throws and lands in the -9000
                // branch.
                DataSet ds = select(strSQL);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");

                LaudoBanco laudo = new LaudoBanco();
                // The Convert.To* calls throw on DBNull, so these columns must be non-null for the
                // load to succeed; the string columns use ToString, which turns DBNull into an
                // empty string.
                laudo.empresa_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["empresa_id"]);
                laudo.laudo_aprovado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_aprovado"]);
                laudo.laudo_autenticado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_autenticado"]);
                laudo.laudo_chassiColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_chassiColetado"].ToString();
                laudo.laudo_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataCadastro"]);
                laudo.laudo_dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataValidade"]);
                laudo.laudo_dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataVistoria"]);
                laudo.laudo_dificilAcesso = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dificilAcesso"]);
                laudo.laudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["laudoSISCSV_id"]);
                laudo.laudo_lacre = ds.Tables["TBL"].Rows[0]["laudoSISCSV_lacre"].ToString();
                laudo.laudo_motorColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_motorColetado"].ToString();
                laudo.laudo_numeroSISCSV = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroSISCSV"].ToString();
                laudo.laudo_observacao = ds.Tables["TBL"].Rows[0]["laudoSISCSV_observacao"].ToString();
                laudo.laudo_origemChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_origemChassi"].ToString();
                // The PDF column is only cast to byte[] when present, because casting DBNull to
                // byte[] would throw; laudo_pdf otherwise keeps its default.
                if (!Convert.IsDBNull(ds.Tables["TBL"].Rows[0]["laudoSISCSV_pdf"])) laudo.laudo_pdf = (byte[])ds.Tables["TBL"].Rows[0]["laudoSISCSV_pdf"];
                laudo.laudo_plaqueta = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_plaqueta"]);
                laudo.laudo_recall = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_recall"]);
                laudo.laudo_situacaoChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoChassi"].ToString();
                laudo.laudo_situacaoMotor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoMotor"].ToString();
                laudo.laudo_status = ds.Tables["TBL"].Rows[0]["laudoSISCSV_status"].ToString();
                laudo.laudo_numeroBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroBoleto"].ToString();
                laudo.laudo_valorBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_valorBoleto"].ToString();
                laudo.tipoLaudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoLaudo_id"]);
                laudo.projeto_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["projeto_id"]);
                laudo.tipoPlacaInutulizada_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoPlacaInutulizada_id"]);
                laudo.laudoTO_serialPlacaDianteira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaDianteira"].ToString();
                laudo.laudoTO_serialPlacaTraseira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaTraseira"].ToString();
                laudo.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_id"]);
                laudo.usuario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_id"]);
                laudo.usuario_idVistoriador = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_idVistoriador"]);
                laudo.veiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["veiculo_id"]);
                laudo.laudoSISCSV_mobile = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudoSISCSV_mobile"]);
                // A DataRow returns DBNull rather than null for an empty column, and
                // DBNull.ToString() is an empty string, so the second test is what skips NULL
                // values for analise, ordemServico_id and tipoVistoriaSISCSV_id.
                if (ds.Tables["TBL"].Rows[0]["laudo_analise"] != null) if (ds.Tables["TBL"].Rows[0]["laudo_analise"].ToString() != "") laudo.laudo_analise = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudo_analise"]);
                if (ds.Tables["TBL"].Rows[0]["ordemServico_id"] != null) if (ds.Tables["TBL"].Rows[0]["ordemServico_id"].ToString() != "") laudo.ordemServico_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["ordemServico_id"].ToString());
                if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"] != null) if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"].ToString() != "") laudo.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"]);


                // The helpers are created only after the row has loaded, so a missing report fails
                // before any of the lookups below run.
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();

                // Each related record is fetched by the ids just read from the row; images,
                // checklist and Detrannet data are keyed by the report id itself.
                Veiculo veiculo = objVeiculo.getVeiculoById(laudo.veiculo_id);
                Proprietario proprietario = objProprietario.getProprietarioById(laudo.proprietario_id);
                Usuario vistoriador = objUsuaior.getUsuarioById(laudo.usuario_idVistoriador);
                List<ImagemVistoria> imagens = objImagens.getImagensByIdLaudoSISCSV(laudo.laudo_id);
                List<CheckList> checkList = objCkeckList.getCheckListSISCSVByLaudoID(laudo.laudo_id);
                DadosDetrannetLaudo dadosDetrannet = objDetrannet.getDadosByLaudoSISCSVID(laudo.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(laudo.ordemServico_id);

                // Collected inspection data is read from the same row a second time into the
                // DadosColetados shape expected by LaudoEmitido.
                DadosColetados dadosColetados = new DadosColetados();
                dadosColetados.chassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_chassiColetado"].ToString();
                dadosColetados.motor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_motorColetado"].ToString();
                dadosColetados.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataVistoria"]);
                dadosColetados.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataValidade"]);
                dadosColetados.lacre = ds.Tables["TBL"].Rows[0]["laudoSISCSV_lacre"].ToString();
                dadosColetados.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoChassi"].ToString();
                dadosColetados.origemChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_origemChassi"].ToString();
                dadosColetados.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoMotor"].ToString();


                // The result combines the report row (observation, approval) with the Detrannet
                // flags, so dadosDetrannet must be non-null for this block to complete.
                ResultadoVistoria resultado = new ResultadoVistoria();
                resultado.observacao = ds.Tables["TBL"].Rows[0]["laudoSISCSV_observacao"].ToString();
                resultado.aprovado = laudo.laudo_aprovado;
                resultado.baixarVeiculo = dadosDetrannet.detrannet_baixarVeiculo;
                resultado.criticarMotor = dadosDetrannet.detrannet_criticarMotor;
                resultado.motorNaoVisualizado = dadosDetrannet.detrannet_motorNaoVisualizado;
                resultado.mudarPlaca = dadosDetrannet.detrannet_mudarPlaca;
                resultado.remarcarChassi = dadosDetrannet.detrannet_remarcarChassi;
                resultado.remarcarMotor = dadosDetrannet.detrannet_remarcarMotor;
                resultado.checkList = checkList;
                // Besides the typed checklist list, two DataSet forms are loaded: the full
                // checklist and the non-conforming items.
                resultado.dsCheckList = objCkeckList.getDataSetCheckListSISCSVByLaudoID(laudo.laudo_id);
                resultado.dsCheckListNC = objCkeckList.GetCheckListNCSISCSV(laudo.laudo_id);

                lRetorno = new LaudoEmitido();
                lRetorno.laudo = laudo;
                lRetorno.inicialProprietario = new IniciaisProprietario();

                // The state comes from the vehicle's municipality code; when no municipality is
                // found the uf field is simply left unset.
                Municipio municipio = objMunicipio.getMunicipioByCodigo(veiculo.Municipio_Codigo);

                if (municipio != null) lRetorno.inicialProprietario.uf = municipio.Municipio_UF;

                lRetorno.inicialProprietario.anoProcesso = dadosDetrannet.detrannet_anoProcesso.ToString();
                // In this path the chassis shown in the initial data is the one collected at
                // inspection, not the chassis stored on the vehicle.
                lRetorno.inicialProprietario.chassi = laudo.laudo_chassiColetado;
                lRetorno.inicialProprietario.notaFiscal = veiculo.veiculo_notaFiscal;
                lRetorno.inicialProprietario.numeroProcesso = dadosDetrannet.detrannet_numeroProcesso.ToString();
                lRetorno.inicialProprietario.placa = veiculo.veiculo_placa;
                lRetorno.inicialProprietario.renavam = veiculo.veiculo_renavam.ToString();
                lRetorno.inicialProprietario.proprietario = proprietario;
                lRetorno.inicialProprietario.tipoVistoriaTO_id = laudo.tipoVistoriaTO_id;
                lRetorno.inicialProprietario.vistoriador = vistoriador;
                lRetorno.dadosColetados = dadosColetados;
                lRetorno.resultado = resultado;
                lRetorno.imagens = imagens;
                lRetorno.veiculo = veiculo;
                lRetorno.tipo = "SISCSV";
                lRetorno.ordemServico = os;
                // Prefixes the observation with the service-order report number and process year
                // unless the number already appears as a substring; e.g. number 57, year 3 and
                // observation "OK" become "57/3", a line break, then "OK", while an observation
                // containing "157" is left unchanged because it contains "57". Bare "\n" breaks
                // are normalised to Environment.NewLine only when the prefix is added.
                if (!lRetorno.resultado.observacao.Contains(lRetorno.ordemServico.ordemServico.ordemServico_numeroLaudo.ToString()))
                    lRetorno.resultado.observacao = lRetorno.ordemServico.ordemServico.ordemServico_numeroLaudo.ToString() + "/" + lRetorno.ordemServico.ordemServico.ordemServico_anoProcesso.ToString() + Environment.NewLine + lRetorno.resultado.observacao.Replace("\n", Environment.NewLine);

            }
            catch (Exception e)
            {
                // Read failures use -9000, unlike the -3000 of the write paths, so callers can
                // tell a load error from a save error.
                lRetorno = new LaudoEmitido();
                lRetorno.codigoResultado = -9000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }

        // retornar todos os dados do laudo emitido
        public LaudoEmitidoMobile getLaudoSISCSVMobileById(Int64 idLaudo)
        {
            // Mobile variant of the load by id: same row mapping, plus mobile image records, the
            // video column and the mobile video list; any failure yields a LaudoEmitidoMobile with
            // code -9000.
            LaudoEmitidoMobile lRetorno = null;
            string strSQL = "";
            try
            {
                strSQL = "SELECT laudoSISCSV_id";
                strSQL += " , 'SISCVS' AS tipoVistoriaTO_id";
                strSQL += " ,empresa_id";
                strSQL += " ,proprietario_id";
                strSQL += " ,veiculo_id";
                strSQL += " ,usuario_id";
                strSQL += " ,usuario_idVistoriador";
                strSQL += " ,laudoSISCSV_chassiColetado";
                strSQL += " ,laudoSISCSV_motorColetado";
                strSQL += " ,laudoSISCSV_plaqueta";
                strSQL += " ,laudoSISCSV_dificilAcesso";
                strSQL += " ,laudoSISCSV_recall";
                strSQL += " ,laudoSISCSV_situacaoChassi";
                strSQL += " ,laudoSISCSV_origemChassi";
                strSQL += " ,laudoSISCSV_situacaoMotor";
                strSQL += " ,laudoSISCSV_dataVistoria";
                strSQL += " ,laudoSISCSV_dataValidade";
                strSQL += " ,laudoSISCSV_lacre";
                strSQL += " ,laudoSISCSV_observacao";
                strSQL += " ,laudoSISCSV_status";
                strSQL += " ,laudoSISCSV_aprovado";
                strSQL += " ,laudoSISCSV_autenticado";
                strSQL += " ,laudoSISCSV_pdf";
                strSQL += " ,laudoSISCSV_numeroSISCSV";
                strSQL += " ,laudoSISCSV_dataCadastro";
                strSQL += " ,laudoSISCSV_mobile";
                strSQL += " , tipoPlacaInutulizada_id";
                strSQL += " , laudoSISCSV_serialPlacaDianteira";
                strSQL += " , laudoSISCSV_serialPlacaTraseira";
                strSQL += " , laudoSISCSV_numeroBoleto";
                strSQL += " , laudoSISCSV_valorBoleto";
                strSQL += " , laudoSISCSV_analise AS laudo_analise";
                strSQL += " , tipoLaudo_id";
                strSQL += " , projeto_id";
                strSQL += " , tipoVistoriaSISCSV_id";
                strSQL += " , ordemServico_id";
                // The only extra column compared with the web query; it feeds videoVistoria at the
                // end.
                strSQL += " , laudoSISCSV_video";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                strSQL += " WHERE laudoSISCSV_id = " + idLaudo;

                DataSet ds = select(strSQL);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");

                LaudoBanco laudo = new LaudoBanco();
                laudo.empresa_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["empresa_id"]);
                // ordemServico_id is converted here without a DBNull test and converted again
                // further down behind the empty-string test.
                laudo.ordemServico_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["ordemServico_id"]);
                laudo.laudo_aprovado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_aprovado"]);
                laudo.laudo_autenticado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_autenticado"]);
                laudo.laudo_chassiColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_chassiColetado"].ToString();
                laudo.laudo_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataCadastro"]);
                laudo.laudo_dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataValidade"]);
                laudo.laudo_dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataVistoria"]);
                laudo.laudo_dificilAcesso = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dificilAcesso"]);
                laudo.laudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["laudoSISCSV_id"]);
                laudo.laudo_lacre = ds.Tables["TBL"].Rows[0]["laudoSISCSV_lacre"].ToString();
                laudo.laudo_motorColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_motorColetado"].ToString();
                laudo.laudo_numeroSISCSV = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroSISCSV"].ToString();
                laudo.laudo_observacao = ds.Tables["TBL"].Rows[0]["laudoSISCSV_observacao"].ToString();
                laudo.laudo_origemChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_origemChassi"].ToString();
                if (!Convert.IsDBNull(ds.Tables["TBL"].Rows[0]["laudoSISCSV_pdf"])) laudo.laudo_pdf = (byte[])ds.Tables["TBL"].Rows[0]["laudoSISCSV_pdf"];
                laudo.laudo_plaqueta = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_plaqueta"]);
                laudo.laudo_recall = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_recall"]);
                laudo.laudo_situacaoChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoChassi"].ToString();
                laudo.laudo_situacaoMotor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoMotor"].ToString();
                laudo.laudo_status = ds.Tables["TBL"].Rows[0]["laudoSISCSV_status"].ToString();
                laudo.laudo_numeroBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroBoleto"].ToString();
                laudo.laudo_valorBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_valorBoleto"].ToString();
                laudo.tipoPlacaInutulizada_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoPlacaInutulizada_id"]);
                laudo.laudoTO_serialPlacaDianteira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaDianteira"].ToString();
                laudo.laudoTO_serialPlacaTraseira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaTraseira"].ToString();
                laudo.tipoLaudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoLaudo_id"]);
                laudo.projeto_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["projeto_id"]);
                laudo.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_id"]);
                laudo.usuario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_id"]);
                laudo.usuario_idVistoriador = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_idVistoriador"]);
                laudo.veiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["veiculo_id"]);
                laudo.laudoSISCSV_mobile = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudoSISCSV_mobile"]);
                if (ds.Tables["TBL"].Rows[0]["laudo_analise"] != null) if (ds.Tables["TBL"].Rows[0]["laudo_analise"].ToString() != "") laudo.laudo_analise = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudo_analise"]);
                if (ds.Tables["TBL"].Rows[0]["ordemServico_id"] != null) if (ds.Tables["TBL"].Rows[0]["ordemServico_id"].ToString() != "") laudo.ordemServico_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["ordemServico_id"].ToString());
                if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"] != null) if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"].ToString() != "") laudo.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"]);

                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();
                objVideoVistoria = new VIDEO.Video();

                Veiculo veiculo = objVeiculo.getVeiculoById(laudo.veiculo_id);
                Proprietario proprietario = objProprietario.getProprietarioById(laudo.proprietario_id);
                Usuario vistoriador = objUsuaior.getUsuarioById(laudo.usuario_idVistoriador);
                // Images come from the mobile image lookup and use the ImagemVistoriaMobile type
                // expected by LaudoEmitidoMobile.
                List<ImagemVistoriaMobile> imagens = objImagens.getImagensByIdLaudoMobileSISCSV(laudo.laudo_id);
                List<CheckList> checkList = objCkeckList.getCheckListSISCSVByLaudoID(laudo.laudo_id);
                DadosDetrannetLaudo dadosDetrannet = objDetrannet.getDadosByLaudoSISCSVID(laudo.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(laudo.ordemServico_id);

                DadosColetados dadosColetados = new DadosColetados();
                dadosColetados.chassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_chassiColetado"].ToString();
                dadosColetados.motor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_motorColetado"].ToString();
                dadosColetados.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataVistoria"]);
                dadosColetados.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataValidade"]);
                dadosColetados.lacre = ds.Tables["TBL"].Rows[0]["laudoSISCSV_lacre"].ToString();
                dadosColetados.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoChassi"].ToString();
                dadosColetados.origemChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_origemChassi"].ToString();
                dadosColetados.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoMotor"].ToString();

                ResultadoVistoria resultado = new ResultadoVistoria();
                resultado.observacao = ds.Tables["TBL"].Rows[0]["laudoSISCSV_observacao"].ToString();
                resultado.aprovado = laudo.laudo_aprovado;
                resultado.baixarVeiculo = dadosDetrannet.detrannet_baixarVeiculo;
                resultado.criticarMotor = dadosDetrannet.detrannet_criticarMotor;
                resultado.motorNaoVisualizado = dadosDetrannet.detrannet_motorNaoVisualizado;
                resultado.mudarPlaca = dadosDetrannet.detrannet_mudarPlaca;
                resultado.remarcarChassi = dadosDetrannet.detrannet_remarcarChassi;
                resultado.remarcarMotor = dadosDetrannet.detrannet_remarcarMotor;
                resultado.checkList = checkList;
                resultado.dsCheckList = objCkeckList.getDataSetCheckListSISCSVByLaudoID(laudo.laudo_id);
                resultado.dsCheckListNC = objCkeckList.GetCheckListNCSISCSV(laudo.laudo_id);

                lRetorno = new LaudoEmitidoMobile();
                lRetorno.laudo = laudo;
                lRetorno.inicialProprietario = new IniciaisProprietario();

                Municipio municipio = objMunicipio.getMunicipioByCodigo(veiculo.Municipio_Codigo);

                if (municipio != null) lRetorno.inicialProprietario.uf = municipio.Municipio_UF;

                lRetorno.inicialProprietario.anoProcesso = dadosDetrannet.detrannet_anoProcesso.ToString();
                // Unlike the web load, the chassis shown here is the vehicle's stored chassis, not
                // the collected one.
                lRetorno.inicialProprietario.chassi = veiculo.veiculo_chassi;
                lRetorno.inicialProprietario.notaFiscal = veiculo.veiculo_notaFiscal;
                lRetorno.inicialProprietario.numeroProcesso = dadosDetrannet.detrannet_numeroProcesso.ToString();
                lRetorno.inicialProprietario.placa = veiculo.veiculo_placa;
                lRetorno.inicialProprietario.renavam = veiculo.veiculo_renavam.ToString();
                lRetorno.inicialProprietario.proprietario = proprietario;
                // The mobile result always reports inspection type 0 in the initial data, whatever
                // tipoVistoriaSISCSV_id holds in the row.
                lRetorno.inicialProprietario.tipoVistoriaTO_id = 0;
                lRetorno.inicialProprietario.vistoriador = vistoriador;
                lRetorno.dadosColetados = dadosColetados;
                lRetorno.resultado = resultado;
                lRetorno.imagens = imagens;
                lRetorno.veiculo = veiculo;
                lRetorno.tipo = "SISCSV";
                lRetorno.ordemServico = os;
                // The video column is copied as text; a NULL column becomes an empty string
                // through ToString.
                lRetorno.videoVistoria = ds.Tables["TBL"].Rows[0]["laudoSISCSV_video"].ToString();
                // The mobile video records are fetched by the id of the report just loaded, after
                // the rest of the object is complete.
                lRetorno.videosMobileVistoria = objVideoVistoria.GetAllVideoVistoriaMobile( lRetorno.laudo.laudo_id);
            }
            catch (Exception e)
            {
                lRetorno = new LaudoEmitidoMobile();
                lRetorno.codigoResultado = -9000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }

        // desativar laudo, excluir laudo
        public bool desativarLaudoSISCSV(long codigoLaudo, long vistoriador_id)
        {
            // Soft-deletes a report by setting its status to 'D', which the authentication list
            // and the mobile counter exclude; returns false when no row was updated or the command
            // throws.
            bool lRetorno = true;
            string strSQL = "";
            int iRetorno = 0;

            try
            {
                // The row is kept and only the status changes, so the report can still be loaded
                // by id afterwards.
                strSQL = "UPDATE tblECVMAX_LaudoSISCSV SET laudoSISCSV_status='D' WHERE laudoSISCSV_id = " + codigoLaudo;

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                iRetorno = CM.ExecuteNonQuery();
                // Zero affected rows means the id matched nothing, which is reported as a failure
                // rather than silently accepted.
                if (iRetorno == 0) throw new Exception("OCORREU UM PROBLEMA AO DESATIVAR LAUDO.");

                try
                {
                    // Log type 11 is written with the inspector id passed in; a logging error does
                    // not change the true result.
                    SalvarLogTransacao(11, vistoriador_id, "LAUDO SISCSV ATUALIZADO NO DATA CENTER", 1, codigoLaudo);
                }
                catch (Exception e)
                {
                    Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }

            }
            catch (Exception e)
            {
                lRetorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }


            return lRetorno;
        }
        //verifica se teve algum laudo reprovado pelo detran
        public bool GetLaudoRetorno(string placa)
        {
            // Queries for reports of the given plate that are not approved but authenticated and
            // were registered in the last 30 days; returns false only when the query fails or
            // throws.
            bool lRetorno = false;
            string strSQL = "";

            try
            {
                strSQL = "select laudoSISCSV_id  ";
                strSQL += " from tblECVMAX_LaudoSISCSV";
                strSQL += " inner join tblECVMAX_Veiculo on  tblECVMAX_Veiculo.veiculo_id = tblECVMAX_LaudoSISCSV.veiculo_id";
                strSQL += " where laudoSISCSV_aprovado = 0 and laudoSISCSV_autenticado = 1 ";
                // The registration timestamp is converted to a yyyy-mm-dd string (style 121, first
                // 10 characters) before the BETWEEN, so the comparison with GETDATE()-30 and
                // GETDATE() works on that text value.
                strSQL += " and (CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro, 121)) ";
                strSQL += " between GETDATE()-30 and GETDATE() ";
                // A null plate becomes an empty string, and each single quote is doubled so the
                // plate stays inside the SQL string literal.
                strSQL += " and veiculo_placa = '" + (placa ?? "").Replace("'", "''") + "'";

                DataSet ds = select(strSQL);

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR RELATÓRIO DE LAUDOS DE VISTORIA EMITIDOS.");
                // The outcome is decided by whether select returned a DataSet; the rows found are
                // not inspected.
                lRetorno = true;
            }
            catch (Exception e)
            {
                lRetorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }


        #endregion
        #region Metodos

        //atualizar dados Laudo
        private bool atualizarDadosLaudo(LaudoEmitido SISCSV)
        {
            // Writes the edited fields of an existing report row with OleDb positional parameters;
            // returns false when no row is updated or any step throws, and always closes the
            // connection.
            bool lRetorno = true;
            string strSQL = "";
            Int64 iRetorno = 0;

            try
            {

                // Looked up before the connection is opened; a null result means the service-order
                // total could not be computed, and the value already on the report is used
                // instead.
                string valorCobrado = GetValorCobradoLaudo(SISCSV.laudo.laudo_id);
                // monta SQL
                strSQL = "UPDATE tblECVMAX_LaudoSISCSV SET";
                // OleDb binds each ? by the order in which parameters are added, not by name, so
                // the Parameters.Add calls below must follow this SET list exactly.
                strSQL += " empresa_id = ?";
                strSQL += " , projeto_id = ?";
                strSQL += " , proprietario_id = ?";
                strSQL += " , veiculo_id = ?";
                strSQL += " , usuario_id = ?";
                strSQL += " , usuario_idVistoriador = ?";
                strSQL += " , laudoSISCSV_chassiColetado = ?";
                strSQL += " , laudoSISCSV_motorColetado = ?";
                strSQL += " , laudoSISCSV_plaqueta = ?";
                strSQL += " , laudoSISCSV_dificilAcesso = ?";
                strSQL += " , laudoSISCSV_recall = ?";
                strSQL += " , laudoSISCSV_situacaoChassi = ?";
                strSQL += " , laudoSISCSV_origemChassi = ?";
                strSQL += " , laudoSISCSV_situacaoMotor = ?";
                strSQL += " , laudoSISCSV_dataVistoria = ?";
                strSQL += " , laudoSISCSV_dataValidade = ?";
                strSQL += " , laudoSISCSV_lacre = ?";
                strSQL += " , laudoSISCSV_observacao = ?";
                strSQL += " , laudoSISCSV_status = ?";
                strSQL += " , laudoSISCSV_aprovado = ?";
                strSQL += " , tipoPlacaInutulizada_id = ?";
                strSQL += " , laudoSISCSV_serialPlacaDianteira = ?";
                strSQL += " , laudoSISCSV_serialPlacaTraseira = ?";
                strSQL += " , laudoSISCSV_numeroBoleto = ?";
                strSQL += " , laudoSISCSV_analise = ?";
                strSQL += " , laudoSISCSV_valorBoleto = ?";
                strSQL += " , tipoLaudo_id = ?";
                strSQL += " , tipoVistoriaSISCSV_id = ?";
                // The id goes into the WHERE clause as concatenated text while every SET value is
                // a parameter.
                strSQL += " WHERE laudoSISCSV_id =" + SISCSV.laudo.laudo_id;

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                // Company and user ids come from the top-level LaudoEmitido, owner and vehicle ids
                // from the nested objects saved just before, and the inspector from
                // inicialProprietario.vistoriador, so all of these must be non-null.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = SISCSV.idEmpresa;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.projeto_id;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = SISCSV.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = SISCSV.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoSISCSV_chassiColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.chassi;
                CM.Parameters.Add("laudoSISCSV_motorColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.motor;
                CM.Parameters.Add("laudoSISCSV_plaqueta", OleDbType.Boolean).Value = SISCSV.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoSISCSV_dificilAcesso", OleDbType.Boolean).Value = SISCSV.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoSISCSV_recall", OleDbType.Boolean).Value = SISCSV.dadosColetados.recall;
                CM.Parameters.Add("laudoSISCSV_situacaoChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoSISCSV_origemChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoSISCSV_situacaoMotor", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoSISCSV_dataVistoria", OleDbType.Date).Value = SISCSV.dadosColetados.dataVistoria;
                CM.Parameters.Add("laudoSISCSV_dataValidade", OleDbType.Date).Value = SISCSV.dadosColetados.dataValidade;
                CM.Parameters.Add("laudoSISCSV_lacre", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.lacre;
                CM.Parameters.Add("laudoSISCSV_observacao", OleDbType.VarChar).Value = SISCSV.resultado.observacao;
                // Status is derived from approval rather than taken from the input: approved
                // stores "N", not approved stores "I".
                CM.Parameters.Add("laudoSISCSV_status", OleDbType.VarChar, 2).Value = (SISCSV.resultado.aprovado ? "N" : "I");
                CM.Parameters.Add("laudoSISCSV_aprovado", OleDbType.Boolean).Value = SISCSV.resultado.aprovado;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoPlacaInutulizada_id;
                CM.Parameters.Add("laudoSISCSV_serialPlacaDianteira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoSISCSV_serialPlacaTraseira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("laudoSISCSV_numeroBoleto", OleDbType.VarChar, 50).Value = SISCSV.laudo.laudo_numeroBoleto;
                // The analysis flag is set from the company configuration at write time, 1 when
                // VerificaMesaAnalise is true for the company and 0 otherwise, overwriting
                // whatever the row held.
                CONFIGURACAO.Configuracao objConfiguracao = new CONFIGURACAO.Configuracao();
                if (objConfiguracao.VerificaMesaAnalise(SISCSV.idEmpresa)) CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 1;
                else CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 0;

                // The service-order sum wins over the value on the report; e.g. services of 50 and
                // 30 give "80" (in the current culture's decimal format) even if laudo_valorBoleto
                // says otherwise.
                if (valorCobrado != null)
                {
                    CM.Parameters.Add("laudoSISCSV_valorBoleto", OleDbType.VarChar, 50).Value = valorCobrado;
                }
                else
                {
                    CM.Parameters.Add("laudoSISCSV_valorBoleto", OleDbType.VarChar, 50).Value = SISCSV.laudo.laudo_valorBoleto;
                }
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoLaudo_id;
                CM.Parameters.Add("tipoVistoriaSISCSV_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoVistoriaTO_id;

                // adiciona/cadastra vistoria
                iRetorno = CM.ExecuteNonQuery();
                // Zero affected rows is treated as a failure so the caller's atualizarLaudo stops
                // before touching images and checklist.
                if (iRetorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO LAUDO NO DATA CENTER");
            }
            catch (Exception e)
            {
                lRetorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                // Closing in finally releases the connection whether the update succeeded, failed,
                // or threw before ExecuteNonQuery.
                closeConnection();
            }

            return lRetorno;
        }

        // salvar dados laudo
        private LaudoBanco salvarDadosLaudo(LaudoEmitido SISCSV)
        {
            // Inserts a new report row, reads it back with getDadoslaudoByid and returns it; on
            // any failure it returns a LaudoBanco with code -3000 and the message instead of null.
            LaudoBanco lRetorno = null;
            string strSQL = "";
            Int64 iRetorno = 0;

            try
            {

                // Called with whatever laudo_id the input carries; when no report row matches it,
                // the SUM yields NULL, the decimal parse of the empty text throws inside
                // GetValorCobradoLaudo, and null comes back, which selects the fallback below.
                string valorCobrado = GetValorCobradoLaudo(SISCSV.laudo.laudo_id);
                // monta SQL
                strSQL = "INSERT INTO tblECVMAX_LaudoSISCSV";
                strSQL += " (empresa_id";
                strSQL += " , projeto_id";
                strSQL += " , proprietario_id";
                strSQL += " , veiculo_id";
                strSQL += " , usuario_id";
                strSQL += " , usuario_idVistoriador";
                strSQL += " , laudoSISCSV_chassiColetado";
                strSQL += " , laudoSISCSV_motorColetado";
                strSQL += " , laudoSISCSV_plaqueta";
                strSQL += " , laudoSISCSV_dificilAcesso";
                strSQL += " , laudoSISCSV_recall";
                strSQL += " , laudoSISCSV_situacaoChassi";
                strSQL += " , laudoSISCSV_origemChassi";
                strSQL += " , laudoSISCSV_situacaoMotor";
                strSQL += " , laudoSISCSV_dataVistoria";
                strSQL += " , laudoSISCSV_dataValidade";
                strSQL += " , laudoSISCSV_lacre";
                strSQL += " , laudoSISCSV_observacao";
                strSQL += " , laudoSISCSV_status";
                strSQL += " , laudoSISCSV_aprovado";
                strSQL += " , tipoPlacaInutulizada_id";
                strSQL += " , laudoSISCSV_serialPlacaDianteira";
                strSQL += " , laudoSISCSV_serialPlacaTraseira";
                strSQL += " , laudoSISCSV_numeroBoleto";
                strSQL += " , laudoSISCSV_analise";
                strSQL += " , ordemServico_id";
                strSQL += " , laudoSISCSV_valorBoleto";
                strSQL += " , laudoSISCSV_dataInicio";
                strSQL += " , laudoSISCSV_duracao";
                strSQL += " , tipoLaudo_id";
                strSQL += " , tipoVistoriaSISCSV_id)";
                // The trailing SELECT SCOPE_IDENTITY() runs in the same batch, so ExecuteScalar
                // returns the identity generated by this INSERT.
                strSQL += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                // The 31 parameters must be added in the column order listed above, since OleDb
                // ignores the names when binding ? markers.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = SISCSV.idEmpresa;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.projeto_id;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = SISCSV.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = SISCSV.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoSISCSV_chassiColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.chassi;
                CM.Parameters.Add("laudoSISCSV_motorColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.motor;
                CM.Parameters.Add("laudoSISCSV_plaqueta", OleDbType.Boolean).Value = SISCSV.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoSISCSV_dificilAcesso", OleDbType.Boolean).Value = SISCSV.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoSISCSV_recall", OleDbType.Boolean).Value = SISCSV.dadosColetados.recall;
                CM.Parameters.Add("laudoSISCSV_situacaoChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoSISCSV_origemChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoSISCSV_situacaoMotor", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoSISCSV_dataVistoria", OleDbType.Date).Value = SISCSV.dadosColetados.dataVistoria;
                CM.Parameters.Add("laudoSISCSV_dataValidade", OleDbType.Date).Value = SISCSV.dadosColetados.dataValidade;
                CM.Parameters.Add("laudoSISCSV_lacre", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.lacre;
                CM.Parameters.Add("laudoSISCSV_observacao", OleDbType.VarChar).Value = SISCSV.resultado.observacao;
                // Same status rule as the update: approved gives "N", otherwise "I".
                CM.Parameters.Add("laudoSISCSV_status", OleDbType.VarChar, 2).Value = (SISCSV.resultado.aprovado ? "N" : "I");
                CM.Parameters.Add("laudoSISCSV_aprovado", OleDbType.Boolean).Value = SISCSV.resultado.aprovado;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoPlacaInutulizada_id;
                CM.Parameters.Add("laudoSISCSV_serialPlacaDianteira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoSISCSV_serialPlacaTraseira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("laudoSISCSV_numeroBoleto", OleDbType.VarChar, 50).Value = SISCSV.laudo.laudo_numeroBoleto;
                CONFIGURACAO.Configuracao objConfiguracao = new CONFIGURACAO.Configuracao();

                // The analysis flag comes from the company configuration, 1 or 0, never from the
                // input object.
                if (objConfiguracao.VerificaMesaAnalise(SISCSV.idEmpresa)) CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 1;
                else CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 0;

                // Added after analise because ordemServico_id follows laudoSISCSV_analise in the
                // column list.
                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.ordemServico_id;

                // Value priority: the service-order sum from the database, then, when there is no
                // service order on the input, laudo_valorBoleto, otherwise the charged value of
                // the first service in the list only.
                if (valorCobrado != null)
                {
                    CM.Parameters.Add("laudoSISCSV_valorBoleto", OleDbType.VarChar, 50).Value = valorCobrado;
                }
                else
                {
                    // servicos[0] is indexed directly, so an order with an empty service list
                    // throws here and the save ends with the -3000 result.
                    CM.Parameters.Add("laudoSISCSV_valorBoleto", OleDbType.VarChar, 50).Value = SISCSV.ordemServico == null ? SISCSV.laudo.laudo_valorBoleto : SISCSV.ordemServico.servicos[0].servicoOs_valorCobrado.ToString();
                }

                CM.Parameters.Add("laudoSISCSV_dataInicio", OleDbType.Date).Value = SISCSV.laudo.laudo_dataInicio;
                CM.Parameters.Add("laudoSISCSV_duracao", OleDbType.Numeric, 18).Value = SISCSV.laudo.laudo_duracao;
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoLaudo_id;
                CM.Parameters.Add("tipoVistoriaSISCSV_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoVistoriaTO_id;

                // adiciona/cadastra vistoria
                iRetorno = Convert.ToInt64(CM.ExecuteScalar());
                // A zero identity is treated as a failed insert.
                if (iRetorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");
                // The saved row is read back so the caller gets database-assigned values such as
                // the id and registration date rather than echoing its input.
                lRetorno = getDadoslaudoByid(iRetorno);

                // When the initial data's Tipo is "4", the new row's mobile column is then set to
                // 4 by AtualizaLaudoRetorno; its bool result is not checked.
                if (SISCSV.inicialProprietario.Tipo == "4")
                {
                    AtualizaLaudoRetorno(iRetorno);
                }
            }
            catch (Exception e)
            {
                // Errors from the insert, the read-back or the Tipo "4" update all end here with
                // code -3000.
                lRetorno = new LaudoBanco();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Exception ex = new Exception(e.Message + " " + Newtonsoft.Json.JsonConvert.SerializeObject(CM.Parameters));
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                // The finally closes the connection once, after AtualizaLaudoRetorno may also have
                // used it.
                closeConnection();
            }

            return lRetorno;
        }

        private string GetValorCobradoLaudo(Int64 laudo_id)
        {
            // Returns the sum of charged values over all services of the report's service order as
            // decimal text, or null on any failure, including a report with no matching services.
            string strSQL = "";
            DataSet ds = null;
            string serviceosValorCobrado;
            try
            {
                // The join goes through the report's ordemServico_id, so only services of that one
                // order are added; SUM over no rows returns a single row with NULL.
                strSQL = "SELECT SUM( servicoOs_valorCobrado) AS servicoOs_valorCobrado";
                strSQL += " FROM tblECVMAX_ServicoOs";
                strSQL += " INNER JOIN tblECVMAX_LaudoSISCSV ON tblECVMAX_LaudoSISCSV.ordemServico_id = tblECVMAX_ServicoOs.ordemServico_id";
                strSQL += " WHERE laudoSISCSV_id = " + laudo_id;
                ds = select(strSQL);
                if (ds == null) throw new Exception("Nenhum registro encontrado para o laudo informado.");
                // A NULL sum becomes empty text, and Convert.ToDecimal of that throws
                // FormatException, which the catch turns into null; a real sum such as 125.5 is
                // reparsed and reformatted in the current culture.
                serviceosValorCobrado = Convert.ToDecimal(ds.Tables["TBL"].Rows[0]["servicoOs_valorCobrado"].ToString()).ToString();
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                // null is the signal callers test to fall back to the value already on the report.
                serviceosValorCobrado = null;
            }
            return serviceosValorCobrado;
        }

        public bool AtualizaLaudoRetorno(Int64 id)
        {
            // Sets laudoSISCSV_mobile to 4 on one report; returns false if no row matched or the
            // command threw, without logging the error.
            bool lRetorno = true;
            string strSQL = "";
            Int64 iRetorno = 0;

            try
            {
                // The value is written as the text '4' into the mobile column, which the readers
                // convert with Convert.ToInt32.
                strSQL = " UPDATE tblECVMAX_LaudoSISCSV SET laudoSISCSV_mobile = '4' WHERE laudoSISCSV_id = " + id;

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                iRetorno = CM.ExecuteNonQuery();
                if (iRetorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");
                
            }
            catch (Exception)
            {
                lRetorno = false;
            }

            return lRetorno;
        }

        // salvar dados laudo
        private LaudoBanco salvarDadosLaudoMobile(LaudoEmitidoMobile SISCSV)
        {
            // Mobile insert: like salvarDadosLaudo, plus the mobile flag, video text,
            // allowed-location id, duration and start time taken from the mobile payload; returns
            // the read-back row or a -3000 error object.
            LaudoBanco lRetorno = null;
            string strSQL = "";
            Int64 iRetorno = 0;

            try
            {

                // Same fallback rule as the web insert; when null, laudo_valorBoleto from the
                // payload is used with no service-order fallback.
                string valorCobrado = GetValorCobradoLaudo(SISCSV.laudo.laudo_id);

                // monta SQL
                strSQL = "INSERT INTO tblECVMAX_LaudoSISCSV";
                strSQL += " (empresa_id";
                strSQL += " , proprietario_id";
                strSQL += " , veiculo_id";
                strSQL += " , usuario_id";
                strSQL += " , usuario_idVistoriador";
                strSQL += " , laudoSISCSV_chassiColetado";
                strSQL += " , laudoSISCSV_motorColetado";
                strSQL += " , laudoSISCSV_plaqueta";
                strSQL += " , laudoSISCSV_dificilAcesso";
                strSQL += " , laudoSISCSV_recall";
                strSQL += " , laudoSISCSV_situacaoChassi";
                strSQL += " , laudoSISCSV_origemChassi";
                strSQL += " , laudoSISCSV_situacaoMotor";
                strSQL += " , laudoSISCSV_dataVistoria";
                strSQL += " , laudoSISCSV_dataValidade";
                strSQL += " , laudoSISCSV_lacre";
                strSQL += " , laudoSISCSV_observacao";
                strSQL += " , laudoSISCSV_status";
                strSQL += " , laudoSISCSV_aprovado";
                strSQL += " , laudoSISCSV_mobile";
                strSQL += " , laudoSISCSV_video";
                strSQL += " , localPermitido_id";
                strSQL += " , tipoPlacaInutulizada_id";
                strSQL += " , laudoSISCSV_serialPlacaDianteira";
                strSQL += " , laudoSISCSV_serialPlacaTraseira";
                strSQL += " , laudoSISCSV_numeroBoleto";
                strSQL += " , laudoSISCSV_valorBoleto";
                strSQL += " , laudoSISCSV_analise";
                strSQL += " , ordemServico_id";
                strSQL += " , tipoLaudo_id";
                strSQL += " , tipoVistoriaSISCSV_id";
                strSQL += " , laudoSISCSV_duracao";
                strSQL += " , laudoSISCSV_dataInicio)";
                // Thirty-three markers, one per column in the list, with SCOPE_IDENTITY returning
                // the new id from the same batch.
                strSQL += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                // Unlike the web insert there is no projeto_id column here, so the parameter list
                // starts with company and owner.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = SISCSV.idEmpresa;
                CM.Parameters.Add("proprietario_id", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.proprietario.proprietario_id;
                CM.Parameters.Add("veiculo_id", OleDbType.Numeric, 18).Value = SISCSV.veiculo.veiculo_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = SISCSV.idUsuario;
                CM.Parameters.Add("usuario_idVistoriador", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.vistoriador.usuario_id;
                CM.Parameters.Add("laudoSISCSV_chassiColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.chassi;
                CM.Parameters.Add("laudoSISCSV_motorColetado", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.motor;
                CM.Parameters.Add("laudoSISCSV_plaqueta", OleDbType.Boolean).Value = SISCSV.dadosColetados.plaqueta;
                CM.Parameters.Add("laudoSISCSV_dificilAcesso", OleDbType.Boolean).Value = SISCSV.dadosColetados.dificelAcesso;
                CM.Parameters.Add("laudoSISCSV_recall", OleDbType.Boolean).Value = SISCSV.dadosColetados.recall;
                CM.Parameters.Add("laudoSISCSV_situacaoChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoChassi;
                CM.Parameters.Add("laudoSISCSV_origemChassi", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.origemChassi;
                CM.Parameters.Add("laudoSISCSV_situacaoMotor", OleDbType.VarChar, 2).Value = SISCSV.dadosColetados.situacaoMotor;
                CM.Parameters.Add("laudoSISCSV_dataVistoria", OleDbType.Date).Value = SISCSV.dadosColetados.dataVistoria;
                CM.Parameters.Add("laudoSISCSV_dataValidade", OleDbType.Date).Value = SISCSV.dadosColetados.dataValidade;
                CM.Parameters.Add("laudoSISCSV_lacre", OleDbType.VarChar, 50).Value = SISCSV.dadosColetados.lacre;
                CM.Parameters.Add("laudoSISCSV_observacao", OleDbType.VarChar).Value = SISCSV.resultado.observacao;
                CM.Parameters.Add("laudoSISCSV_status", OleDbType.VarChar, 2).Value = (SISCSV.resultado.aprovado ? "N" : "I");
                CM.Parameters.Add("laudoSISCSV_aprovado", OleDbType.Boolean).Value = SISCSV.resultado.aprovado;
                // The mobile column is taken from the payload's laudo, which is what
                // getAutenticacao and VerificaLaudoMobileEmitido later filter on (3 and 1
                // respectively).
                CM.Parameters.Add("laudoSISCSV_mobile", OleDbType.Integer).Value = SISCSV.laudo.laudoSISCSV_mobile;
                // Stored as long text; a null payload value is passed as is.
                CM.Parameters.Add("laudoSISCSV_video", OleDbType.LongVarChar).Value = SISCSV.videoVistoria;
                // Top-level payload value, not part of the nested laudo.
                CM.Parameters.Add("localPermitido_id", OleDbType.Numeric, 18).Value = SISCSV.localPermitido_id;
                CM.Parameters.Add("tipoPlacaInutulizada_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoPlacaInutulizada_id;
                CM.Parameters.Add("laudoSISCSV_serialPlacaDianteira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaDianteira;
                CM.Parameters.Add("laudoSISCSV_serialPlacaTraseira", OleDbType.VarChar, 20).Value = SISCSV.laudo.laudoTO_serialPlacaTraseira;
                CM.Parameters.Add("laudoSISCSV_numeroBoleto", OleDbType.VarChar, 50).Value = SISCSV.laudo.laudo_numeroBoleto;


                // Binding is positional, so the value added at this point fills
                // laudoSISCSV_valorBoleto, the column that follows numeroBoleto in the list,
                // whatever name the parameter carries.
                if (valorCobrado != null)
                {
                    CM.Parameters.Add("laudoSISCSV_numeroBoleto", OleDbType.VarChar, 50).Value = valorCobrado;
                }
                else
                {
                    CM.Parameters.Add("laudoSISCSV_numeroBoleto", OleDbType.VarChar, 50).Value = SISCSV.laudo.laudo_valorBoleto;
                }

                CONFIGURACAO.Configuracao objConfiguracao = new CONFIGURACAO.Configuracao();

                // Analysis flag from company configuration, as in the web insert.
                if (objConfiguracao.VerificaMesaAnalise(SISCSV.idEmpresa)) CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 1;
                else CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = 0;

                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.ordemServico_id;
                CM.Parameters.Add("tipoLaudo_id", OleDbType.Numeric, 18).Value = SISCSV.laudo.tipoLaudo_id;
                // The inspection type comes from inicialProprietario here, whereas the web insert
                // takes it from the nested laudo.
                CM.Parameters.Add("tipoVistoriaSISCSV_id", OleDbType.Numeric, 18).Value = SISCSV.inicialProprietario.tipoVistoriaTO_id;
                // Duration is stored from the payload's minutes value.
                CM.Parameters.Add("laudoSISCSV_duracao", OleDbType.Numeric, 18).Value = SISCSV.duracao_vistoria_minutos;
                // The start time arrives as a string and is parsed with Convert.ToDateTime in the
                // current culture; unparseable text throws and ends in the -3000 result.
                CM.Parameters.Add("laudoSISCSV_dataInicio", OleDbType.Date).Value = Convert.ToDateTime(SISCSV.dataHora_inicio_vistoria);

                // adiciona/cadastra vistoria
                iRetorno = Convert.ToInt64(CM.ExecuteScalar());
                if (iRetorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO DATA CENTER");
                // Read back so the caller gets the stored row, including the generated id used by
                // every later step of salvarLaudoSISCSVMobile.
                lRetorno = getDadoslaudoByid(iRetorno);
            }
            catch (Exception e)
            {
                lRetorno = new LaudoBanco();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return lRetorno;
        }

        // retornar todos os dados banco de dados da tbl laudo
        public LaudoBanco getDadoslaudoByid(Int64 idLaudo)
        {
            // Loads the raw report row by id into a LaudoBanco without any related records; a
            // missing row or a NULL in a converted column gives a LaudoBanco with code -3000.
            LaudoBanco lRetorno = null;
            string strSQL = "";
            try
            {
                // This query has no ordemServico_id, so LaudoBanco results from here leave that
                // member at its default.
                strSQL = "SELECT laudoSISCSV_id";
                strSQL += " ,empresa_id";
                strSQL += " ,proprietario_id";
                strSQL += " ,veiculo_id";
                strSQL += " ,usuario_id";
                strSQL += " ,usuario_idVistoriador";
                strSQL += " ,laudoSISCSV_chassiColetado";
                strSQL += " ,laudoSISCSV_motorColetado";
                strSQL += " ,laudoSISCSV_plaqueta";
                strSQL += " ,laudoSISCSV_dificilAcesso";
                strSQL += " ,laudoSISCSV_recall";
                strSQL += " ,laudoSISCSV_situacaoChassi";
                strSQL += " ,laudoSISCSV_origemChassi";
                strSQL += " ,laudoSISCSV_situacaoMotor";
                strSQL += " ,laudoSISCSV_dataVistoria";
                strSQL += " ,laudoSISCSV_dataValidade";
                strSQL += " ,laudoSISCSV_lacre";
                strSQL += " ,laudoSISCSV_observacao";
                strSQL += " ,laudoSISCSV_status";
                strSQL += " ,laudoSISCSV_aprovado";
                strSQL += " ,laudoSISCSV_autenticado";
                strSQL += " ,laudoSISCSV_pdf";
                strSQL += " ,laudoSISCSV_numeroSISCSV";
                strSQL += " ,laudoSISCSV_dataCadastro";
                strSQL += " , tipoPlacaInutulizada_id";
                strSQL += " , laudoSISCSV_serialPlacaDianteira";
                strSQL += " , laudoSISCSV_serialPlacaTraseira";
                strSQL += " , laudoSISCSV_numeroBoleto";
                strSQL += " , laudoSISCSV_analise AS laudo_analise";
                strSQL += " , laudoSISCSV_valorBoleto";
                strSQL += " , laudoSISCSV_mobile";
                strSQL += " , tipoLaudo_id";
                strSQL += " , projeto_id";
                strSQL += " , tipoVistoriaSISCSV_id";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                strSQL += " WHERE laudoSISCSV_id = " + idLaudo;

                DataSet ds = select(strSQL);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");

               
                // Callers detect failure by codigoResultado, never by null, since both branches
                // return an object.
                lRetorno = new LaudoBanco();
                lRetorno.empresa_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["empresa_id"]);
                lRetorno.laudo_aprovado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_aprovado"]);
                lRetorno.laudo_autenticado = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_autenticado"]);
                lRetorno.laudo_chassiColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_chassiColetado"].ToString();
                lRetorno.laudo_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataCadastro"]);
                lRetorno.laudo_dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataValidade"]);
                lRetorno.laudo_dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dataVistoria"]);
                lRetorno.laudo_dificilAcesso = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_dificilAcesso"]);
                lRetorno.laudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["laudoSISCSV_id"]);
                lRetorno.laudo_lacre = ds.Tables["TBL"].Rows[0]["laudoSISCSV_lacre"].ToString();
                lRetorno.laudo_motorColetado = ds.Tables["TBL"].Rows[0]["laudoSISCSV_motorColetado"].ToString();
                lRetorno.laudo_numeroSISCSV = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroSISCSV"].ToString();
                lRetorno.laudo_observacao = ds.Tables["TBL"].Rows[0]["laudoSISCSV_observacao"].ToString();
                lRetorno.laudo_origemChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_origemChassi"].ToString();
                lRetorno.laudo_plaqueta = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_plaqueta"]);
                lRetorno.laudo_recall = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["laudoSISCSV_recall"]);
                lRetorno.laudo_situacaoChassi = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoChassi"].ToString();
                lRetorno.laudo_situacaoMotor = ds.Tables["TBL"].Rows[0]["laudoSISCSV_situacaoMotor"].ToString();
                lRetorno.laudo_status = ds.Tables["TBL"].Rows[0]["laudoSISCSV_status"].ToString();
                lRetorno.laudo_numeroBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_numeroBoleto"].ToString();
                lRetorno.laudo_valorBoleto = ds.Tables["TBL"].Rows[0]["laudoSISCSV_valorBoleto"].ToString();
                lRetorno.tipoLaudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoLaudo_id"]);
                lRetorno.projeto_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["projeto_id"]);
                lRetorno.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["proprietario_id"]);
                lRetorno.usuario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_id"]);
                lRetorno.usuario_idVistoriador = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["usuario_idVistoriador"]);
                lRetorno.veiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["veiculo_id"]);
                lRetorno.tipoPlacaInutulizada_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoPlacaInutulizada_id"]);
                lRetorno.laudoTO_serialPlacaDianteira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaDianteira"].ToString();
                lRetorno.laudoTO_serialPlacaTraseira = ds.Tables["TBL"].Rows[0]["laudoSISCSV_serialPlacaTraseira"].ToString();
                // Converted without a DBNull test, so a row whose analise column is NULL fails the
                // read-back.
                lRetorno.laudo_analise = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudo_analise"]);
                lRetorno.laudoSISCSV_mobile = Convert.ToInt32(ds.Tables["TBL"].Rows[0]["laudoSISCSV_mobile"]);
                // Only the inspection type tolerates NULL here; DBNull renders as an empty string
                // and is skipped.
                if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"] != null) if (ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"].ToString() != "") lRetorno.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["tipoVistoriaSISCSV_id"]);
            }
            catch (Exception e)
            {
                // Used by both inserts, so a read-back failure after a successful insert is still
                // reported to them as -3000.
                lRetorno = new LaudoBanco();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }

        // retorna todos os laudos emitidos de uma empresa
        public List<LaudoEmitido> getAutenticacao(Int64 empresa_id)
        {
            // Lists one company's reports that still await authentication, each with its vehicle,
            // owner, type name and inspector name; returns null on any failure without logging.
            List<LaudoEmitido> lRetorno;
            string strSQL = "";

            try
            {
                strSQL = "SELECT laudoSISCSV_id";
                strSQL += " ,empresa_id";
                strSQL += " ,proprietario_id";
                strSQL += " ,veiculo_id";
                strSQL += " ,usuario_id";
                strSQL += " ,usuario_idVistoriador";
                strSQL += " ,laudoSISCSV_chassiColetado";
                strSQL += " ,laudoSISCSV_motorColetado";
                strSQL += " ,laudoSISCSV_plaqueta";
                strSQL += " ,laudoSISCSV_dificilAcesso";
                strSQL += " ,laudoSISCSV_recall";
                strSQL += " ,laudoSISCSV_situacaoChassi";
                strSQL += " ,laudoSISCSV_origemChassi";
                strSQL += " ,laudoSISCSV_situacaoMotor";
                strSQL += " ,laudoSISCSV_dataVistoria";
                strSQL += " ,laudoSISCSV_dataValidade";
                strSQL += " ,laudoSISCSV_lacre";
                strSQL += " ,laudoSISCSV_observacao";
                strSQL += " ,laudoSISCSV_status";
                strSQL += " ,laudoSISCSV_aprovado";
                strSQL += " ,laudoSISCSV_autenticado";
                strSQL += " ,laudoSISCSV_pdf";
                strSQL += " ,laudoSISCSV_numeroSISCSV";
                strSQL += " ,laudoSISCSV_dataCadastro";
                strSQL += " ,laudoSISCSV_mobile";
                strSQL += " ,tipoLaudo_id";
                strSQL += " ,tipoVistoriaSISCSV_id";
                // The inspector's name is resolved by a correlated subquery instead of a join,
                // giving NULL, and so an empty string, when no user matches.
                strSQL += " ,(SELECT usuario_nome FROM tblECVMAX_Usuario WHERE usuario_id = tblECVMAX_LaudoSISCSV.usuario_idVistoriador) AS vistoriador_nome";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                strSQL += " WHERE empresa_id = " + empresa_id;
                
                CONFIGURACAO.Configuracao objConfiguracao = new CONFIGURACAO.Configuracao();

                // Only companies with the analysis desk enabled restrict the list to reports whose
                // analise value is 3.
                if (objConfiguracao.VerificaMesaAnalise(empresa_id)) strSQL += " AND laudoSISCSV_analise = 3";

                // Soft-deleted ('D') and already authenticated reports are excluded.
                strSQL += " AND laudoSISCSV_status <> 'D'";
                strSQL += " AND laudoSISCSV_autenticado = 0";
                // Time window: reports registered less than 150 minutes ago, or mobile-3 reports
                // less than 240 minutes ago; e.g. a report registered 200 minutes ago is listed
                // only if its mobile value is 3.
                strSQL += " AND ((DATEDIFF(MINUTE,laudoSISCSV_dataCadastro, GETDATE()) < 150)";
                strSQL += " OR (laudoSISCSV_mobile = 3 AND DATEDIFF(MINUTE,laudoSISCSV_dataCadastro, GETDATE()) < 240))";

                DataSet ds = select(strSQL);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");

                lRetorno = new List<LaudoEmitido>();
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objTipoVistoriaTo = new TipoVistoriaTO();

                // Each row triggers its own vehicle, owner and type lookups, so the number of
                // database calls grows with the number of pending reports.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LaudoBanco laudo = new LaudoBanco();
                    laudo.empresa_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["empresa_id"]);
                    laudo.laudo_aprovado = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoSISCSV_aprovado"]);
                    laudo.laudo_autenticado = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoSISCSV_autenticado"]);
                    laudo.laudo_chassiColetado = ds.Tables["TBL"].Rows[i]["laudoSISCSV_chassiColetado"].ToString();
                    laudo.laudo_dataCadastro = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoSISCSV_dataCadastro"]);
                    laudo.laudo_dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoSISCSV_dataValidade"]);
                    laudo.laudo_dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[i]["laudoSISCSV_dataVistoria"]);
                    laudo.laudo_dificilAcesso = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoSISCSV_dificilAcesso"]);
                    laudo.laudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["laudoSISCSV_id"]);
                    laudo.laudo_lacre = ds.Tables["TBL"].Rows[i]["laudoSISCSV_lacre"].ToString();
                    laudo.laudo_motorColetado = ds.Tables["TBL"].Rows[i]["laudoSISCSV_motorColetado"].ToString();
                    laudo.laudo_numeroSISCSV = ds.Tables["TBL"].Rows[i]["laudoSISCSV_numeroSISCSV"].ToString();
                    laudo.laudo_observacao = ds.Tables["TBL"].Rows[i]["laudoSISCSV_observacao"].ToString();
                    laudo.laudo_origemChassi = ds.Tables["TBL"].Rows[i]["laudoSISCSV_origemChassi"].ToString();
                    laudo.laudo_plaqueta = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoSISCSV_plaqueta"]);
                    laudo.laudo_recall = Convert.ToBoolean(ds.Tables["TBL"].Rows[i]["laudoSISCSV_recall"]);
                    laudo.laudo_situacaoChassi = ds.Tables["TBL"].Rows[i]["laudoSISCSV_situacaoChassi"].ToString();
                    laudo.laudo_situacaoMotor = ds.Tables["TBL"].Rows[i]["laudoSISCSV_situacaoMotor"].ToString();
                    laudo.laudo_status = ds.Tables["TBL"].Rows[i]["laudoSISCSV_status"].ToString();
                    // A stored tipoLaudo_id of 0 is read as 1, so the type lookup below always
                    // receives a non-zero id.
                    laudo.tipoLaudo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoLaudo_id"]) == 0 ? 1 : Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoLaudo_id"]);
                    laudo.proprietario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["proprietario_id"]);
                    laudo.usuario_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["usuario_id"]);
                    laudo.usuario_idVistoriador = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["usuario_idVistoriador"]);
                    laudo.veiculo_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["veiculo_id"]);
                    laudo.laudoSISCSV_mobile = Convert.ToInt32(ds.Tables["TBL"].Rows[i]["laudoSISCSV_mobile"]);


                    // Vehicle and owner are attached as the only related records; images,
                    // checklist and Detrannet data are not loaded for the list.
                    Veiculo veiculo = objVeiculo.getVeiculoById(laudo.veiculo_id);
                    Proprietario proprietario = objProprietario.getProprietarioById(laudo.proprietario_id);
                    LaudoEmitido lEmitido = new LaudoEmitido();
                    lEmitido.laudo = laudo;
                    lEmitido.inicialProprietario = new IniciaisProprietario();
                    lEmitido.inicialProprietario.proprietario = proprietario;
                    lEmitido.veiculo = veiculo;

                    // The display type is the name of the type record found for tipoLaudo_id, not
                    // the fixed "SISCSV" text used by the single-report loaders.
                    lEmitido.tipo = objTipoVistoriaTo.getTipoVistoriaTOById(lEmitido.laudo.tipoLaudo_id).tipoVistoriaTO_nome;
                    // NULL inspection types are skipped via the empty-string test and leave the
                    // default.
                    if (ds.Tables["TBL"].Rows[i]["tipoVistoriaSISCSV_id"] != null) if (ds.Tables["TBL"].Rows[i]["tipoVistoriaSISCSV_id"].ToString() != "") lEmitido.laudo.tipoVistoriaTO_id = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["tipoVistoriaSISCSV_id"]);
                    lEmitido.vistoriador_nome = ds.Tables["TBL"].Rows[i]["vistoriador_nome"].ToString();

                    lRetorno.Add(lEmitido);
                }
            }
            catch (Exception)
            {
                // Any exception, including one from a single row, discards the whole list and
                // returns null.
                lRetorno = null;
            }

            return lRetorno;
        }

        // seta laudo como autenticado
        public bool SetLaudoAutenticado(long laudo_id, string numeroSISCSV, byte[] pdf, long vistoriador_id, string status)
        {
            // Marks a report as authenticated and stores its PDF and SISCSV number, optionally its
            // status too; returns false if nothing was updated or any step threw, always closing
            // the connection.
            bool lRetorno = true;
            string strSQL = "";
            int iRetorno = 0;

            try
            {
                // monta SQL
                strSQL = "UPDATE tblECVMAX_LaudoSISCSV SET";
                // These three columns are always written; the status column is appended only when
                // a non-empty status is given.
                strSQL += " laudoSISCSV_autenticado = ?";
                strSQL += ", laudoSISCSV_pdf = ? ";
                strSQL += ", laudoSISCSV_numeroSISCSV = ?";

                // The same condition guards both the SET clause and the matching parameter,
                // keeping the ? markers and parameters in step; e.g. status "" gives three markers
                // and three parameters, status "A" gives four and four.
                if (status != "") strSQL += ", laudoSISCSV_status= ?";

                strSQL += " WHERE laudoSISCSV_id = " + laudo_id;

                openConnection();
                CM = new OleDbCommand(strSQL, CN);
                // Authentication is always set to true; the method cannot clear it.
                CM.Parameters.Add("laudoSISCSV_autenticado", OleDbType.Boolean).Value = 1;
                CM.Parameters.Add("laudoSISCSV_pdf", OleDbType.LongVarBinary).Value = pdf;
                CM.Parameters.Add("laudoSISCSV_numeroSISCSV", OleDbType.VarChar, 15).Value = numeroSISCSV;

                if (status != "") CM.Parameters.Add("laudoSISCSV_status", OleDbType.VarChar, 2).Value = status;

                iRetorno = CM.ExecuteNonQuery();
                // The failure message carries the SQL text so the logged error shows which
                // statement matched no row.
                if (iRetorno == 0) throw new Exception("OPS! OCORREU UM ERRO AO SETAR LAUDO COMO AUTENTICADO.\n" + strSQL);

                try
                {
                    // Log type 3 is written with the inspector id given by the caller.
                    SalvarLogTransacao(3, vistoriador_id, "LAUDO SISCSV AUTENTICADO", 1, laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }
            }
            catch (Exception e)
            {
                lRetorno = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return lRetorno;
        }
        /// <summary>
        /// Counts mobile reports (mobile value 1) that are not authenticated, not deleted and
        /// registered under 120 minutes ago, across both the SISCSV and TO report tables of one
        /// company; returns 0 on failure, which callers cannot tell apart from none.
        /// </summary>
        public int VerificaLaudoMobileEmitido(Int64 empresa_id)
        {
            int iRetorno = 0;
            string strSQL = "";
            DataSet ds = null;

            try
            {
                // verificar os lalaudos do SISCSV
                strSQL = "SELECT COUNT(laudoSISCSV_id) AS TOTAL";
                // The constant TIPO column labels each count but is not read; only TOTAL is
                // summed.
                strSQL += " , 'SISCSV' AS TIPO";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                strSQL += " WHERE laudoSISCSV_mobile = 1";
                strSQL += " AND laudoSISCSV_autenticado = 0";
                strSQL += " AND laudoSISCSV_status NOT IN('D')";
                strSQL += " AND DATEDIFF(MINUTE, laudoSISCSV_dataCadastro, GETDATE()) < 120";
                strSQL += " AND empresa_id = " + empresa_id;
                // UNION ALL keeps both count rows even when they are equal, which plain UNION
                // would merge into one.
                strSQL += " UNION ALL"; // verificar os laudos do TO
                strSQL += " SELECT COUNT(laudoTO_id) AS TOTAL";
                strSQL += " , 'TO' AS TIPO";
                strSQL += " FROM tblECVMAX_LaudoTO";
                strSQL += " WHERE laudoTO_mobile = 1";
                strSQL += " AND laudoTO_autenticado = 0";
                strSQL += " AND laudoTO_status NOT IN('D')";
                strSQL += " AND DATEDIFF(MINUTE, laudoTO_dataCadastro, GETDATE()) < 120";
                strSQL += " AND empresa_id = " + empresa_id;
                ds = select(strSQL);
                if (ds == null) throw new Exception("OCORREU UM PROBLEMA AO BUSCAR QTD LAUDOS MOBILE.");
                // Adds the counts of both tables; e.g. 2 pending SISCSV reports and 3 pending TO
                // reports return 5.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    iRetorno += Convert.ToInt32(ds.Tables["TBL"].Rows[i]["TOTAL"]);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and reported as zero pending reports.
                iRetorno = 0;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }


            return iRetorno;
        }
        /// <summary>
        /// Wraps the log writer and swallows its exceptions after logging them, so a logging
        /// failure never aborts the calling operation; the fourth argument carries the report type
        /// and the fifth the report id.
        /// </summary>
        private void SalvarLogTransacao(Int64 tipolog_id, Int64 usuario_id, string descricao, long tipolaudo, Int64 numerolaudo)
        {
            try
            {
                LOGS.Logs objLog = new LOGS.Logs();
                objLog.SalvarLogTransacao(tipolog_id, usuario_id, descricao, tipolaudo, numerolaudo);
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
        }

        /// <summary>
        /// Loads one report by company, report id and service-order code together; when the report
        /// id is 0, the most recent report for that order code is looked up first. Returns a
        /// LaudoEmitido or a -3000 error object.
        /// </summary>
        public LaudoEmitido GetlaudoSISCSVByOrdemServicoId(Int64 empresa_id, Int64 laudoSISCSV_id, Int64 ordemServico_codigo)
        {
            LaudoEmitido lRetorno = null;
            string strSQL = "";
            try
            {
                // If the lookup also fails it returns 0, the main query then matches no row, and
                // the Rows[0] access below throws into the -3000 branch.
                if (laudoSISCSV_id == 0) laudoSISCSV_id = GetLaudoIdByOrdemServicoCodigo(empresa_id, ordemServico_codigo);
                // Columns are aliased to the laudo_* names used by LaudoBanco, so the whole row
                // can be mapped in one call instead of field by field.
                strSQL = "SELECT laudoSISCSV_id AS laudo_id";
                strSQL += " , 'SISCSV' AS tipoVistoriaTO_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.empresa_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.proprietario_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.veiculo_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.usuario_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.usuario_idVistoriador";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_chassiColetado AS laudo_chassiColetado";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_motorColetado AS laudo_motorColetado";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_plaqueta AS laudo_plaqueta";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dificilAcesso AS laudo_dificilAcesso";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_recall AS laudo_recall";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_situacaoChassi AS laudo_situacaoChassi";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_origemChassi AS laudo_origemChassi";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_situacaoMotor AS laudo_situacaoMotor";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataVistoria AS laudo_dataVistoria";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataValidade AS laudo_dataValidade";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_lacre AS laudo_lacre";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_observacao AS laudo_observacao";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status AS laudo_status";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_aprovado AS laudo_aprovado";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_autenticado AS laudo_autenticado";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_pdf AS laudo_pdf";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_numeroSISCSV AS laudo_numeroSISCSV";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro AS laudo_dataCadastro";
                strSQL += " , tblECVMAX_LaudoSISCSV.tipoPlacaInutulizada_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_serialPlacaDianteira AS laudoTO_serialPlacaDianteira";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_serialPlacaTraseira AS laudoTO_serialPlacaTraseira";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_numeroBoleto AS laudo_numeroBoleto";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_valorBoleto AS laudo_valorBoleto";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_analise AS laudo_analise";
                strSQL += " , tblECVMAX_LaudoSISCSV.ordemServico_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile as laudoSISCSV_mobile";
                strSQL += " , tblECVMAX_LaudoSISCSV.tipoLaudo_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.projeto_id";
                strSQL += " , tblECVMAX_LaudoSISCSV.tipoVistoriaSISCSV_id";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                // The join to the service order lets the code, not only the id, restrict the
                // match, and the company filter keeps another company's report from being
                // returned.
                strSQL += " INNER JOIN tblECVMAX_OrdemServico ON tblECVMAX_OrdemServico.ordemServico_id = tblECVMAX_LaudoSISCSV.ordemServico_id";
                strSQL += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_id = " + laudoSISCSV_id;
                strSQL += " AND tblECVMAX_OrdemServico.ordemServico_codigo = " + ordemServico_codigo;
                strSQL += " AND tblECVMAX_LaudoSISCSV.empresa_id = "+ empresa_id;
                DataSet ds = select(strSQL);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO LAUDO NO DATA CENTER");

                LaudoBanco laudoTO = new LaudoBanco();
                // One row-to-object mapping fills the LaudoBanco; the fresh instance created on
                // the line before is replaced by its result.
                laudoTO = ClsUtil.ToObject<LaudoBanco>(ds.Tables["TBL"].Rows[0]);

                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objUsuaior = new USUARIO.Usuario();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();
                objDetrannet = new DETRANNET.DetranNet();
                objMunicipio = new MUNICIPIO.Municipio();
                objOs = new ORDEMSERVICO.OrdemServico();

                Veiculo veiculo = objVeiculo.getVeiculoById(laudoTO.veiculo_id);
                Proprietario proprietario = objProprietario.getProprietarioById(laudoTO.proprietario_id);
                Usuario vistoriador = objUsuaior.getUsuarioById(laudoTO.usuario_idVistoriador);
                List<ImagemVistoria> imagens = objImagens.getImagensByIdLaudoSISCSV(laudoTO.laudo_id);
                List<CheckList> checkList = objCkeckList.getCheckListSISCSVByLaudoID(laudoTO.laudo_id);
                DadosDetrannetLaudo dadosDetrannet = objDetrannet.getDadosByLaudoSISCSVID(laudoTO.laudo_id);
                OrdemServicoEmitida os = objOs.GetOrdemServicoById(laudoTO.ordemServico_id);

                DadosColetados dadosColetados = new DadosColetados();
                dadosColetados.chassi = ds.Tables["TBL"].Rows[0]["laudo_chassiColetado"].ToString();
                dadosColetados.motor = ds.Tables["TBL"].Rows[0]["laudo_motorColetado"].ToString();
                dadosColetados.dataVistoria = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataVistoria"]);
                dadosColetados.dataValidade = Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["laudo_dataValidade"]);
                dadosColetados.lacre = ds.Tables["TBL"].Rows[0]["laudo_lacre"].ToString();
                dadosColetados.situacaoChassi = ds.Tables["TBL"].Rows[0]["laudo_situacaoChassi"].ToString();
                dadosColetados.origemChassi = ds.Tables["TBL"].Rows[0]["laudo_origemChassi"].ToString();
                dadosColetados.situacaoMotor = ds.Tables["TBL"].Rows[0]["laudo_situacaoMotor"].ToString();

                ResultadoVistoria resultado = new ResultadoVistoria();
                resultado.observacao = ds.Tables["TBL"].Rows[0]["laudo_observacao"].ToString();
                resultado.aprovado = laudoTO.laudo_aprovado;
                resultado.baixarVeiculo = dadosDetrannet.detrannet_baixarVeiculo;
                resultado.criticarMotor = dadosDetrannet.detrannet_criticarMotor;
                resultado.motorNaoVisualizado = dadosDetrannet.detrannet_motorNaoVisualizado;
                resultado.mudarPlaca = dadosDetrannet.detrannet_mudarPlaca;
                resultado.remarcarChassi = dadosDetrannet.detrannet_remarcarChassi;
                resultado.remarcarMotor = dadosDetrannet.detrannet_remarcarMotor;
                // Unlike getLaudoSISCSVById, no checklist DataSets are loaded and the observation
                // is returned without the service-order prefix.
                resultado.checkList = checkList;

                lRetorno = new LaudoEmitido();
                lRetorno.laudo = laudoTO;
                lRetorno.inicialProprietario = new IniciaisProprietario();

                // The municipality is only looked up for a non-zero code; the state is read
                // straight from the result with no null test.
                if (veiculo.Municipio_Codigo != 0) lRetorno.inicialProprietario.uf = objMunicipio.getMunicipioByCodigo(veiculo.Municipio_Codigo).Municipio_UF;

                lRetorno.inicialProprietario.anoProcesso = dadosDetrannet.detrannet_anoProcesso.ToString();
                // Chassis here is the vehicle's stored chassis, as in the mobile load.
                lRetorno.inicialProprietario.chassi = veiculo.veiculo_chassi;
                lRetorno.inicialProprietario.notaFiscal = veiculo.veiculo_notaFiscal;
                lRetorno.inicialProprietario.numeroProcesso = dadosDetrannet.detrannet_numeroProcesso.ToString();
                lRetorno.inicialProprietario.placa = veiculo.veiculo_placa;
                lRetorno.inicialProprietario.renavam = veiculo.veiculo_renavam.ToString();
                lRetorno.inicialProprietario.proprietario = proprietario;
                // The query selects the constant 'SISCSV' for this column, so the comparison is
                // true and the initial data gets inspection type 0.
                lRetorno.inicialProprietario.tipoVistoriaTO_id = (long)(ds.Tables["TBL"].Rows[0]["tipoVistoriaTO_id"].ToString() == "SISCSV" ? 0 : 1);
                lRetorno.inicialProprietario.vistoriador = vistoriador;
                lRetorno.ordemServico = os;
                lRetorno.dadosColetados = dadosColetados;
                lRetorno.resultado = resultado;
                lRetorno.imagens = imagens;
                lRetorno.veiculo = veiculo;
                lRetorno.tipo = "SISCSV";
            }
            catch (Exception e)
            {
                // Same -3000 code as the write paths, not the -9000 of the other loaders.
                lRetorno = new LaudoEmitido();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }
            return lRetorno;
        }

        /// <summary>
        /// Finds the highest report id for a company and service-order code; TOP 1 with descending
        /// order picks the latest when an order has several reports, and any failure or empty
        /// result gives 0.
        /// </summary>
        private Int64 GetLaudoIdByOrdemServicoCodigo(Int64 empresa_id, Int64 ordemServico_codigo)
        {
            string strSQL = "";
            Int64 iRetorno = 0;
            DataSet ds = null;
            try
            {
                strSQL = "SELECT  TOP 1 tblECVMAX_LaudoSISCSV.laudoSISCSV_id";
                strSQL += " FROM tblECVMAX_LaudoSISCSV";
                strSQL += " INNER JOIN tblECVMAX_OrdemServico ON tblECVMAX_LaudoSISCSV.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                strSQL += " WHERE tblECVMAX_LaudoSISCSV.empresa_id = " + empresa_id;
                strSQL += " AND tblECVMAX_OrdemServico.ordemServico_codigo = " + ordemServico_codigo;
                strSQL += " ORDER BY tblECVMAX_LaudoSISCSV.laudoSISCSV_id DESC";
                ds = select(strSQL);
                if (ds == null) throw new Exception("NENHUM LAUDO ENCONTRADO PARA OS PARAMETROS INFORMADOS.");
                iRetorno = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["laudoSISCSV_id"]);

            }
            catch (Exception)
            {
                // 0 is the not-found value that makes the caller's query match no row.
                iRetorno = 0;
            }

            return iRetorno;
        }
        /// <summary>
        /// Saves a report sent from the mobile app in the same order as the web save, but a failure
        /// in a step after the report insert deletes the inserted row and writes a rollback log
        /// before throwing; returns the payload or a -3000 error object.
        /// </summary>
        public LaudoEmitidoMobile salvarLaudoSISCSVMobile(LaudoEmitidoMobile laudo)
        {
            LaudoEmitidoMobile lRetorno = null;
            try
            {
                objProprietario = new PROPRIETARIO.Proprietario();
                objVeiculo = new VEICULO.Veiculo();
                objDetrannet = new DETRANNET.DetranNet();
                objImagens = new IMAGENS.Imagens();
                objCkeckList = new CheckListSISCSV();
                objVideoVistoria = new VIDEO.Video();

                // salvar proprietario
                laudo.inicialProprietario.proprietario = objProprietario.salvarDadosProprietario(laudo.inicialProprietario.proprietario);

                //salvar veiculo
                laudo.veiculo = objVeiculo.salvarDadosVeiculo(laudo.veiculo);

                //salvar laudo
                laudo.laudo = salvarDadosLaudoMobile(laudo);
                // Same null and result-code checks as the web save, applied to the mobile insert's
                // result.
                if (laudo.laudo == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO LAUDO NO SERVIDOR.");
                if (laudo.laudo.codigoResultado != 0) throw new Exception(laudo.laudo.descricaoResultado);

                //salvar dados Detrannet
                if (!objDetrannet.salvarDadosDetrannetSISCSVMobile(laudo))
                {
                    // Rollback order is delete first, then log type 19 with the report type and
                    // id, then throw, so the error result is produced only after the row is gone.
                    RollBackLaudoSISCSV(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO DADOS DETRANNET", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar dados do detrannet no servidor.");
                }

                //salvar imagens
                if (!objImagens.salvarImagensSISCSVMobile(laudo.laudo.laudo_id, laudo.imagens))
                {
                    RollBackLaudoSISCSV(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO IMAGENS", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar imagens no servidor.");
                }
                
                //salvar checklist
                if (!objCkeckList.salvarCheckListVistoriaSISCSV(laudo.laudo.laudo_id, laudo.resultado.checkList))
                {
                    RollBackLaudoSISCSV(laudo.laudo.laudo_id);
                    SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO CHECKLIST", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                    throw new Exception("Ocorreu um problema ao salvar checklist no servidor.");
                }

                // Salva videos Mobile
                if (laudo.videosMobileVistoria != null)
                {
                    // Videos are saved only when the payload carries a list; a null list skips the
                    // step and cannot trigger a rollback.
                    if (!objVideoVistoria.SaveVideosMobile(laudo.laudo.empresa_id, laudo.laudo.laudo_id, laudo.videosMobileVistoria))
                    {
                        RollBackLaudoSISCSV(laudo.laudo.laudo_id);
                        SalvarLogTransacao(19, laudo.laudo.usuario_idVistoriador, "ROLLBACK POR ERRO VIDEO", laudo.laudo.tipoLaudo_id, laudo.laudo.laudo_id);
                        throw new Exception("Ocorreu um problema ao salvar videos mobile no servidor.");
                    }
                }
                

                // lRetorno refers to the same object as the payload, so the clearing below also
                // empties those members on the caller's object.
                lRetorno = laudo;



                try
                {
                    SalvarLogTransacao(9, laudo.laudo.usuario_idVistoriador, "LAUDO SISCSV MOBILE SALVO NO DATA CENTER", 1, laudo.laudo.laudo_id);
                }
                catch (Exception e)
                {
                    Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
                }

                // Images and videos are cleared after everything is stored, so the returned object
                // no longer carries the media it arrived with.
                lRetorno.imagens = null;
                lRetorno.videoVistoria = null;
                lRetorno.vistoria_video = null;
                lRetorno.videosMobileVistoria = null;

            }
            catch (Exception e)
            {
                // Every rollback path ends here too, with the message of the thrown exception.
                lRetorno = new LaudoEmitidoMobile();
                lRetorno.codigoResultado = -3000;
                lRetorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoSISCSV).Namespace);
            }

            return lRetorno;
        }
        /// <summary>
        /// Deletes one report row by id for the mobile rollback; errors, including a row that no
        /// longer exists, are logged and not rethrown, and the connection is closed in every case.
        /// </summary>
        private void RollBackLaudoSISCSV(Int64 laudoTO_id)
        {
            string strSQL = "";
            int iRetorno = 0;
            try
            {
                // Only the row in tblECVMAX_LaudoSISCSV is deleted; owner, vehicle and whatever
                // the helper steps had already written are not touched here.
                strSQL = "DELETE FROM tblECVMAX_LaudoSISCSV WHERE laudoSISCSV_id = " + laudoTO_id;
                openConnection();

                CM = new OleDbCommand(strSQL, CN);
                iRetorno = CM.ExecuteNonQuery();
                // Zero deleted rows is logged as an error with the report id, but the caller still
                // continues to its own log and exception.
                if (iRetorno == 0) throw new Exception("Ocorreu um erro ao realizar rollback do laudo " + laudoTO_id);

            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }
        #endregion  
    }
}
