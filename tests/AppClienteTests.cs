/*
 * Checks the web service's client-facing calls end to end: the encryption round trips and server
 * info, the version lookup over rows inserted straight into the database, the storing of an app
 * crash report, and the refusal of calls whose SOAP header is missing, unknown, pending or
 * refused. TestService.Sem() gives an instance with no header, while TestService.Novo() gives one
 * whose calls pass the header check, as the last test shows. TestDatabase writes seed rows and
 * reads stored values back, so each assertion checks what the service itself persisted or
 * returned.
 */
using System;
using Newtonsoft.Json.Linq;
using Xunit;
using Cryptography = ECVMAXWS_UTIL.CRYPTO.Cryptography;

namespace wsecvmax.Tests
{
    /// <summary>The service's utilities, the version check, crash reports and the server test read of the client
    /// applications; and the SOAP-header check as the web methods apply it.</summary>
    public class AppClienteTests
    {
        [Fact]
        public void UtilitariosDoServico()
        {
            var ws = TestService.Novo();
            string cifrado = ws.EncriptString("ECV|TESTES");
            Assert.NotEqual("ECV|TESTES", cifrado);
            Assert.Equal("ECV|TESTES", ws.DecriptString(cifrado));
            Assert.Equal("ECV|TESTES", ws.DecriptString_suporte(ws.EncriptString_suporte("ECV|TESTES")));
            Assert.EndsWith("/wsecvmax.asmx", ws.DecriptString(ws.HelloWorld()));
            // The parsed time must fall in the minute up to now, so a different format, or a clock
            // other than local time, fails here.
            Assert.InRange(DateTime.ParseExact(ws.GetDataHora(), "yyyy-MM-dd HH:mm:ss", null), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(0, (long)JObject.Parse(ws.GetInfoServidor())["codigoResultado"]);
            // the server test reads the types of unusable plate, with no header
            Assert.Equal(ws.GetAllTipoPlacaInutilizada(), TestService.Sem().GetServidorTESTE());
        }

        [Fact]
        public void VersaoUpdateEAUltimaDoSistema()
        {
            TestDatabase.Executar("INSERT INTO tblECVMAX_VersaoSistema (versaoSistema_sistema, versaoSistema_versao) VALUES ('ECVMAX_DESKTOP', '2.3.0'), ('ECVMAX_DESKTOP', '2.4.1'), ('ECVMAX_MOBILE', '1.9.0')");
            var ws = TestService.Novo();

            // Both desktop rows are present, so returning the first row inserted ('2.3.0') instead
            // of the later version would fail this check.
            Assert.Equal("2.4.1", (string)JObject.Parse(ws.VerifcaVersaoSistemaUpdate("ECVMAX_DESKTOP"))["versaoSistema_versao"]);
            // VeirifcaVersaoUpdate takes no system name; with these three rows it is expected to
            // give the mobile row, the last one inserted.
            var ultima = JObject.Parse(ws.VeirifcaVersaoUpdate());
            Assert.Equal("ECVMAX_MOBILE", (string)ultima["versaoSistema_sistema"]);
            Assert.Equal("1.9.0", (string)ultima["versaoSistema_versao"]);
            // A system with no version rows gives codigoResultado -1 rather than an empty object.
            Assert.Equal(-1, (long)JObject.Parse(ws.VerifcaVersaoSistemaUpdate("OUTRO"))["codigoResultado"]);
        }

        [Fact]
        public void CrashDoAppGravado()
        {
            string relatorio = "{\"app\":\"ECVMAX_MOBILE\",\"versao\":\"1.9.0\",\"erro\":\"NullReferenceException em 'Vistoria'\"}";
            TestService.Sem().WsExceptionInsertCrash(42, relatorio);
            // The report must be stored exactly as sent, under usuario_id 42.
            Assert.Equal(relatorio, TestDatabase.Ler("SELECT crashApp_json FROM tblECVMAX_CrashApp WHERE usuario_id = 42"));
        }

        [Fact]
        public void CabecalhoRecusaAusenteDesconhecidoPendenteOuRecusado()
        {
            string cifrado = Cryptography.Encrypt("segredo");
            var ws = TestService.Sem();
            // With no header, both decrypt methods return the refusal message instead of the plain
            // text.
            Assert.Equal("Credenciais não informadas.", ws.DecriptString(cifrado));
            Assert.Equal("Credenciais não informadas.", ws.DecriptString_suporte(cifrado));

            ws._SoapHeader = new LANREDOR.SoapHeaderHelp { client_type = "1", client_identify = "testes", client_token = "token-desconhecido" };
            // A token the service does not know gets a different message from a missing header.
            Assert.Equal("Credenciais informadas não foram validadas.", ws.DecriptString(cifrado));

            // another workstation of the company asks for access and is not approved yet, then refused
            ws._SoapHeader.client_token = Cryptography.Encrypt(Cryptography.Decrypt(TestService.Token).Replace("REDE-TESTES", "REDE-PENDENTE"));
            // ValidarAcesso records an access request for the new workstation token; its
            // solicitacao_id is kept so that the request can be refused below.
            long solicitacao = (long)JObject.Parse(ws.ValidarAcesso(ws._SoapHeader.client_token))["solicitacao_id"];
            Assert.Equal("Credenciais informadas não foram validadas.", ws.DecriptString(cifrado));
            // Status R is set through an instance whose header passes; the refused request must
            // still be rejected, just as the pending one was.
            TestService.Novo().SetStatusSolicitacaoAcesso(solicitacao, "R");
            Assert.Equal("Credenciais informadas não foram validadas.", ws.DecriptString(cifrado));

            // The same ciphertext decrypts under an accepted header, so the refusals above come
            // from the header check alone.
            Assert.Equal("segredo", TestService.Novo().DecriptString(cifrado));
        }
    }
}
