/*
 * Each test drives the web service through JSON strings and reads the replies back into typed
 * objects. The helpers build a company of its own, then a desk service order, then a report
 * payload. Each test saves the report through one save method, reads it back by id or by service
 * order, and checks its status, checklist, images and the pending-mobile flag. Calls must run in
 * order: the service order reply supplies the owner, vehicle and order ids the payload refers to,
 * and every update or deactivation needs the laudo_id returned by the save.
 */
using System;
using System.Linq;
using LANREDOR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // SISCSV and TO inspection reports through the web methods: a service order opened at the desk,
    // the report saved with owner, vehicle, checklist and images in one go, read back, updated, deactivated
    public class LaudoTests
    {
        // a company of its own per test (pending mobile reports are counted per company), in a project of its own
        private static long Empresa()
        {
            // the project and municipality are inserted only when absent, so repeated runs on one
            // database don't duplicate them; the company insert has no such guard, so every call
            // adds a new row, and the value Inserir returns is used as the company id.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Projeto (projeto_uf, projeto_descricao) SELECT 'LT', 'LAUDOS' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Projeto WHERE projeto_uf = 'LT')");
            // code 9702 is the municipality both the service order vehicle and the report vehicle
            // point to.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Municipio (Municipio_Nome, Municipio_UF, Municipio_Codigo) SELECT 'ARAGUAINA', 'TO', 9702 WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Municipio WHERE Municipio_Codigo = 9702)");
            return TestDatabase.Inserir("INSERT INTO tblECVMAX_Empresa (empresa_cnpj, empresa_razao, empresa_projeto, empresa_ativa) VALUES (33444555000166, 'ECV LAUDOS', 'LT', 1)");
        }

        // the desk's service order of the plate, with its owner, vehicle and one service
        private static JObject OrdemServico(long empresa, string placa)
        {
            // anonymous objects are serialized as they stand, so their property names become the
            // JSON keys sent to SalvarOrdemServico.
            var os = new
            {
                ordemServico = new { empresa_id = empresa, usuario_id = 7, vistoriador_id = 7, ordemServico_status = "A", ordemServico_numeroLaudo = 41021, ordemServico_anoProcesso = 2026, ordemServico_placa = placa },
                proprietario = new { proprietario_doc = 12345678909, proprietario_nomeRazao = "MARIA DA SILVA", proprietario_telefone1 = 63999990000 },
                veiculo = new { veiculo_placa = placa, veiculo_chassi = "9BWZZZ377VT004251", veiculo_renavam = 12345678901, Municipio_Codigo = 9702 },
                servicos = new[] { new { tipoVistoriaTO_id = 3, servicoOs_valorCobrado = 150.5m } }
            };
            // the reply is kept as a JObject; callers read ordemServico_id, ordemServico_codigo,
            // proprietario_id and veiculo_id from it by path.
            return JObject.Parse(TestService.Novo().SalvarOrdemServico(JsonConvert.SerializeObject(os)));
        }

        // a report of the service order (os null: the mobile TO save opens one): group 1 with item 1 under two
        // conditions and item 2 under one, and one photo
        private static string Laudo(long empresa, JObject os, string placa, bool aprovado, bool mobile = false, string tipo = null)
        {
            // the bytes 1, 2, 3 go out as base64, and the first test expects the same three bytes
            // back in imagemVistoria_imagem.
            var imagem = new JObject { ["imagemVistoria_tipo"] = "FRE", ["imagemVistoria_md5"] = "md5-frente", ["imagemVistoria_imagem"] = Convert.ToBase64String(new byte[] { 1, 2, 3 }) };
            // only mobile payloads carry coordinates; the mobile test reads latitude -7.19 back as
            // imagemVistoria_latitude.
            if (mobile) imagem["coordenadas"] = new JObject { ["latitude"] = "-7.19", ["longitude"] = "-48.20" };
            // both branches of each os == null conditional build the same anonymous shape with
            // long values, which the conditional operator needs for a common type; with os null
            // every id is 0. The checklist here always renders as "1:1/1+2,2/1" through CheckList.
            // Tipo stays null unless given, and laudo_valorBoleto uses a comma as the decimal
            // separator.
            var laudo = JObject.FromObject(new
            {
                idEmpresa = empresa, idUsuario = 7,
                inicialProprietario = new
                {
                    tipoVistoriaTO_id = 3, numeroProcesso = "41021", anoProcesso = "2026", valorVistoria = 120m, uf = "TO", Tipo = tipo,
                    vistoriador = new { usuario_id = 7 },
                    proprietario = os == null ? new { proprietario_id = 0L } : new { proprietario_id = (long)os["proprietario"]["proprietario_id"] }
                },
                veiculo = new { veiculo_id = os == null ? 0L : (long)os["veiculo"]["veiculo_id"], veiculo_placa = placa, veiculo_chassi = "9BWZZZ377VT004251", Municipio_Codigo = 9702 },
                dadosColetados = new { chassi = "9BWZZZ377VT004251", motor = "CCP123456", situacaoChassi = "N", origemChassi = "N", situacaoMotor = "N", dataVistoria = DateTime.Now, dataValidade = DateTime.Now.AddDays(30), lacre = "L123" },
                resultado = new
                {
                    aprovado, observacao = aprovado ? "SEM AVARIAS" : "FAROL QUEBRADO",
                    checkList = new[] { new { grupo = new { grupoItensVistoria_codigo = 1 }, itens = new[]
                    {
                        new { item = new { itensVistoria_codigo = 1 }, condicoes = new[] { new { condicaoItem_codigo = 1 }, new { condicaoItem_codigo = 2 } } },
                        new { item = new { itensVistoria_codigo = 2 }, condicoes = new[] { new { condicaoItem_codigo = 1 } } }
                    } } }
                },
                laudo = new { projeto_id = 1, tipoLaudo_id = 2, tipoVistoriaTO_id = 3, laudoSISCSV_mobile = mobile ? 1 : 0, ordemServico_id = os == null ? 0L : (long)os["ordemServico"]["ordemServico_id"], laudo_valorBoleto = "150,50" },
                dataHora_inicio_vistoria = DateTime.Now.AddMinutes(-20).ToString("yyyy-MM-dd HH:mm:ss"), duracao_vistoria_minutos = 20,
                imagens = new[] { imagem }
            });
            // the payload returns as a string, so tests that update parse it again and add
            // laudo_id.
            return laudo.ToString();
        }

        /// <summary>
        /// every web method answers with a JSON string, which this turns into the given result
        /// type.
        /// </summary>
        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        /// <summary>
        /// checklists are compared as one string rather than object by object.
        /// </summary>
        private static string CheckList(ResultadoVistoria resultado)
        {
            // a group becomes "group:" followed by its items joined with commas; each item is
            // "item/" plus its conditions joined with "+", and groups are separated by spaces; for
            // the Laudo payload, group 1 with item 1 under 1 and 2 and item 2 under 1 gives
            // "1:1/1+2,2/1".
            return string.Join(" ", resultado.checkList.Select(g => g.grupo.grupoItensVistoria_codigo + ":" + string.Join(",", g.itens.Select(i => i.item.itensVistoria_codigo + "/" + string.Join("+", i.condicoes.Select(c => c.condicaoItem_codigo))))));
        }

        [Fact]
        public void LaudoSISCSVSalvoAtualizadoELidoComCheckListEImagens()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            JObject os = OrdemServico(empresa, "SIS1C23");
            var salvo = De<LaudoEmitido>(ws.salvarLaudoSISCSV(Laudo(empresa, os, "SIS1C23", true)));
            // a codigoResultado of 0 marks a successful save.
            Assert.Equal(0, salvo.codigoResultado);

            var lido = De<LaudoEmitido>(ws.getLaudoSISCSVById(salvo.laudo.laudo_id));
            // a report that has just been saved reads back with status "N".
            Assert.Equal("N", lido.laudo.laudo_status);
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));
            var foto = Assert.Single(lido.imagens);
            Assert.Equal(new byte[] { 1, 2, 3 }, foto.imagemVistoria_imagem);
            // the observation returns with the process number and year on a line of their own
            // before the text that was sent.
            Assert.Equal("41021/2026" + Environment.NewLine + "SEM AVARIAS", lido.resultado.observacao);

            // the update writes the same checklist again and the charged value of the order
            var atualizacao = JObject.Parse(Laudo(empresa, os, "SIS1C23", false));
            // the rebuilt payload flips aprovado to false and carries the saved id, so the update
            // targets the existing report.
            atualizacao["laudo"]["laudo_id"] = salvo.laudo.laudo_id;
            Assert.Equal(0, De<LaudoEmitido>(ws.atualizarLaudoSISCSV(atualizacao.ToString())).codigoResultado);
            // the lookup by service order takes ordemServico_codigo, not ordemServico_id, with 0
            // as the second argument.
            lido = De<LaudoEmitido>(ws.GetlaudoSISCSVByOrdemServicoId(empresa, 0, (long)os["ordemServico"]["ordemServico_codigo"]));
            Assert.Equal(salvo.laudo.laudo_id, lido.laudo.laudo_id);
            // after an update the status reads "I".
            Assert.Equal("I", lido.laudo.laudo_status);
            // the comma is replaced so the check holds whichever decimal separator the stored
            // value comes back with.
            Assert.Equal("150.5", lido.laudo.laudo_valorBoleto.Replace(',', '.'));
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));

            // an update that fails part way keeps the checklist and the DETRANNET data stored
            atualizacao["resultado"]["checkList"][0]["itens"][1]["condicoes"] = null;
            Assert.Equal(-3000, De<LaudoEmitido>(ws.atualizarLaudoSISCSV(atualizacao.ToString())).codigoResultado);
            // the conditions stay null here as well, so this second failing update carries both
            // faults.
            atualizacao["inicialProprietario"]["numeroProcesso"] = "";
            Assert.Equal(-3000, De<LaudoEmitido>(ws.atualizarLaudoSISCSV(atualizacao.ToString())).codigoResultado);
            lido = De<LaudoEmitido>(ws.getLaudoSISCSVById(salvo.laudo.laudo_id));
            // the stored process number and checklist are still those of the last successful
            // update.
            Assert.Equal("41021", lido.inicialProprietario.numeroProcesso);
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));
        }

        // the support save; a deactivated mobile report no longer counts as pending
        [Fact]
        public void LaudoSISCSVMobileDesativadoDeixaDePendente()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            JObject os = OrdemServico(empresa, "MOB2D34");
            // mobile is true, so the payload carries coordinates and laudoSISCSV_mobile 1.
            var salvo = De<LaudoEmitidoMobile>(ws.salvarLaudoSISCSVMobile_Suporte(Laudo(empresa, os, "MOB2D34", true, true)));
            Assert.Equal(0, salvo.codigoResultado);

            var lido = De<LaudoEmitidoMobile>(ws.getLaudoSISCSVMobileById(salvo.laudo.laudo_id));
            Assert.Equal(1, lido.laudo.laudoSISCSV_mobile);
            Assert.Equal("-7.19", Assert.Single(lido.imagens).imagemVistoria_latitude);
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));
            // VerificaLaudoMobileEmitido answers the string "true" while the company has a pending
            // mobile report; because the company is new, only this test's report counts.
            Assert.Equal("true", ws.VerificaLaudoMobileEmitido(empresa));

            // the second argument is the user id used throughout, 7.
            Assert.Equal("true", ws.desativarLaudoSISCSV(salvo.laudo.laudo_id, 7));
            Assert.Equal("false", ws.VerificaLaudoMobileEmitido(empresa));
            // after deactivation the report reads back with status "D".
            Assert.Equal("D", De<LaudoEmitidoMobile>(ws.getLaudoSISCSVMobileById(salvo.laudo.laudo_id)).laudo.laudo_status);
            // a negated id matches no report, so deactivation answers "false".
            Assert.Equal("false", ws.desativarLaudoSISCSV(-salvo.laudo.laudo_id, 7));
        }

        [Fact]
        public void LaudoTOSalvoAtualizadoELidoPelaOrdemDeServico()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            JObject os = OrdemServico(empresa, "TOC3E45");
            var salvo = De<LaudoEmitido>(ws.salvarLaudoTO(Laudo(empresa, os, "TOC3E45", true)));
            Assert.Equal(0, salvo.codigoResultado);

            var lido = De<LaudoEmitido>(ws.getLaudoToById(salvo.laudo.laudo_id));
            Assert.Equal("N", lido.laudo.laudo_status);
            Assert.Equal(3, lido.inicialProprietario.tipoVistoriaTO_id);
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));
            Assert.Equal("md5-frente", Assert.Single(lido.imagens).imagemVistoria_md5);

            var atualizacao = JObject.Parse(Laudo(empresa, os, "TOC3E45", false));
            atualizacao["laudo"]["laudo_id"] = salvo.laudo.laudo_id;
            Assert.Equal(0, De<LaudoEmitido>(ws.atualizarLaudoTO(atualizacao.ToString())).codigoResultado);
            lido = De<LaudoEmitido>(ws.GetlaudoTOByOrdemServicoId(empresa, 0, (long)os["ordemServico"]["ordemServico_codigo"]));
            Assert.Equal(salvo.laudo.laudo_id, lido.laudo.laudo_id);
            Assert.Equal("I", lido.laudo.laudo_status);
            Assert.Equal("FAROL QUEBRADO", lido.resultado.observacao);
            // a service order code of -1 finds no report and gives codigoResultado -1.
            Assert.Equal(-1, De<LaudoEmitido>(ws.GetlaudoTOByOrdemServicoId(empresa, 0, -1)).codigoResultado);
        }

        // the mobile TO save opens the service order itself; the panoramic video of the order goes to its report;
        // a deactivated report no longer counts as pending
        [Fact]
        public void LaudoTOMobileAbreOrdemRecebeVideoEDesativadoDeixaDePendente()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            // os is null, so the owner, vehicle and order ids are all 0, and the nonzero
            // ordemServico_id in the reply shows the save opened an order itself.
            var salvo = De<LaudoEmitidoMobile>(ws.salvarLaudoTOMobile(Laudo(empresa, null, "MTO4F56", true, true)));
            Assert.Equal(0, salvo.codigoResultado);
            Assert.NotEqual(0, salvo.laudo.ordemServico_id);
            Assert.Equal("true", ws.VerificaLaudoMobileEmitido(empresa));

            // the video is posted with laudo_id set to the service order id, and the reply's
            // laudo_id must be the report's own id.
            var video = JObject.Parse(ws.SaveVideoPanoramicaNew(JsonConvert.SerializeObject(new { laudo_id = salvo.laudo.ordemServico_id, videomobile_tipo = 1, videomobile_video = Convert.ToBase64String(new byte[] { 0, 0, 0, 32 }) })));
            Assert.Equal(salvo.laudo.laudo_id, (long)video["laudo_id"]);
            var lido = De<LaudoEmitidoMobile>(ws.getLaudoToMobileById(salvo.laudo.laudo_id));
            Assert.Equal("TO", lido.inicialProprietario.uf);
            Assert.Equal("1:1/1+2,2/1", CheckList(lido.resultado));
            // the video comes back as the same base64 string it was sent as.
            Assert.Equal("AAAAIA==", Assert.Single(lido.videosMobileVistoria).videomobile_video);

            // deactivating through the TO method also clears the company's pending-mobile flag.
            Assert.Equal("true", ws.desativarLaudoTO(salvo.laudo.laudo_id, 7));
            Assert.Equal("false", ws.VerificaLaudoMobileEmitido(empresa));
        }

        // a failed report, once authenticated, makes the next inspection of the plate a return, saved as such;
        // a cancellation goes to the audit log
        [Fact]
        public void ReprovadoAutenticadoTornaOProximoLaudoRetorno()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            JObject os = OrdemServico(empresa, "RET5G67");
            // the failed report is saved with aprovado false.
            var reprovado = De<LaudoEmitido>(ws.salvarLaudoTO(Laudo(empresa, os, "RET5G67", false)));
            // the plate has a failed report, but VerificaLaudoAnterior answers "0" until that
            // report is authenticated, and "1" afterwards.
            Assert.Equal("0", ws.VerificaLaudoAnterior("RET5G67"));
            Assert.Equal("true", ws.SetLaudoTOAutenticado(reprovado.laudo.laudo_id, 7));
            Assert.Equal("1", ws.VerificaLaudoAnterior("RET5G67"));

            // Tipo "4" is sent inside inicialProprietario and reads back as laudoSISCSV_mobile 4.
            var retorno = De<LaudoEmitido>(ws.salvarLaudoTO(Laudo(empresa, os, "RET5G67", true, tipo: "4")));
            Assert.Equal(4, De<LaudoEmitido>(ws.getLaudoToById(retorno.laudo.laudo_id)).laudo.laudoSISCSV_mobile);

            // the log entry refers to the return report by its laudo_id in numeroLaudo, with
            // tipoLog_id 20.
            var cancelamento = new LogTransacao { tipoLog_id = 20, usuario_id = 7, logTransacao_descricao = "CANCELADO A PEDIDO DO CLIENTE", tipolaudo = 2, numeroLaudo = retorno.laudo.laudo_id };
            Assert.Equal(0, De<LogTransacao>(ws.SalvarCancelamentoLaudo(JsonConvert.SerializeObject(cancelamento))).codigoResultado);
            // the check goes straight to the database for a row with that log type and report
            // number.
            Assert.NotNull(TestDatabase.Ler("SELECT logTransacao_id FROM tblECVMAX_LogTransacao WHERE tipoLog_id = 20 AND numeroLaudo = " + retorno.laudo.laudo_id));
            // input that isn't JSON answers codigoResultado -1.
            Assert.Equal(-1, De<LogTransacao>(ws.SalvarCancelamentoLaudo("nada")).codigoResultado);
        }
    }
}
