/*
 * Checks the calls to the Prodesp service for the project of state SP: code tables, post lookup,
 * vehicle consultation, inspection authorisation, and sending stored or mobile reports. The static
 * constructor seeds a company, user, owner, municipalities, a post and two inspection types with
 * fixed ids. Laudo then adds a complete stored report around those rows, so the send methods can
 * build the request from the database alone. Every remote call gets the same token. Sent reports
 * are checked by reading them back through getLaudoToById.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LANREDOR;
using LANREDOR.PRODESP;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Prodesp (DETRAN-SP) through the web methods, against the wsprodesp stand-in of the started host
    // (its seed data: stubs/web/data/wsprodesp.json).
    public class ProdespTests
    {
        /// <summary>
        /// Passed as the token argument of every remote call.
        /// </summary>
        const string Token = "ECV-SP-TESTE-0001";

        static ProdespTests()
        {
            // Project 4 is added only when missing. The company, user, owner, post and inspection
            // types use fixed id 91, and the second type uses 99.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Projeto (projeto_id, projeto_uf, projeto_descricao) SELECT 4, 'SP', 'SAO PAULO' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Projeto WHERE projeto_id = 4)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_Empresa (empresa_id, empresa_cnpj, empresa_razao, empresa_projeto, empresa_ativa) VALUES (91, '11222333000181', 'ECV VISTORIAS PAULISTA', 'SP', 1)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_Usuario (usuario_id, usuario_nome, usuario_cpf, empresa_id, usuario_ativo, usuario_assinatura) VALUES (91, 'VISTORIADOR SP', 12345678909, 91, 1, 'assinatura')");
            TestDatabase.Executar("INSERT INTO tblECVMAX_Proprietario (proprietario_id, proprietario_nomeRazao, proprietario_doc, municipio_codigo, proprietario_ativa, proprietario_dataCadastro) VALUES (91, 'MARIA DA SILVA', 12345678909, 7107, 1, '2026-01-05 09:00:00')");
            // Each entry holds code and name. The text before its first comma is the code used in
            // the NOT EXISTS check, so each municipality is added once.
            foreach (string municipio in new[] { "7107, 'SAO PAULO'", "6291, 'CAMPINAS'" })
                TestDatabase.Executar("INSERT INTO tblECVMAX_MunicipioProdesp (Codigo, Nome, UF) SELECT " + municipio + ", 'SP' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_MunicipioProdesp WHERE Codigo = " + municipio.Split(',')[0] + ")");
            TestDatabase.Executar("INSERT INTO tblECVMAX_PostoPatio (postoPatio_id, projeto_id, postoPatio_doc, Municipio_Codigo, postoPatio_latitude, postoPatio_longitude, postoPatio_ativo) VALUES (91, 4, 46395000000139, 7107, '-23.538000', '-46.590000', 1)");
            // Type 91 backs the fixed-site report and type 99 the mobile one.
            TestDatabase.Executar("INSERT INTO tblECVMAX_TipoVistoriaTO (tipoVistoriaTO_id, tipoVistoriaTO_nome, motivoVistoria_id, projeto_id) VALUES (91, 'TRANSFERENCIA', 1, 4), (99, 'PATIO PUBLICO', 9, 4)");
        }

        // Seeds the rows the data classes assemble a stored report from (report, vehicle, service order, DETRANNET data,
        // checklist, one photo) and returns the report id.
        static long Laudo(long id, long tipoVistoriaTO_id, string placa, long renavam, string chassi, long consulta)
        {
            // The vehicle row takes the report id as its key and stores the consultation code in
            // veiculo_CodConsultaBIN. This is how a consultation made during a test reaches the
            // report that is sent.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Veiculo (veiculo_id, veiculo_placa, veiculo_chassi, veiculo_renavam, Municipio_Codigo, Municipio_Destino_Codigo, veiculo_CodConsultaBIN, marcaModelo_codigo, tipoveiculo_codigo, carroceria_codigo, categoria_codigo, combustivel_codigo, cor_codigo, especie_codigo, tipoVeiculoClassificacao_codigo, veiculo_anoFabricacao, veiculo_anoModelo, veiculo_carga, veiculo_pdt, veiculo_cmt, veiculo_tara, veiculo_passageiros, veiculo_potenca, veiculo_cilindrada, veiculo_km, veiculo_eixo, veiculo_novo, veiculo_motor) VALUES ("
                + id + ", '" + placa + "', '" + chassi + "', " + renavam + ", 7107, 6291, " + consulta + ", 108105, 6, 999, 1, 2, 1, 1, 1, 2016, 2016, 0, 0, 0, 1000, 5, 110, 1598, 42000, 2, 0, 'MOTOR1')");
            // Order, service, report and DETRANNET rows share the one id. The report starts with
            // status N and points at post 91 through localPermitido_id.
            TestDatabase.Executar("INSERT INTO tblECVMAX_OrdemServico (ordemServico_id, empresa_id, proprietario_id, veiculo_id, ordemServico_numeroLaudo, ordemServico_anoProcesso) VALUES (" + id + ", 91, 91, " + id + ", " + id + ", 2026)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_ServicoOs (servicoOs_id, ordemServico_id, tipoVistoriaTO_id) VALUES (" + id + ", " + id + ", " + tipoVistoriaTO_id + ")");
            TestDatabase.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_id, empresa_id, tipoVistoriaTO_id, veiculo_id, projeto_id, proprietario_id, usuario_id, usuario_idVistoriador, laudoTO_chassiColetado, laudoTO_motorColetado, laudoTO_dataVistoria, laudoTO_dataValidade, laudoTO_dataCadastro, laudoTO_lacre, laudoTO_observacao, laudoTO_status, ordemServico_id, localPermitido_id) VALUES (" + id + ", 91, " + tipoVistoriaTO_id + ", " + id + ", 4, 91, 91, 91, '" + chassi + "', 'MOTOR1', '2026-12-01 10:00:00', '2027-12-01 10:00:00', '2026-12-01 10:00:00', 'L123', 'SEM AVARIAS', 'N', " + id + ", 91)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_DadosDetrannetLaudoTO (detrannet_id, idLaudo, detrannet_numeroProcesso, detrannet_anoProcesso) VALUES (" + id + ", " + id + ", 1, 2026)");
            // Two checklist rows: group 1 item 1 condition 1, and group 6 item 1 condition 0.
            TestDatabase.Executar("INSERT INTO tblECVMAX_CheckListVistoriaTO (vistoria_id, grupoItensVistoria_codigo, itensVistoria_codigo, condicaoItem_codigo) VALUES (" + id + ", 1, 1, 1), (" + id + ", 6, 1, 0)");
            // The image bytes are bound to the ? placeholder as a parameter, not written into the
            // SQL text.
            TestDatabase.Executar("INSERT INTO tblECVMAX_ImagemVistoriaTO (vistoriaTO_id, imagemVistoria_tipo, imagemVistoria_imagem) VALUES (" + id + ", 'PAN', ?)", new byte[] { 1, 2, 3 });
            return id;
        }

        // the stored report as the service answers it after the send
        static LaudoBanco Gravado(long laudo)
        {
            // Only the laudo part of the answer is kept for the checks.
            return JsonConvert.DeserializeObject<LaudoEmitido>(TestService.Novo().getLaudoToById(laudo)).laudo;
        }

        [Fact]
        public void StoredFixedSiteReportSentWithNewConsultationAndAuthenticated()
        {
            // consultation 1 is unknown to Prodesp: it answers 71, the controller consults the vehicle again and resends
            long laudo = Laudo(3201, 91, "FSP-1A23", 123456789, "9BWZZZ377VT004251", 1);
            // A null descricaoResultado marks a completed send, and the returned PDF bytes begin
            // with the %PDF header.
            var enviado = JsonConvert.DeserializeObject<LaudoEmitido>(TestService.Novo().EnviarLaudoSPFixa(laudo, Token));
            Assert.Null(enviado.descricaoResultado);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(enviado.laudo.laudo_pdf));
            var gravado = Gravado(laudo);
            Assert.True(gravado.laudo_autenticado);
            Assert.Equal("N", gravado.laudo_status);
            // After the send, the stored report is authenticated, keeps status N and holds a
            // SISCSV number.
            Assert.NotEqual("", gravado.laudo_numeroSISCSV);
        }

        [Fact]
        public void CodeTablesAndInspectionItemsFromProdesp()
        {
            var ws = TestService.Novo();
            // Each listing method is taken as a Func<string, string> of the token, so all eight
            // are checked the same way: the answer must contain a Codigo field.
            foreach (var listar in new Func<string, string>[] { ws.ListarCarroceria_Prodesp, ws.ListarCategoria_Prodesp, ws.ListarCombustivel_Prodesp, ws.ListarCor_Prodesp,
                                                                 ws.ListarEspecie_Prodesp, ws.ListarMarcaModelo_Prodesp, ws.ListarMunicipio_Prodesp, ws.ListarTipoVeiculo_Prodesp })
                Assert.Contains("\"Codigo\":", listar(Token));
            var checkList = JsonConvert.DeserializeObject<CheckListProdesp>(ws.ListarItensVistoria_Prodesp(Token));
            // The inspection items must include group 6 with item 1 under condition 7.
            Assert.Contains(checkList.GruposItensVistorias, g => g.Codigo == 6 && g.ItensVistoria.Exists(i => i.Codigo == 1 && i.CondicoesItensVistoria.Exists(c => c.Codigo == 7)));
        }

        [Fact]
        public void MobileReportAuthorisedAtThePostAndSentRetryingOnCode19()
        {
            // the stand-in answers 19 to the first two sends of each consultation of this vehicle; only a send asked to block retries
            var ws = TestService.Novo();
            // The post is looked up by its formatted document, and the first post's number is
            // compared with the value the service holds.
            var postos = JsonConvert.DeserializeObject<PostoResult>(ws.ConsultarPosto_prodesp("46.395.000/0001-39", "", 0, Token));
            Assert.Equal("3502", postos.Postos[0].numeroPosto);
            // The consultation code returned here feeds both the authorisation and the seeded
            // report's vehicle row.
            var consulta = JsonConvert.DeserializeObject<ConsultaProdesp>(ws.ConsultarVeiculoMovel_prodesp("GSP2B34", 987654321, "", "12345678909", Token));
            Assert.Null(JsonConvert.DeserializeObject<AutorizacaoVistoriaResult>(
                ws.AutorizarVistoriaTransferenciaPatioPublico(-23.5381, -46.5901, "46395000000139", consulta.Consulta.Codigo, Token)).Erro);
            long laudo = Laudo(3401, 99, "GSP-2B34", 987654321, "9BD17164LF5123456", consulta.Consulta.Codigo);
            // The call with false answers 19 in descricaoResultado; the call with true completes
            // and returns the PDF.
            Assert.Equal("19", JsonConvert.DeserializeObject<LaudoEmitido>(ws.EnviarLaudoSPMovel(laudo, Token, false)).descricaoResultado);
            var enviado = JsonConvert.DeserializeObject<LaudoEmitido>(ws.EnviarLaudoSPMovel(laudo, Token, true));
            Assert.Null(enviado.descricaoResultado);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(enviado.laudo.laudo_pdf));
            Assert.True(Gravado(laudo).laudo_autenticado);
        }

        [Fact]
        public void MeraIdentificacaoSentAsPayloadAndRefusedUntilAuthorised()
        {
            // the token and the payload reach Prodesp each in its place: a send before the authorisation is refused with 123
            var ws = TestService.Novo();
            // A fresh consultation of this plate, not yet authorised when the first send goes out.
            var consulta = JsonConvert.DeserializeObject<ConsultaProdesp>(ws.ConsultarVeiculoMovel_prodesp("FSP1A23", 123456789, "", "12345678909", Token));
            // The payload carries the consultation code, the inspector, the vehicle and one
            // condition for group 1 item 1.
            var envio = JsonConvert.SerializeObject(new EnvioMovel
            {
                Vistoria = new Vistoria { Consulta = consulta.Consulta.Codigo, Vistoriador = "12345678909" },
                Veiculo = new LANREDOR.PRODESP.Veiculo { Placa = "FSP1A23", Renavam = 123456789 },
                Condicoes = new List<Condicao> { new Condicao { CodigoGrupo = 1, CodigoItem = 1, CodigoCondicao = 2 } }
            });
            // Before AutorizarVistoriaTransferenciaMera the send answers error code 123. After it,
            // the same payload is accepted with no error and a report status of I.
            Assert.Equal(123, JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(ws.EnviarVistoriaMeraIdentificacao_Prodesp(Token, envio)).erro.Codigo);
            Assert.Null(JsonConvert.DeserializeObject<AutorizacaoVistoriaResult>(
                ws.AutorizarVistoriaTransferenciaMera(-23.5652, -46.6523, "44555666000199", "11222333000181", consulta.Consulta.Codigo, Token)).Erro);
            var r = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(ws.EnviarVistoriaMeraIdentificacao_Prodesp(Token, envio));
            Assert.Null(r.erro);
            Assert.Equal("I", r.Laudo.Status);
        }
    }
}
