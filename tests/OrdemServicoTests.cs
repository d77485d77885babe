/*
 * Covers service orders and the analysis desk. Orders are saved with SalvarOrdem and a minimal TO
 * report is attached with SalvarLaudo. The lists SemLaudo and Mesa then show where an order or
 * report stands after each step. Every call runs under TestService.EmpresaId, so plates, user ids
 * and camera ids are drawn at random by Novo to keep one test's rows out of another's lists. The
 * static constructor seeds two inspection types and a make/model, and every order and report saved
 * here points at them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Service orders and the analysis desk through the web methods: an order, the TO report saved
    // for it (tblDORROVO_LaudoTO) and the desk's review of that report (read as tblECVMAX_LaudoTO)
    public class OrdemServicoTests
    {
        /// <summary>
        /// Ids of the two seeded inspection types and the random make/model code, set once by the
        /// static constructor.
        /// </summary>
        private static readonly long Transferencia, Cautelar, MarcaModelo;
        /// <summary>
        /// Shared by all tests of the class, which may run on several threads, so Novo locks it;
        /// Random is not thread-safe.
        /// </summary>
        private static readonly Random sorteio = new Random();

        static OrdemServicoTests()
        {
            // The project is inserted only when missing. The two inspection types have no guard
            // and are added whenever the class is first loaded.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Projeto (projeto_uf, projeto_descricao) SELECT 'TO', 'TOCANTINS' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Projeto WHERE projeto_uf = 'TO')");
            Transferencia = TestDatabase.Inserir("INSERT INTO tblECVMAX_TipoVistoriaTO (tipoVistoriaTO_nome, tipoVistoriaTO_ativo, tipoVistoriaTO_denatran) VALUES ('TRANSFERENCIA', 1, 0)");
            Cautelar = TestDatabase.Inserir("INSERT INTO tblECVMAX_TipoVistoriaTO (tipoVistoriaTO_nome, tipoVistoriaTO_ativo, tipoVistoriaTO_denatran) VALUES ('CAUTELAR', 1, 0)");
            // A random code, so this run's make/model row is a new one.
            MarcaModelo = Novo();
            TestDatabase.Executar("INSERT INTO tblDORROVO_MarcaModelo (marcaModelo_codigo, marcaModelo_descricao) VALUES (" + MarcaModelo + ", 'VW/GOL 1.0')");
        }

        /// <summary>
        /// Six-digit numbers from 100000 to 999998, because the upper bound of Next is exclusive. A
        /// plate is Q followed by one of them.
        /// </summary>
        private static long Novo() { lock (sorteio) return sorteio.Next(100000, 999999); }

        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        private static string Json(object objeto) { return JsonConvert.SerializeObject(objeto); }

        private static OrdemServicoEmitida SalvarOrdem(string placa, long vistoriador)
        {
            // The chassis ends with the plate minus its leading letter, so each order's vehicle
            // differs along with its plate. The order carries one TRANSFERENCIA service charged
            // 150.5, with the inspector also as creating user.
            var os = new OrdemServicoEmitida
            {
                ordemServico = new LANREDOR.OrdemServico { empresa_id = TestService.EmpresaId, usuario_id = vistoriador, vistoriador_id = vistoriador, ordemServico_condutor = "MARIA", ordemServico_status = "A", ordemServico_placa = placa, ordemServico_uf = "TO" },
                proprietario = new Proprietario { proprietario_nomeRazao = "MARIA DA SILVA", proprietario_doc = 12345678909 },
                veiculo = new Veiculo { veiculo_placa = placa, veiculo_chassi = "9BWZZZ377VT" + placa.Substring(1), marcaModelo_codigo = MarcaModelo, tipoveiculo_codigo = 6 },
                servicos = new List<ServicoOs> { new ServicoOs { tipoVistoriaTO_id = Transferencia, servicoOs_valorCobrado = 150.5m } }
            };
            // The answer replaces the request object and carries the order id and code the service
            // assigned.
            os = De<OrdemServicoEmitida>(TestService.Novo().SalvarOrdemServico(Json(os)));
            Assert.Equal(0, os.codigoResultado);
            return os;
        }

        // the smallest desktop TO report (LaudoEmitido) for the order: no images, no checklist, sent to the analysis desk
        private static long SalvarLaudo(OrdemServicoEmitida os)
        {
            // Owner and vehicle are the objects returned by the order save, so the report points
            // at the same rows. The empty checklist and image arrays keep the payload to the
            // fields the save needs.
            var laudo = new
            {
                idEmpresa = TestService.EmpresaId,
                idUsuario = os.ordemServico.usuario_id,
                inicialProprietario = new { tipoVistoriaTO_id = Transferencia, vistoriador = new { usuario_id = os.ordemServico.vistoriador_id }, numeroProcesso = "7788", anoProcesso = "2026", proprietario = os.proprietario },
                veiculo = os.veiculo,
                dadosColetados = new { chassi = os.veiculo.veiculo_chassi, motor = "M123", dataVistoria = DateTime.Today, dataValidade = DateTime.Today.AddDays(30), lacre = "L1" },
                resultado = new { aprovado = true, observacao = "SEM RESSALVAS", checkList = new object[0] },
                imagens = new object[0],
                laudo = new { tipoVistoriaTO_id = Transferencia, projeto_id = 1, tipoLaudo_id = 2, ordemServico_id = os.ordemServico.ordemServico_id, laudo_analise = 1 }
            };
            LaudoEmitido salvo = De<LaudoEmitido>(TestService.Novo().salvarLaudoTO(Json(laudo)));
            Assert.Equal(0, salvo.codigoResultado);
            return salvo.laudo.laudo_id;
        }

        private static List<long> SemLaudo()
        {
            // A null answer becomes an empty list so the Contains checks still run; only the order
            // ids are kept.
            return (De<List<RelatorioOrdeServico>>(TestService.Novo().GetAllOrdemServicoWithoutLaudo(TestService.EmpresaId)) ?? new List<RelatorioOrdeServico>()).Select(o => o.ordemServico_id).ToList();
        }

        private static List<RelatorioLaudoTO> Mesa(string placa, bool autenticado)
        {
            // Today's one-day range and the plate narrow the desk to this test's report, and
            // autenticado picks the reviewed or unreviewed side. As the tests show, the desk
            // answers null, not an empty list, when nothing matches.
            var filtros = new Filtros { empresa_id = TestService.EmpresaId, placa = placa, chassi = "", status = "", autenticado = autenticado, dataInicial = DateTime.Today, dataFinal = DateTime.Today };
            return De<List<RelatorioLaudoTO>>(TestService.Novo().GetAllListaAnaliseByFiltro(Json(filtros)));
        }

        [Fact]
        public void OrdemDeServicoSalvaAtualizadaEConsultada()
        {
            var ws = TestService.Novo();
            OrdemServicoEmitida os = SalvarOrdem("Q" + Novo(), 1);
            long id = os.ordemServico.ordemServico_id, codigo = os.ordemServico.ordemServico_codigo;

            // The whole order is sent back with a second service and a new driver name. The read
            // by company and code returns the same order id.
            os.servicos.Add(new ServicoOs { tipoVistoriaTO_id = Cautelar, servicoOs_valorCobrado = 80m });
            os.ordemServico.ordemServico_condutor = "JOSE";
            Assert.Equal(0, De<OrdemServicoEmitida>(ws.AtualizarOrdemServico(Json(os))).codigoResultado);
            OrdemServicoEmitida lida = De<OrdemServicoEmitida>(ws.GetOrdemServicoByEmpresaCodigo(TestService.EmpresaId, codigo));
            Assert.Equal(id, lida.ordemServico.ordemServico_id);
            Assert.Equal("JOSE", lida.ordemServico.ordemServico_condutor);
            Assert.Equal("MARIA DA SILVA", lida.proprietario.proprietario_nomeRazao);
            // Both service names are returned joined by a comma and space, with CAUTELAR first.
            Assert.Equal("CAUTELAR, TRANSFERENCIA", ws.GetDescricaoServicosByOrdemServicoID(id));

            // The invoice is set by company and order code, with today as dd/MM/yyyy. A negated
            // code matches no order and answers false.
            Assert.Equal("true", ws.SetNotaFiscalOrdemServico(TestService.EmpresaId, codigo, DateTime.Today.ToString("dd/MM/yyyy"), "NF-" + codigo));
            Assert.Equal("false", ws.SetNotaFiscalOrdemServico(TestService.EmpresaId, -codigo, DateTime.Today.ToString("dd/MM/yyyy"), "NF-0"));
            // The same process update answers false through TestService.Sem() and true through the
            // instance from Novo.
            Assert.False(TestService.Sem().UpdateDadosProcessoOrdemServico(id, 1, 2026));
            Assert.True(ws.UpdateDadosProcessoOrdemServico(id, 7788, 2026));
            // The read by id shows process number, invoice number and emission date all stored on
            // the one order row.
            LANREDOR.OrdemServico porId = De<OrdemServicoEmitida>(ws.GetOrdemServicoById(id)).ordemServico;
            Assert.Equal(7788, porId.ordemServico_numeroLaudo);
            Assert.Equal("NF-" + codigo, porId.ordemServico_numeroNF);
            Assert.Equal(DateTime.Today, Convert.ToDateTime(porId.ordemServico_dataEmissao));
            Assert.Equal("NF-" + codigo, De<OrdemServicoEmitida>(ws.GetOrdemServicoByEmpresaCodigo(TestService.EmpresaId, codigo)).ordemServico.ordemServico_numeroNF);

            // a range of one day holds that day's orders
            var filtros = new Filtros { empresa_id = TestService.EmpresaId, placa = os.veiculo.veiculo_placa, chassi = "", status = "", dataInicial = DateTime.Today, dataFinal = DateTime.Today };
            // Single fails if the filter returns any other order, so plate and one-day range must
            // isolate this one.
            Assert.Equal(id, Assert.Single(De<List<RelatorioOrdeServico>>(ws.GetAllOrdemServicoByFiltro(Json(filtros)))).ordemServico_id);
        }

        [Fact]
        public void OrdemSemLaudoListadaAteOLaudoSerSalvoEDesativadaNao()
        {
            // Two fresh orders, both listed at first as without report. Subset only checks that
            // both ids are in the list, whatever else it holds.
            OrdemServicoEmitida comLaudo = SalvarOrdem("Q" + Novo(), 1), desativada = SalvarOrdem("Q" + Novo(), 1);
            long a = comLaudo.ordemServico.ordemServico_id, b = desativada.ordemServico.ordemServico_id;
            Assert.Subset(new HashSet<long>(SemLaudo()), new HashSet<long> { a, b });

            // Deactivating b takes it off the list, while a stays.
            Assert.Equal(0, De<Resultado>(TestService.Novo().DesativarOrdemServico(b)).codigoResultado);
            Assert.DoesNotContain(b, SemLaudo());
            Assert.Contains(a, SemLaudo());

            // Saving a report for a takes it off the list too.
            SalvarLaudo(comLaudo);
            Assert.DoesNotContain(a, SemLaudo());
        }

        [Fact]
        public void MesaDeAnaliseReprovaOLaudoComVideoPanoramico()
        {
            var ws = TestService.Novo();
            string placa = "Q" + Novo();
            // Random inspector, analyst and camera ids keep the pending-video and returned lists
            // down to this test's rows.
            long vistoriador = Novo(), analista = Novo(), camera = Novo();
            long laudo = SalvarLaudo(SalvarOrdem(placa, vistoriador));

            // the panoramic camera's video of the plate, recorded the same day (tblDORROVO_VideoPanoramica)
            Assert.Equal("true", ws.SaveSolicitacaoVideo(Json(new { empresa_id = TestService.EmpresaId, usuario_id = vistoriador, cameraPanoramica_id = camera, videoVistoria_status = "P", videoVistoria_placa = placa })));
            // The request just saved is this camera's only pending video, so its id is taken from
            // that list.
            long video = Assert.Single(De<List<VideoVistoria>>(ws.GetAllVideoPendente(TestService.EmpresaId, camera))).videoVistoria_id;
            Assert.True(ws.SalvarVideoCameraPanoramica(Json(new { videoVistoria_id = video, veiculo_placa = placa, videoPanoramica_pathRemoto = "videos/panoramica/" + placa + ".mp4" })));
            // The report's analysis video of type 1 is the path saved for the plate.
            Assert.Equal("videos/panoramica/" + placa + ".mp4", De<VideoAnalise>(ws.GetVideoAnalise(laudo, 1)).videoPanoramica);

            Assert.Equal(laudo, Assert.Single(Mesa(placa, false)).laudoTO_id);
            // Opening an analysis records the analyst on the desk entry, as the next read shows.
            var andamento = new AnaliseAndamento { empresa_id = TestService.EmpresaId, usuario_id = analista, laudo_id = laudo, analiseAndamento_tipo = 1 };
            Assert.Equal(0, De<AnaliseAndamento>(ws.InsertAnaliseEmAndamento(Json(andamento))).codigoResultado);
            Assert.Equal(analista, Assert.Single(Mesa(placa, false)).usuario_id);

            var analise = new AnaliseRealizada { empresa_id = TestService.EmpresaId, usuario_id = analista, laudo_id = laudo, tipoLaudo = (int)Transferencia, analiseRealizada_aprovada = false, analiseRealizada_observacao = "FOTO DO CHASSI ILEGIVEL" };
            Assert.Equal("true", ws.SalvarAnaliseRealizada(Json(analise)));
            // The failed verdict takes the report off the desk, which then answers null.
            Assert.Null(Mesa(placa, false));
            // The report returns to the inspector with laudo_analise 2 and the analyst's note.
            RelatorioLaudoTO devolvido = Assert.Single(De<List<RelatorioLaudoTO>>(ws.GetAllListaAnalisePRByUsuario(TestService.EmpresaId, vistoriador)));
            Assert.Equal(2, devolvido.laudo_analise);
            Assert.Equal("FOTO DO CHASSI ILEGIVEL", devolvido.analise_observacao);
            // the analysis in progress was closed with the verdict
            Assert.Equal(-1, De<AnaliseAndamento>(ws.UpdateAnaliseEmAndamento(Json(andamento))).codigoResultado);
        }

        [Fact]
        public void AnaliseWebAprovaLaudoTO()
        {
            string placa = "Q" + Novo();
            long laudo = SalvarLaudo(SalvarOrdem(placa, 1));
            var analise = new AnaliseRealizada { empresa_id = TestService.EmpresaId, usuario_id = 1, laudo_id = laudo, tipoLaudo = 2, analiseRealizada_aprovada = true };
            // The web verdict approves the report: it leaves the unreviewed side of the desk and
            // appears on the authenticated side.
            Assert.Equal("true", TestService.Novo().SalvarAnaliseRealizadaWeb(Json(analise)));
            Assert.Null(Mesa(placa, false));
            Assert.Equal(laudo, Assert.Single(Mesa(placa, true)).laudoTO_id);
        }
    }
}
