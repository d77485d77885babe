/*
 * Drives mobile report authentication through the web methods from start to finish. Laudos writes
 * a pending SISCSV or TO report together with its company, inspector, owner, vehicle, service
 * order, photo, checklist and DETRANNET process rows. Each test then calls a service made by
 * TestService.Novo and reads the stored result back through the service's query methods. The first
 * test depends on its order: both reports are listed as pending, the HttpContext is set before the
 * TO listing and the camera listing, both reports are authenticated, and both pending lists must
 * then be empty. The second test starts from a vehicle whose BIN consult code is zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Report authentication through the web methods, against the DENATRAN and DETRANNET stand-ins of the started host
    // (their vehicles and processes: stubs/web/data/wssisecvdenatran.json and vistoriaveicular.json)
    public class AutenticacaoTests
    {
        [Fact]
        public void MobileSISCSVAndTOReportsListedThenAuthenticatedEndToEnd()
        {
            var ws = TestService.Novo();
            // The SISCSV vehicle gets a non-zero BIN consult code and the TO report gets process
            // 41017, the number DETRANNET is asked about at the end; each Laudos call inserts a
            // new company and returns its id through the out parameter.
            long siscsv = Laudos.SISCSV("BRA2E19", 500001, 41019, out long empresa_siscsv);
            long to = Laudos.TO("MVX1234", 41017, out long empresa_to);
            // Only the TO company gets cameras: BOX 1 with remota 0 and PATIO with remota 1; their
            // names become dictionary keys below, so they must differ.
            TestDatabase.Executar($"INSERT INTO tblECVMAX_CamerasPanoramicas (empresa_id, cameraPanoramica_ip, cameraPanoramica_name, cameraPanoramica_remota) VALUES ({empresa_to}, '192.168.0.10', 'BOX 1', 0), ({empresa_to}, '0.0.0.0', 'PATIO', 1)");
            // The SISCSV company's pending list is read while HttpContext.Current is not yet set
            // by this test.
            Assert.Single(JsonConvert.DeserializeObject<List<LaudoEmitido>>(ws.getLaudosAutenticacao(empresa_siscsv)));
            // a request from a workstation at 127.0.0.1
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", AppDomain.CurrentDomain.BaseDirectory, "wsecvmax.asmx", "", new StringWriter()));
            Assert.Single(JsonConvert.DeserializeObject<List<LaudoEmitido>>(ws.getLaudosAutenticacao(empresa_to)));
            // the listing hands the workstation's address to the company's remote panoramic cameras, the local ones keep theirs
            var ips = JsonConvert.DeserializeObject<List<LANREDOR.CAMERAS.CamerasPanoramicas>>(ws.GetAllCamerasPanoramicasByEmpresaId(empresa_to)).ToDictionary(c => c.cameraPanoramica_name, c => c.cameraPanoramica_ip);
            // The local camera still has the address inserted above.
            Assert.Equal("192.168.0.10", ips["BOX 1"]);
            Assert.Equal("127.0.0.1", ips["PATIO"]);

            // SISCSV: registered at DENATRAN, which answers its number and PDF
            LaudoEmitido lau = JsonConvert.DeserializeObject<LaudoEmitido>(ws.AutenticarLaudoSISCSVMobile(siscsv));
            // Success is read from codigoResultado 0 together with a null description.
            Assert.Equal(0, lau.codigoResultado);
            Assert.Null(lau.descricaoResultado);
            // The registration number must be digits, a hyphen and one final digit, for example
            // 123456-7.
            Assert.Matches(@"^\d+-\d$", lau.laudo.laudo_numeroSISCSV);
            // The status stays N after authentication.
            Assert.Equal("N", lau.laudo.laudo_status);
            // Read back from the database rather than from the method's answer, to show that the
            // flag, number and PDF were stored.
            LaudoBanco gravado = JsonConvert.DeserializeObject<LaudoEmitido>(ws.getLaudoSISCSVById(siscsv)).laudo;
            Assert.True(gravado.laudo_autenticado);
            Assert.Equal(lau.laudo.laudo_numeroSISCSV, gravado.laudo_numeroSISCSV);
            // The first five bytes of the stored PDF are decoded as ASCII and must be the PDF
            // header; a stored PDF shorter than five bytes would make GetString throw.
            Assert.StartsWith("%PDF-", System.Text.Encoding.ASCII.GetString(gravado.laudo_pdf, 0, 5));

            // TO: its result informed to DETRANNET, its PDF printed
            lau = JsonConvert.DeserializeObject<LaudoEmitido>(ws.AutenticarLaudoTOVMobile(to));
            Assert.Equal(0, lau.codigoResultado);
            // laudo_pathPdf carries the PDF itself in base64 here, not a path; ISO-8859-1 maps
            // each byte to one char, so the PDF's text can be searched as a string.
            string pdf = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(Convert.FromBase64String(lau.laudo.laudo_pathPdf));
            Assert.StartsWith("%PDF-1.4", pdf);
            // The plate sits inside a PDF string literal, which opens with a parenthesis.
            Assert.Contains("(Placa: MVX1234", pdf);
            Assert.True(JsonConvert.DeserializeObject<LaudoEmitido>(ws.getLaudoToById(to)).laudo.laudo_autenticado);
            // DETRANNET is asked for process 41017 and the same year the service order was written
            // with, the pair Laudos.TO stored.
            Assert.Equal("APROVADO", JsonConvert.DeserializeObject<LANREDOR.DETRANTO.ConsultaLaudo>(ws.ConsultaLaudoDentrannet(2025, 41017)).ResultadoLaudo);

            // After authentication neither company has reports pending, so both listings serialize
            // to an empty JSON array.
            Assert.Equal("[]", ws.getLaudosAutenticacao(empresa_siscsv));
            Assert.Equal("[]", ws.getLaudosAutenticacao(empresa_to));
        }

        [Fact]
        public void ConsultaBINRecusadaPeloDenatranEhRefeitaEORegistroRepetido()
        {
            // the vehicle has no BIN consult: DENATRAN answers 3061, the code consults the vehicle and registers again
            var ws = TestService.Novo();
            // Plate written with a hyphen, process 41020 and a BIN consult code of 0 stored on the
            // vehicle.
            long laudo_id = Laudos.SISCSV("ABC-1234", 0, 41020, out long empresa_id);
            LaudoEmitido lau = JsonConvert.DeserializeObject<LaudoEmitido>(ws.AutenticarLaudoSISCSVMobile(laudo_id));
            Assert.Equal(0, lau.codigoResultado);
            Assert.Matches(@"^\d+-\d$", lau.laudo.laudo_numeroSISCSV);
            // Checked through the vehicle of the stored report: the zero code that Laudos wrote
            // must have been replaced.
            Assert.NotEqual(0L, JsonConvert.DeserializeObject<LaudoEmitido>(ws.getLaudoSISCSVById(laudo_id)).veiculo.veiculo_CodConsultaBIN);
        }
    }

    // A mobile report waiting for authentication, written in the test database with the tables the authentication reads.
    internal static class Laudos
    {
        /// <summary>
        /// Inserts the shared rows, then one SISCSV report row with status N, approved, not yet
        /// authenticated and mobile, then its child rows, and returns the report id.
        /// </summary>
        public static long SISCSV(string placa, long codConsultaBIN, long numeroProcesso, out long empresa_id)
        {
            // ids holds the company, owner, vehicle, user, inspector (the same user), service
            // order, inspection date and validity date, in the order of the question marks in the
            // INSERT below.
            object[] ids = Comuns(placa, codConsultaBIN, numeroProcesso);
            empresa_id = (long)ids[0];
            // The eight question marks take the eight values of ids in order; autenticado starts
            // at 0 so the tests can see it become true.
            long laudo_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_LaudoSISCSV (empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_idVistoriador, ordemServico_id, laudoSISCSV_status, laudoSISCSV_aprovado, laudoSISCSV_autenticado, laudoSISCSV_mobile, laudoSISCSV_chassiColetado, laudoSISCSV_motorColetado, laudoSISCSV_plaqueta, laudoSISCSV_dificilAcesso, laudoSISCSV_recall, laudoSISCSV_situacaoMotor, laudoSISCSV_dataVistoria, laudoSISCSV_dataValidade, laudoSISCSV_lacre, laudoSISCSV_observacao, tipoPlacaInutulizada_id, tipoLaudo_id, projeto_id) VALUES (?, ?, ?, ?, ?, ?, 'N', 1, 0, 1, 'CHASSI', 'MOTOR', 0, 0, 0, 'N', ?, ?, 'L1', 'SEM AVARIAS', 0, 1, 1)", ids);
            // The image argument carries its table name, opening parenthesis and report-id column,
            // because the two kinds name that column differently; Filhos completes the column
            // list.
            Filhos(laudo_id, numeroProcesso, "tblECVMAX_ImagemVistoriaSISCSV (vistoriaSISCSV_id", "tblECVMAX_CheckListVistoria", "tblECVMAX_DadosDetrannetLaudo");
            return laudo_id;
        }

        public static long TO(string placa, long numeroProcesso, out long empresa_id)
        {
            object[] ids = Comuns(placa, 0, numeroProcesso);
            empresa_id = (long)ids[0];
            // Same shape as the SISCSV insert, plus tipoVistoriaTO_id and with tipoLaudo_id 2
            // instead of 1.
            long laudo_id = TestDatabase.Inserir("INSERT INTO tblDORROVO_LaudoTO (empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_idVistoriador, ordemServico_id, laudoTO_status, laudoTO_aprovado, laudoTO_autenticado, laudoTO_mobile, laudoTO_chassiColetado, laudoTO_motorColetado, laudoTO_plaqueta, laudoTO_dificilAcesso, laudoTO_recall, laudoTO_situacaoMotor, laudoTO_dataVistoria, laudoTO_dataValidade, laudoTO_lacre, laudoTO_observacao, tipoPlacaInutulizada_id, tipoVistoriaTO_id, tipoLaudo_id, projeto_id) VALUES (?, ?, ?, ?, ?, ?, 'N', 1, 0, 1, 'CHASSI', 'MOTOR', 0, 0, 0, 'N', ?, ?, 'L1', 'SEM AVARIAS', 0, 1, 2, 1)", ids);
            Filhos(laudo_id, numeroProcesso, "tblECVMAX_ImagemVistoriaTO (vistoriaTO_id", "tblECVMAX_CheckListVistoriaTO", "tblECVMAX_DadosDetrannetLaudoTO");
            return laudo_id;
        }

        // company (DENATRAN ECV 9001), inspector (7001), owner, vehicle and service order of the DETRANNET process
        private static object[] Comuns(string placa, long codConsultaBIN, long numeroProcesso)
        {
            // Project and municipality are created only when missing, so repeated calls don't
            // duplicate them; the company, user, owner, vehicle and order rows below are inserted
            // on every call.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Projeto (projeto_uf, projeto_descricao) SELECT 'TO', 'TOCANTINS' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Projeto WHERE projeto_uf = 'TO')");
            TestDatabase.Executar("INSERT INTO tblECVMAX_Municipio (Municipio_Nome, Municipio_UF, Municipio_Codigo) SELECT 'PALMAS', 'TO', 9341 WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_Municipio WHERE Municipio_Codigo = 9341)");
            long empresa_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_Empresa (empresa_cnpj, empresa_razao, empresa_projeto, empresa_ativa, empresa_codigoDenatran) VALUES (12345678000195, 'ECV TESTE', 'TO', 1, 9001)");
            long usuario_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_Usuario (usuario_nome, empresa_id, usuario_ativo, usuario_codigoDenatran) VALUES ('VISTORIADOR TESTE', ?, 1, 7001)", empresa_id);
            long proprietario_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_Proprietario (proprietario_nomeRazao, proprietario_doc, proprietario_logradouro, proprietario_logradouroNumero, proprietario_bairro, proprietario_cep, proprietario_complemento, municipio_codigo, proprietario_telefone1) VALUES ('ANA BEATRIZ SOUZA', 39053344705, 'QUADRA 104 NORTE', '12', 'PLANO DIRETOR NORTE', '77006-010', '', 9341, 63999990000)");
            // Only the plate and the BIN consult code vary; the rest of the vehicle is fixed.
            long veiculo_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_Veiculo (veiculo_placa, veiculo_chassi, veiculo_renavam, marcaModelo_codigo, tipoveiculo_codigo, carroceria_codigo, categoria_codigo, combustivel_codigo, cor_codigo, especie_codigo, Municipio_Codigo, Municipio_Destino_Codigo, veiculo_anoFabricacao, veiculo_anoModelo, veiculo_carga, veiculo_pdt, veiculo_cmt, veiculo_passageiros, veiculo_potenca, veiculo_cilindrada, veiculo_km, veiculo_CodConsultaBIN, tipoVeiculoClassificacao_codigo, veiculo_notaFiscal, veiculo_tara, veiculo_eixo, veiculo_novo) VALUES (?, 'CHASSI', 1234567890, 155013, 6, 999, 1, 16, 11, 1, 9341, 9341, 2019, 2020, 0.45, 1.4, 1.9, 5, 84, 999, 35120, ?, 1, '', 0.95, 2, 0)", placa, codConsultaBIN);
            // The same user is both usuario_id and vistoriador_id, and numeroProcesso goes into
            // ordemServico_numeroLaudo, which ties the order to the DETRANNET process row Filhos
            // writes.
            long os_id = TestDatabase.Inserir("INSERT INTO tblECVMAX_OrdemServico (ordemServico_codigo, ordemServico_status, empresa_id, usuario_id, proprietario_id, veiculo_id, vistoriador_id, ordemServico_numeroLaudo, ordemServico_anoProcesso, ordemServico_placa, ordemServico_dataCadastro) VALUES (1, 'A', ?, ?, ?, ?, ?, ?, 2025, ?, GETDATE())", empresa_id, usuario_id, proprietario_id, veiculo_id, usuario_id, numeroProcesso, placa);
            // This order must follow the six id and two date placeholders of the report INSERTs;
            // validity is thirty days after now.
            return new object[] { empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_id, os_id, DateTime.Now, DateTime.Now.AddDays(30) };
        }

        // one photo, one checklist condition and the DETRANNET process of the report
        private static void Filhos(long laudo_id, long numeroProcesso, string imagem, string checkList, string detrannet)
        {
            byte[] foto;
            // A blank 16x12 bitmap saved as JPEG gives real image bytes for the photo row.
            using (Bitmap b = new Bitmap(16, 12))
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Jpeg);
                foto = ms.ToArray();
            }
            // The concatenation closes the column list that the caller's table argument opened.
            TestDatabase.Executar("INSERT INTO " + imagem + ", imagemVistoria_tipo, imagemVistoria_md5, imagemVistoria_imagem) VALUES (?, 'FRO', 'MD5', ?)", laudo_id, foto);
            // One checklist row with group, item and condition code 1, keyed by the report id.
            TestDatabase.Executar("INSERT INTO " + checkList + " (vistoria_id, grupoItensVistoria_codigo, itensVistoria_codigo, condicaoItem_codigo) VALUES (?, 1, 1, 1)", laudo_id);
            // Links the report id to the process number, which matches the one on the service
            // order.
            TestDatabase.Executar("INSERT INTO " + detrannet + " (idLaudo, detrannet_numeroProcesso, detrannet_anoProcesso, detrannet_remarcarMotor, detrannet_remarcarChassi, detrannet_criticarMotor, detrannet_baixarVeiculo, detrannet_mudarPlaca, detrannet_motorNaoVisualizado) VALUES (?, ?, 2025, 0, 0, 0, 0, 0, 0)", laudo_id, numeroProcesso);
        }
    }
}
