/*
 * Exercises the inspection web methods against the test database. The areas covered are report
 * types, photo types by UF, checklists, report video and images, payments, report listings and
 * dashboard counts, configuration, documents, allowed places, signature requests and the SP
 * checklist. Each test draws random values from NovoId for its companies, projects and codes,
 * which keeps its rows apart from other tests. Lookup tables the service only reads are seeded
 * with raw SQL. SalvarLaudoTO builds a complete report through the service and is the shared setup
 * for the report, video and checklist tests. Depending on the method, a failure shows up as
 * codigoResultado -1, an empty string, or the JSON "null".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Inspection types, checklists, media, payments, reports, configuration, documents, allowed places,
    // signatures and the SP checklist through the web methods
    public class InspecaoTests
    {
        /// <summary>
        /// Random is not thread-safe, so every draw goes through the lock in NovoId.
        /// </summary>
        private static readonly Random sorteio = new Random();

        // ids and codes no other test uses
        private static long NovoId() { lock (sorteio) return sorteio.Next(1000000, int.MaxValue); }

        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        private static string Json(object objeto) { return JsonConvert.SerializeObject(objeto); }

        /// <summary>
        /// Each access builds a new service through TestService.Novo. Consecutive calls share
        /// nothing in memory, only the database.
        /// </summary>
        private static CYTELIX.wsecvmax ws { get { return TestService.Novo(); } }

        // an inspection type of a new project, saved through the service; its id
        private static long SalvarTipoLaudo(long projeto, string nome)
        {
            // The save's answer is ignored, and the id is read back by name instead. The name must
            // therefore be unique, which callers ensure by appending a random value.
            ws.SalvarTipoLaudoTO(Json(new TipoVistoriaTO { projeto_id = projeto, tipoVistoriaTO_nome = nome, tipoVistoriaTO_descricao = nome, tipoVistoriaTO_valorFixa = 120.5m, tipoVistoriaTO_ativo = true }));
            return De<TipoVistoriaTO>(ws.GetTipoLaudoTOByName(nome)).tipoVistoriaTO_id;
        }

        // a TO report of today saved through the service for the company: its inspector, inspection type,
        // owner, vehicle, rear photo and checklist
        private static long SalvarLaudoTO(long empresa, string placa, object checkList = null, long videoVistoria = 0)
        {
            // One random value serves as the user's CPF, the login suffix, the project of the
            // inspection type and the chassis and engine suffixes. Repeated calls therefore never
            // clash on any of them.
            long id = NovoId();
            // The inspector is created through the service, and its id is taken from the answer.
            long usuario = De<Usuario>(ws.salvarDadosUsuario(Json(new { empresa_id = empresa, usuario_nome = "JOAO VISTORIADOR", usuario_cpf = id, usuario_login = "vistoriador" + id, usuario_senha = "x", usuario_ativo = true, tipoUsuario_id = 2 }))).usuario_id;
            long tipo = SalvarTipoLaudo(id, "TRANSFERENCIA " + id);
            // The inspection type id is given both in inicialProprietario and in laudo. The
            // checklist defaults to an empty array when none is passed. The report is dated today
            // so that the day and month filters below find it.
            var laudo = new
            {
                idEmpresa = empresa, idUsuario = usuario, videoVistoria_id = videoVistoria,
                inicialProprietario = new { proprietario = new { proprietario_nomeRazao = "MARIA DA SILVA", proprietario_doc = 12345678909 }, vistoriador = new { usuario_id = usuario }, tipoVistoriaTO_id = tipo },
                veiculo = new { veiculo_placa = placa, veiculo_chassi = "9BWZZZ377VT" + id, tipoveiculo_codigo = 2 },
                dadosColetados = new { chassi = "9BWZZZ377VT" + id, motor = "M" + id, dataVistoria = DateTime.Today, dataValidade = DateTime.Today.AddDays(30) },
                resultado = new { aprovado = true, observacao = "SEM AVARIAS", checkList = checkList ?? new object[0] },
                imagens = new[] { new { imagemVistoria_tipo = "TRA", imagemVistoria_md5 = "md5-traseira", imagemVistoria_imagem = new byte[] { 1, 2, 3 } } },
                laudo = new { tipoVistoriaTO_id = tipo, projeto_id = 1, tipoLaudo_id = 2, laudo_valorBoleto = "R$ 150,50" }
            };
            // The answer wraps the saved report, and only its laudo_id is returned.
            return De<LaudoEmitido>(ws.salvarLaudoTO(Json(laudo))).laudo.laudo_id;
        }

        /// <summary>
        /// Builds a filter covering today only, optionally narrowed by plate. Chassis and status
        /// are sent as empty strings, not null.
        /// </summary>
        private static string FiltrosDoDia(long empresa, string placa = "")
        {
            return Json(new Filtros { empresa_id = empresa, dataInicial = DateTime.Today, dataFinal = DateTime.Today, placa = placa, chassi = "", status = "" });
        }

        [Fact]
        public void TiposDeLaudoEMotivosDF()
        {
            // The random value is both the project id and the code of the new reason row. The
            // reason is stored with a time of day.
            long projeto = NovoId(), motivo = TestDatabase.Inserir($"INSERT INTO tblECVMAX_MotivoVistoriaDF (motivoVistoria_codigo, motivoVistoria_descricao, motivoVistoria_dataCadastro) VALUES ({projeto}, 'TRANSFERENCIA DF', '2024-03-05 10:11:12')");
            long id = SalvarTipoLaudo(projeto, "TRANSFERENCIA " + projeto);
            // The type is the only one in its fresh project, so Single holds.
            var salvo = Assert.Single(De<List<TipoVistoriaTO>>(ws.GetAllTipoLaudoTO(projeto)));
            Assert.Equal(id, salvo.tipoVistoriaTO_id);
            Assert.Equal(120.5m, salvo.tipoVistoriaTO_valorFixa);

            salvo.tipoVistoriaTO_ativo = false;
            Assert.Equal(0, De<TipoVistoriaTO>(ws.AtualizarTipoLaudoTO(Json(salvo))).codigoResultado);
            // The inactive type is listed under status false only. The true query answers JSON
            // null, which De turns into a null list.
            Assert.Single(De<List<TipoVistoriaTO>>(ws.GetAllTipoLaudoTOByStatus(false, projeto)));
            Assert.Null(De<List<TipoVistoriaTO>>(ws.GetAllTipoLaudoTOByStatus(true, projeto)));
            Assert.False(De<TipoVistoriaTO>(ws.GetTipoLaudoTOById(id)).tipoVistoriaTO_ativo);
            // The stored time of day is dropped, and dataCadastro comes back as the date part
            // alone in yyyy-MM-dd form.
            Assert.Equal("2024-03-05", De<List<MotivoVistoriaDF>>(ws.GetAllMotivoVistoriaDF()).Single(m => m.motivoVistoria_id == motivo).motivoVistoria_dataCadastro);

            // Negated ids find nothing, and both lookups answer codigoResultado -1.
            Assert.Equal(-1, De<TipoVistoriaTO>(ws.GetTipoLaudoTOById(-id)).codigoResultado);
            Assert.Equal(-1, De<MotivoVistoriaDF>(ws.GetMotivoVistoriaDFByMovitoId(-motivo)).codigoResultado);
            // An empty body makes the save answer an empty string.
            Assert.Equal("", ws.SalvarTipoLaudoTO(""));
            // Under the service from TestService.Sem, the lookup answers an empty string even for
            // an id that exists.
            Assert.Equal("", TestService.Sem().GetTipoLaudoTOById(id));
        }

        [Fact]
        public void TiposDeFotoDaUFPlacaInutilizadaECodigoDeErroDENATRAN()
        {
            // One random value is the vehicle-type code of the photo type and the code of both
            // lookup rows below.
            long codigo = NovoId();
            var foto = new TipoFotoUF { tipoFotoUF_nome = "TRASEIRA", tipoFotoUF_descricao = "TRASEIRA", tipoFotoUF_required = true, tipoFotoUF_UF = "TO", tipoFotoUF_sigla = "TRA", tipoveiculo_codigo = codigo };
            Assert.Equal(0, De<TipoFotoUF>(ws.InsertTipoFotoUF(Json(foto))).codigoResultado);
            // Saving the same photo type a second time is refused with -1.
            Assert.Equal(-1, De<TipoFotoUF>(ws.InsertTipoFotoUF(Json(foto))).codigoResultado);
            // The listing by UF and vehicle type returns the saved entry with the generated id
            // that the update needs.
            foto = Assert.Single(De<List<TipoFotoUF>>(ws.GetAllTipoFotoByUFTipoVeiculo("TO", codigo)));
            foto.tipoFotoUF_required = false;
            Assert.Equal(0, De<TipoFotoUF>(ws.UpdateTipoFotoUF(Json(foto))).codigoResultado);
            Assert.False(De<TipoFotoUF>(ws.GetTipoFotoByID(foto.tipoFotoUF_id)).tipoFotoUF_required);

            // Both lookup tables are seeded directly, keyed by the random code.
            TestDatabase.Executar($"INSERT INTO tblECVMAX_TipoPlacaInutilizada (tipoPlacaInutulizada_codigo, tipoPlacaInutulizada_descricao) VALUES ({codigo}, 'PLACA EXTRAVIADA')");
            TestDatabase.Executar($"INSERT INTO tblECVMAX_CodigoErroDENATRAN (codigoErroDENATRAN_codigo, codigoErroDENATRAN_descricao) VALUES ({codigo}, 'Chassi nao confere')");
            Assert.Contains(De<List<TipoPlacaInutilizada>>(ws.GetAllTipoPlacaInutilizada()), t => t.tipoPlacaInutulizada_codigo == codigo && t.tipoPlacaInutulizada_descricao == "PLACA EXTRAVIADA");
            // The description is stored in mixed case and read back in upper case.
            Assert.Equal("CHASSI NAO CONFERE", De<CodigoErroDENATRAN>(ws.GetErroDENATRANByCodigo(codigo)).codigoErroDENATRAN_descricao);
            // An unknown code answers JSON null, not an object carrying -1.
            Assert.Null(De<CodigoErroDENATRAN>(ws.GetErroDENATRANByCodigo(-codigo)));
            Assert.Equal(-1, De<TipoFotoUF>(ws.GetTipoFotoByID(-foto.tipoFotoUF_id)).codigoResultado);
        }

        // item codes repeat from group to group: the classification's list, the description and the printed
        // checklist of a report name the item of its own group
        [Fact]
        public void CheckListSISCSVPorClassificacaoItemECondicao()
        {
            // Two groups share item code 1, so each lookup below has to tell them apart by group.
            long grupo = NovoId(), outro = grupo + 1, classificacao = NovoId();
            TestDatabase.Executar($"INSERT INTO tblECVMAX_GrupoItensVistoria (grupoItensVistoria_codigo, grupoItensVistoria_descricao, grupoItensVistoria_ativo) VALUES ({grupo}, 'VIDROS', 1), ({outro}, 'PNEUS', 1)");
            TestDatabase.Executar($"INSERT INTO tblECVMAX_ItensVistoria (grupoItensVistoria_codigo, itensVistoria_codigo, itensVistoria_descricao, itensVistoria_ativo) VALUES ({grupo}, 1, 'PARA-BRISA', 1), ({grupo}, 2, 'VIGIA', 1), ({outro}, 1, 'DIANTEIRO', 1)");
            // The other group's condition for item 1, code 2, is inserted first. It must not
            // appear among grupo's item 1 conditions.
            TestDatabase.Executar("INSERT INTO tblECVMAX_CondicaoItem (grupoItensVistoria_codigo, itensVistoria_codigo, condicaoItem_codigo, condicaoItem_descricao)"
                + $" VALUES ({outro}, 1, 2, 'CARECA'), ({grupo}, 1, 1, 'TRINCADO'), ({grupo}, 1, 2, 'QUEBRADO'), ({grupo}, 2, 1, 'AUSENTE')");
            // Entries are inserted as grupo/1, outro/1, grupo/2. The checklist still returns them
            // grouped, with grupo's two items together, followed by outro.
            TestDatabase.Executar($"INSERT INTO tblECVMAX_ClassificacaoAplicavel (classificacaoVeiculo_codigo, grupoItensVistoria_codigo, itensVistoria_codigo) VALUES ({classificacao}, {grupo}, 1), ({classificacao}, {outro}, 1), ({classificacao}, {grupo}, 2)");

            var checkList = De<List<CheckList>>(ws.getCheckListSISCSVByClassificacaoCodigo(classificacao));
            Assert.Equal(new[] { grupo, outro }, checkList.Select(c => c.grupo.grupoItensVistoria_codigo));
            Assert.Equal(new[] { "PARA-BRISA", "VIGIA" }, checkList[0].itens.Select(i => i.item.itensVistoria_descricao));
            Assert.Equal(new[] { "TRINCADO", "QUEBRADO" }, checkList[0].itens[0].condicoes.Select(c => c.condicaoItem_descricao));
            // Conditions are looked up by group and item. Item 2 of grupo has only AUSENTE.
            Assert.Equal("AUSENTE", Assert.Single(De<List<CondicaoItem>>(ws.getCondicoesItemByGrupoItem(grupo, 2))).condicaoItem_descricao);
            // Worked case: grupo, item 1 and condition 2 resolve to VIDROS, PARA-BRISA and
            // QUEBRADO. The other group's CARECA, which has the same item and condition codes, is
            // not chosen.
            Assert.Equal("GRUPO: VIDROS - ITEM: PARA-BRISA - CONDIÇÃO: QUEBRADO", ws.GetDescricaoGrupoItemCondicao((int)grupo, 1, 2));

            // The plate is CKL plus grupo modulo 10000, for example grupo 1234567 gives CKL4567.
            // The report's checklist picks outro's item 1, condition 2, which the printed
            // checklist must resolve to DIANTEIRO and CARECA.
            long laudo = SalvarLaudoTO(NovoId(), "CKL" + grupo % 10000, new[] { new { grupo = new { grupoItensVistoria_codigo = outro }, itens = new[] { new { item = new { itensVistoria_codigo = 1 }, condicoes = new[] { new { condicaoItem_codigo = 2 } } } } } });
            var impresso = Assert.Single(De<List<CheckList>>(ws.GetCheckListTOImpressaoByLaudoID(laudo)));
            Assert.Equal("DIANTEIRO", Assert.Single(impresso.itens).item.itensVistoria_descricao);
            Assert.Equal("CARECA", Assert.Single(impresso.itens[0].condicoes).condicaoItem_descricao);
            // A classification with no entries answers JSON null.
            Assert.Null(De<List<CheckList>>(ws.getCheckListSISCSVByClassificacaoCodigo(-classificacao)));
        }

        [Fact]
        public void VideoEImagensDoLaudo()
        {
            // The random videoVistoria is stored on the report, and no video request row is
            // created for it.
            long empresa = NovoId(), videoVistoria = NovoId();
            long laudo = SalvarLaudoTO(empresa, "ABC1D23", videoVistoria: videoVistoria);
            // the 360 video comes with the mobile report, the panoramic one with the report's video request
            TestDatabase.Executar($"UPDATE tblDORROVO_LaudoTO SET laudoTO_video = 'videos/360/{laudo}.mp4' WHERE laudoTO_id = {laudo}");
            // Two panoramic videos are seeded, one under the report's videoVistoria_id and one
            // under the report's own id. Only the first is expected, so the link runs through
            // videoVistoria_id.
            TestDatabase.Executar($"INSERT INTO tblDORROVO_VideoPanoramica (videoVistoria_id, videoPanoramica_pathRemoto) VALUES ({videoVistoria}, 'panoramica/ABC1D23.mp4'), ({laudo}, 'panoramica/OUTRA.mp4')");
            Assert.Equal("panoramica/ABC1D23.mp4", De<List<VideoVistoriaWeb>>(ws.GetVideosVistoriaWeb(laudo, empresa)).Single(v => v.tipo == "PANORAMICA").pathVideo);
            // The listing by inspection tags the panoramic video with P and returns the same path.
            Assert.Equal("panoramica/ABC1D23.mp4", De<List<VideoDetran>>(ws.SISECVGetAllVideoDetranByVistoriaID(laudo)).Single(v => v.video_tipo == "P").video_video);

            Assert.Equal(laudo, Assert.Single(De<List<RelatorioLaudoTO>>(ws.GetRelatorioVideoVistoria(FiltrosDoDia(empresa)))).laudoTO_id);
            Assert.Equal($"videos/360/{laudo}.mp4", ws.GetVideo360ByLaudoId(laudo));
            // The single rear image keeps its md5, and its bytes come through the byte-array field
            // unchanged.
            var imagem = Assert.Single(De<List<ImagemVistoria>>(ws.GetImagensByLaudoId(laudo, 2)));
            Assert.Equal("md5-traseira", imagem.imagemVistoria_md5);
            Assert.Equal(new byte[] { 1, 2, 3 }, imagem.imagemVistoria_imagem);
            // A company with no reports and an empty filter both answer the empty string.
            Assert.Equal("", ws.GetRelatorioVideoVistoria(FiltrosDoDia(-empresa)));
            Assert.Equal("", ws.GetRelatorioVideoVistoria(""));
        }

        [Fact]
        public void FormaDePagamentoEPagamentoDaOrdemDeServico()
        {
            long empresa = NovoId(), ordemServico = NovoId();
            Assert.Equal(0, De<FormaPagamento>(ws.SalvarFormaPagamento(Json(new FormaPagamento { empresa_id = empresa, formaPagamento_descricao = "PIX" }))).codigoResultado);
            // A second PIX for the same company is refused with -1.
            Assert.Equal(-1, De<FormaPagamento>(ws.SalvarFormaPagamento(Json(new FormaPagamento { empresa_id = empresa, formaPagamento_descricao = "PIX" }))).codigoResultado);
            long pix = Assert.Single(De<List<FormaPagamento>>(ws.GetAllFormaPagamentoByEmpresaID(empresa))).formaPagamento_id;

            // One PIX item covers the whole payment: the total, the amount paid and the single
            // item are all 150.5.
            var pagamento = new PagamentoCompleto
            {
                pagamento = new Pagamento { empresa_id = empresa, usuario_id = 1, ordemServico_id = ordemServico, pagamento_valorTotal = 150.5m, pagamento_valorPago = 150.5m, pagamento_ativo = true },
                itemPagamentos = new List<ItemPagamento> { new ItemPagamento { formaPagamento_id = pix, itemPagamento_valor = 150.5m } }
            };
            Assert.Equal(0, De<PagamentoCompleto>(ws.SalvarPagamento(Json(pagamento))).codigoResultado);
            Assert.Equal(150.5m, Assert.Single(De<PagamentoCompleto>(ws.GetPagamentoAtivoByOrdemServico(empresa, ordemServico)).itemPagamentos).itemPagamento_valor);
            // The summary takes the company and a JSON array of service-order ids and sums by
            // payment method. With one item, that sum is 150.5.
            Assert.Equal(150.5m, Assert.Single(De<ResumoPagamento>(ws.GetResumoPagamento(empresa, Json(new[] { ordemServico }))).resumoFormaPagamentos).valorTotalFormaPagamento);
            // The methods of an order come back as plain text, here the single description.
            Assert.Equal("PIX", ws.GetFormasPagamentoByOrdemServicoID(ordemServico));

            // Deactivating by service order leaves no active payment, so the next lookup answers
            // -1.
            Assert.Equal(0, De<PagamentoCompleto>(ws.DesativarPagamentoByOrdemServicoID(empresa, ordemServico, 1)).codigoResultado);
            Assert.Equal(-1, De<PagamentoCompleto>(ws.GetPagamentoAtivoByOrdemServico(empresa, ordemServico)).codigoResultado);
            Assert.Equal(-1, De<FormaPagamento>(ws.GetFormaPagamentoById(-pix)).codigoResultado);
            // An empty body answers -1 rather than an empty string.
            Assert.Equal(-1, De<PagamentoCompleto>(ws.SalvarPagamento("")).codigoResultado);
        }

        [Fact]
        public void RelatorioTODashboardDoMesEPesquisaRapida()
        {
            long empresa = NovoId();
            long laudo = SalvarLaudoTO(empresa, "XYZ9K88");

            // The plate is given in lower case with a hyphen and still finds XYZ9K88.
            var linha = Assert.Single(De<List<RelatorioLaudoTO>>(ws.GetRelatorioVistoriaTO(FiltrosDoDia(empresa, "xyz-9k88"))));
            Assert.Equal(laudo, linha.laudoTO_id);
            Assert.Equal("MARIA DA SILVA", linha.proprietario_nomeRazao);
            Assert.StartsWith("TRANSFERENCIA", linha.tipoVistoriaTO_nome);
            Assert.Equal("JOAO VISTORIADOR", linha.usuario_nome);
            // laudo_valorBoleto was sent as the text "R$ 150,50" and is reported as the decimal
            // 150.5.
            Assert.Equal(150.5m, linha.laudoTO_valorBoleto);
            // A filter on another plate answers JSON null.
            Assert.Null(De<List<RelatorioLaudoTO>>(ws.GetRelatorioVistoriaTO(FiltrosDoDia(empresa, "ABC1234"))));
            // An empty filter answers the text "null" here, where the video report answers an
            // empty string.
            Assert.Equal("null", ws.GetRelatorioVistoriaTO(""));

            // The monthly totals take the month as yyyy-MM and return counts as strings. The
            // approved report counts as conforme.
            string mes = DateTime.Today.ToString("yyyy-MM");
            Assert.Equal("1", ws.GetTotalLaudoTO(empresa, mes));
            Assert.Equal("1", ws.GetTotalLaudoTOConforme(empresa, mes));
            Assert.Equal("0", ws.GetTotalLaudoTONaoConforme(empresa, mes));

            // The quick search takes a plate prefix and a fragment of the owner name. It returns a
            // DataSet whose TBL table has one row per report, with LAUDO holding the id as text.
            DataRow achado = ws.GetPesquisaRapida(empresa, 0, "XYZ9", "MARIA").Tables["TBL"].Rows.Cast<DataRow>().Single();
            Assert.Equal(laudo.ToString(), achado["LAUDO"]);
            Assert.Equal("N", achado["STATUS"]);
            // No match answers null instead of an empty DataSet.
            Assert.Null(ws.GetPesquisaRapida(empresa, 0, "", "JOSE"));

            // the inspector's authenticated reports of a one-day range
            TestDatabase.Executar($"INSERT INTO tblECVMAX_Empresa (empresa_id, empresa_cnpj, empresa_razao, empresa_nomeFantasia, empresa_projeto, empresa_ativa) VALUES ({empresa}, 55666777000188, 'ECV RELATORIOS', 'ECV RELATORIOS', 'TO', 1)");
            // The report is marked authenticated directly in the table before the inspector report
            // is queried.
            TestDatabase.Executar($"UPDATE tblDORROVO_LaudoTO SET laudoTO_autenticado = 1 WHERE laudoTO_id = {laudo}");
            // The inspector report takes dd/MM/yyyy text, while the dashboard below takes
            // yyyy-MM-dd.
            string hoje = DateTime.Today.ToString("dd/MM/yyyy");
            var vistoriador = Assert.Single(De<List<RelatorioLaudoVistoriador>>(ws.GetRelatorioLaudosVistoriador(Json(new FiltroLaudosEmitidosWeb { empresa_id = empresa, status = "", dataCadastroInicial = hoje, dataCadastroFinal = hoje }))));
            Assert.Equal("JOAO VISTORIADOR", vistoriador.vistoriador);
            Assert.Equal("1", vistoriador.conforme);

            // the dashboard of the company counts no return report of another company
            long retorno = SalvarLaudoTO(NovoId(), "RET1A23");
            // A report of another company gets laudoTO_mobile 6.
            TestDatabase.Executar($"UPDATE tblDORROVO_LaudoTO SET laudoTO_autenticado = 1, laudoTO_mobile = 6 WHERE laudoTO_id = {retorno}");
            string dia = DateTime.Today.ToString("yyyy-MM-dd");
            // The dashboard takes a day range, an empty third argument and the companies to count.
            // Restricted to this company, it counts one report and no return.
            var painel = De<QuantidadeLaudo>(ws.GetTotalLaudoDashBoard(dia, dia, "", new List<long> { empresa }));
            Assert.Equal("1", painel.Total);
            Assert.Equal("0", painel.TotalRetorno);
        }

        [Fact]
        public void ConfiguracoesGeraisDaEmpresa()
        {
            long empresa = NovoId();
            // The configuration list is saved as a JSON array, and the distance and videoMovel
            // flag are read back unchanged.
            var configuracao = new ConfiguracaoGeral { empresa_id = empresa, configuracaoGeral_projeto = "TO", configuracaoGeral_MesaAnalise = 1, configuracaoGeral_distancia = 500, configuracaoGeral_videoMovel = true };

            Assert.Equal("true", ws.SalvarConfiguracoesGerais(Json(new[] { configuracao })));
            var salva = Assert.Single(De<List<ConfiguracaoGeral>>(ws.GetAllConfiguracaoGeralByEmpresaId(empresa)));
            Assert.Equal(500, salva.configuracaoGeral_distancia);
            Assert.True(salva.configuracaoGeral_videoMovel);
            // An empty list is refused with "false", and an unknown company lists JSON null.
            Assert.Equal("false", ws.SalvarConfiguracoesGerais("[]"));
            Assert.Null(De<List<ConfiguracaoGeral>>(ws.GetAllConfiguracaoGeralByEmpresaId(-empresa)));
        }

        [Fact]
        public void DocumentosDaEmpresa()
        {
            long empresa = NovoId();
            // The document bytes travel as base64 text, and validade is a yyyy-MM-dd string.
            var documento = new Documentos { empresa_id = empresa, documento_nome = "ALVARA", documento_documento = Convert.ToBase64String(new byte[] { 37, 80, 68, 70 }), documento_validade = "2030-01-31" };

            Assert.Equal(0, De<Documentos>(ws.SalvarDocumento(Json(documento))).codigoResultado);
            var salvo = Assert.Single(De<List<Documentos>>(ws.GetAllDOcumentoByEmpresaId(empresa)));
            Assert.Equal("ALVARA", salvo.documento_nome);
            // Deactivating removes the document from the company listing, which then answers JSON
            // null.
            Assert.Equal("true", ws.DesativarDocumento(salvo.documento_id));
            Assert.Null(De<List<Documentos>>(ws.GetAllDOcumentoByEmpresaId(empresa)));
            // A negated id answers "false", and an empty save body answers an empty string.
            Assert.Equal("false", ws.DesativarDocumento(-salvo.documento_id));
            Assert.Equal("", ws.SalvarDocumento(""));
        }

        [Fact]
        public void LocaisPermitidosSalvaListaEDesativa()
        {
            // A random number in the address lets the listing check single out this place among
            // rows left by other tests.
            string endereco = "AV. JK, " + NovoId() + " - PALMAS";
            var local = De<LocaisPermitidos>(ws.SalvarLocalPermitido(Json(new LocaisPermitidos { localPermitido_endereco = endereco, localPermitido_latitude = "-10.184", localPermitido_longitude = "-48.333" })));

            // The save answers the stored place, with a generated id above zero.
            Assert.True(local.localPermitido_id > 0);
            Assert.Contains(De<List<LocaisPermitidos>>(ws.GetAllLocaisPermitidos()), l => l.localPermitido_id == local.localPermitido_id && l.localPermitido_endereco == endereco);
            Assert.Equal("true", ws.DesativarLocalPermitido(local.localPermitido_id));
            // After deactivation the listing can be JSON null when no place is left, hence the
            // fallback to an empty list.
            Assert.DoesNotContain(De<List<LocaisPermitidos>>(ws.GetAllLocaisPermitidos()) ?? new List<LocaisPermitidos>(), l => l.localPermitido_id == local.localPermitido_id);
            Assert.Equal("false", ws.DesativarLocalPermitido(-local.localPermitido_id));
            Assert.Equal("", ws.SalvarLocalPermitido(""));
        }

        [Fact]
        public void SolicitacaoDeAssinaturaPendenteEAtualizada()
        {
            // The insert answers the stored request with its generated id.
            var solicitacao = De<SolicitacaoSign>(ws.InsertSolicitacaoSign(Json(new SolicitacaoSign { empresa_id = NovoId(), usuario_id = 7, solicitacaoSign_situacao = "P" })));

            Assert.True(solicitacao.solicitacaoSign_id > 0);
            // The pending listing is not filtered by company, so the check looks for this id among
            // all requests.
            Assert.Contains(De<List<SolicitacaoSign>>(ws.GetAllSolicitacoesPendentes()), s => s.solicitacaoSign_id == solicitacao.solicitacaoSign_id);
            solicitacao.solicitacaoSign_situacao = "A";
            // The update to A answers 0, and the change is read back by id.
            Assert.Equal(0, De<SolicitacaoSign>(ws.UpdateSolicitacaoSign(Json(solicitacao))).codigoResultado);
            Assert.Equal("A", De<SolicitacaoSign>(ws.GetSolicitacaoSignById(solicitacao.solicitacaoSign_id)).solicitacaoSign_situacao);
            Assert.Equal(-1, De<SolicitacaoSign>(ws.GetSolicitacaoSignById(-solicitacao.solicitacaoSign_id)).codigoResultado);
            Assert.Equal("", ws.InsertSolicitacaoSign(""));
        }

        [Fact]
        public void CheckListSPPorTipoDeVeiculoEModalidade()
        {
            // One modality, code 3, applies to vehicle type code 2.
            var modalidade = new LANREDOR.PRODESP.ModalidadesVistoria { Codigo = 3, Descricao = "TRANSFERENCIA", TiposVeiculos = new List<LANREDOR.PRODESP.TiposVeiculos> { new LANREDOR.PRODESP.TiposVeiculos { Codigo = 2, Descricao = "AUTOMOVEL" } } };
            // Only CHASSI lists the modality. MOTOR has an empty modality list, so it is left out
            // of the checklist for these codes.
            var checkList = new LANREDOR.PRODESP.CheckListProdesp
            {
                GruposItensVistorias = new List<LANREDOR.PRODESP.GruposItensVistoria>
                {
                    new LANREDOR.PRODESP.GruposItensVistoria
                    {
                        Codigo = 1, Descricao = "IDENTIFICACAO",
                        ItensVistoria = new List<LANREDOR.PRODESP.ItensVistoria>
                        {
                            new LANREDOR.PRODESP.ItensVistoria { Codigo = 1, Descricao = "CHASSI", ModalidadesVistoria = new List<LANREDOR.PRODESP.ModalidadesVistoria> { modalidade },
                                CondicoesItensVistoria = new List<LANREDOR.PRODESP.CondicoesItensVistoria> { new LANREDOR.PRODESP.CondicoesItensVistoria { Codigo = 1, Descricao = "ADULTERADO" } } },
                            new LANREDOR.PRODESP.ItensVistoria { Codigo = 2, Descricao = "MOTOR", ModalidadesVistoria = new List<LANREDOR.PRODESP.ModalidadesVistoria>() }
                        }
                    }
                }
            };

            // Syncing the whole checklist answers codigoResultado 0.
            Assert.Equal(0, De<LANREDOR.PRODESP.CheckListProdesp>(ws.SyncronizaCheckListProdeSP(Json(checkList))).codigoResultado);
            // Called with vehicle type 2 and modality 3, the lookup returns the one group holding
            // CHASSI alone, together with its condition.
            var grupo = Assert.Single(De<LANREDOR.PRODESP.CheckListProdesp>(ws.GetCheckListSP(2, 3)).GruposItensVistorias);
            var item = Assert.Single(grupo.ItensVistoria);
            Assert.Equal("CHASSI", item.Descricao);
            Assert.Equal("ADULTERADO", Assert.Single(item.CondicoesItensVistoria).Descricao);
            // The modality is attached only through an item, and it is listed once.
            Assert.Equal("TRANSFERENCIA", Assert.Single(De<List<LANREDOR.PRODESP.ModalidadesVistoria>>(ws.GetAllModalidadesVistoria())).Descricao);
            // Vehicle type 9 belongs to no synced modality, so the lookup answers -1, and so does
            // an empty sync body.
            Assert.Equal(-1, De<LANREDOR.PRODESP.CheckListProdesp>(ws.GetCheckListSP(9, 3)).codigoResultado);
            Assert.Equal(-1, De<LANREDOR.PRODESP.CheckListProdesp>(ws.SyncronizaCheckListProdeSP("")).codigoResultado);
        }
    }
}
