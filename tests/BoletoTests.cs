/*
 * Tests boleto generation and status through the web methods, the check of whether a boleto number
 * already belongs to an authenticated report, and the return-inspection check. The provider's URL
 * and key come from the BOLETO section of filecnfg.ini. The first test posts a payment to the
 * provider directly, so the status moves from PENDENTE to PAGO. Veiculo and Laudo build the data
 * for VerificaRetorno: a fresh plate per call, then TO reports dated a chosen number of days back.
 */
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>Boletos at the provider (stand-in on the host), the used-boleto check and the return-inspection check.</summary>
    public class BoletoTests
    {
        /// <summary>
        /// Client JSON written with single quotes, which Json.NET accepts; the vehicle plate is
        /// part of the client.
        /// </summary>
        private const string Cliente = "{'fisica':true,'nome':'MARIA DA SILVA','cpfCnpj':'52998224725','cidade':'PALMAS','uf':'TO','placa':'QWE1A23'}";
        /// <summary>
        /// Counter shared by the class; Interlocked keeps plates distinct even if Veiculo is called
        /// concurrently.
        /// </summary>
        private static int placas = 0;

        private static string Config(string chave)
        {
            // Reads one key from the BOLETO section; both the URL and the API key for the payment
            // call come from here.
            return ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "BOLETO", chave);
        }

        [Fact]
        public void GerarBoletoStaysUnpaidServesPdfAndShowsPaymentMadeAtProvider()
        {
            var ws = TestService.Novo();
            // GetUnidades encodes the controller's JSON once more
            int unidade = (int)JArray.Parse((string)JToken.Parse(ws.GetUnidades()))[0]["id"];

            var saida = JObject.Parse(ws.GerarBoleto("{'unidade':" + unidade + ",'servico':1,'cliente':" + Cliente + "}"));
            string numero = (string)saida["numeroDocumento"];
            Assert.Equal(0, (long)saida["codigoResultado"]);
            Assert.False(string.IsNullOrEmpty(numero));

            var status = JObject.Parse(ws.VerificaStatusBoleto(numero));
            Assert.Equal("PENDENTE", (string)status["statusPagamento"]);
            // The status must report the same amount that GerarBoleto returned.
            Assert.Equal((decimal)saida["valor"], (decimal)status["valor"]);

            // The PDF comes back as base64; ISO-8859-1 keeps one char per byte, so the document
            // number and the client's name can be found in its text.
            string pdf = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(System.Convert.FromBase64String(ws.GetPdfBoleto(numero)));
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains(numero, pdf);
            Assert.Contains("MARIA DA SILVA", pdf);

            // the payment happens at the provider: only this test's own call marks the boleto paid
            using (var client = new WebClient())
            {
                client.Headers["X-Api-Key"] = Config("KEY");
                // Posts an empty body; the action and the document number travel in the query
                // string.
                client.UploadString(Config("URL") + "?acao=pagar&numeroDocumento=" + numero, "");
            }
            Assert.Equal("PAGO", (string)JObject.Parse(ws.VerificaStatusBoleto(numero))["statusPagamento"]);
        }

        [Fact]
        public void ProviderRefusalsComeBackWithItsReason()
        {
            var ws = TestService.Novo();
            // Unit 999 is expected to be unknown to the provider, and the reason it gives must
            // mention UNIDADE.
            var saida = JObject.Parse(ws.GerarBoleto("{'unidade':999,'servico':1,'cliente':" + Cliente + "}"));
            Assert.Equal(-1, (long)saida["codigoResultado"]);
            Assert.Contains("UNIDADE", (string)saida["descricaoResultado"]);
            // Document number 1 was never generated here, so the status query returns -1.
            Assert.Equal(-1, (long)JObject.Parse(ws.VerificaStatusBoleto("1"))["codigoResultado"]);
        }

        [Fact]
        public void VerificaBoletoTOCountsOnlyAuthenticatedReportsOfBothKinds()
        {
            var ws = TestService.Novo();
            // No report carries this boleto yet.
            Assert.Equal("false", ws.VerificaBoletoTO("23009001"));

            TestDatabase.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_numeroBoleto, laudoTO_status, laudoTO_autenticado) VALUES ('23009001', 'N', 0)");
            // A report with this boleto that is not authenticated still leaves the boleto unused.
            Assert.Equal("false", ws.VerificaBoletoTO("23009001"));

            TestDatabase.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_numeroBoleto, laudoTO_status, laudoTO_autenticado) VALUES ('23009001', 'N', 1)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_LaudoSISCSV (laudoSISCSV_numeroBoleto, laudoSISCSV_status, laudoSISCSV_autenticado) VALUES ('23009002', 'N', 1)");
            // Once an authenticated TO row exists the boleto counts as used, and the next line
            // shows an authenticated SISCSV row counts too.
            Assert.Equal("true", ws.VerificaBoletoTO("23009001"));
            Assert.Equal("true", ws.VerificaBoletoTO("23009002"));
        }

        // a vehicle of its own (the check looks reports up by plate) and its TO reports, made days ago
        private static string Veiculo(CYTELIX.wsecvmax ws, out long veiculo_id)
        {
            // Plates RET1001, RET1002 and so on, one per call.
            string placa = "RET" + (1000 + Interlocked.Increment(ref placas));
            veiculo_id = (long)JObject.Parse(ws.salvarDadosVeiculo("{'veiculo_placa':'" + placa + "'}"))["veiculo_id"];
            return placa;
        }

        // the report takes an id no SISCSV report has: the return check looks a report's service order up by id in both report tables
        private static void Laudo(long veiculo_id, bool aprovado, int dias, long ordemServico_id = 0)
        {
            // The id is one more than the highest id across both report tables, for example TO max
            // 40 and SISCSV max 57 give 58; with both tables empty the MAX is NULL and ISNULL
            // makes it 1. The boleto number is 23001 followed by the day count, so 3 days gives
            // 230013, and the registration date is that many days ago.
            TestDatabase.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_id, empresa_id, veiculo_id, ordemServico_id, laudoTO_numeroBoleto, laudoTO_status, laudoTO_aprovado, laudoTO_autenticado, laudoTO_dataCadastro)" +
                " SELECT ISNULL(MAX(id), 0) + 1, " + TestService.EmpresaId + ", " + veiculo_id + ", " + ordemServico_id + ", '23001" + dias + "', 'N', " + (aprovado ? 1 : 0) + ", 1, GETDATE() - " + dias +
                " FROM (SELECT MAX(laudoTO_id) AS id FROM tblDORROVO_LaudoTO UNION ALL SELECT MAX(laudoSISCSV_id) FROM tblECVMAX_LaudoSISCSV) AS ids");
        }

        [Fact]
        public void VerificaRetornoPointsToTheNonConformityAndItsServiceOrder()
        {
            var ws = TestService.Novo();
            long veiculo_id;
            string placa = Veiculo(ws, out veiculo_id);
            // Service order code 4521 appears zero-padded to nine digits in the expected message.
            long os = TestDatabase.Inserir("INSERT INTO tblECVMAX_OrdemServico (ordemServico_codigo, empresa_id, veiculo_id) VALUES (4521, " + TestService.EmpresaId + ", " + veiculo_id + ")");
            Laudo(veiculo_id, false, 3, os);

            // The boleto passed is 230013, the one Laudo wrote for 3 days, so the different-boleto
            // message must be absent.
            var retorno = JObject.Parse(ws.VerificaRetorno(TestService.EmpresaId, placa, "", 0, "230013"));
            Assert.True((bool)retorno["isRetorno"]);
            Assert.Contains("FAVOR REALIZAR A VISTORIA DE RETORNO UTILIZANDO A OS DE NÚMERO: 000004521", retorno["infos"].Values<string>());
            Assert.DoesNotContain("O BOLETO INFORMDO É DIFERENTE DO BOLETO UTILIZADO NA VISTORIA ANTERIOR.", retorno["infos"].Values<string>());
        }

        [Fact]
        public void VerificaRetornoComparesEachNonConformityWithTheLatestApproval()
        {
            var ws = TestService.Novo();
            long veiculo_id;
            string placa = Veiculo(ws, out veiculo_id);
            // two non-conformities after one approval: both still count
            Laudo(veiculo_id, true, 10);
            Laudo(veiculo_id, false, 3);
            Laudo(veiculo_id, false, 2);
            var retorno = JObject.Parse(ws.VerificaRetorno(TestService.EmpresaId, placa, "", 0, ""));
            Assert.Equal(0, (long)retorno["codigoResultado"]);
            Assert.True((bool)retorno["isRetorno"]);
            // One message starting with EXISTE UM LAUDO for each non-conformity newer than the
            // approval.
            Assert.Equal(2, retorno["infos"].Values<string>().Count(i => i.StartsWith("EXISTE UM LAUDO")));

            // a later approval closes them
            Laudo(veiculo_id, true, 1);
            // The approval from 1 day ago is newer than both non-conformities, so no return
            // inspection is pending.
            Assert.False((bool)JObject.Parse(ws.VerificaRetorno(TestService.EmpresaId, placa, "", 0, ""))["isRetorno"]);
        }
    }
}
