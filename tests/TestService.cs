using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Newtonsoft.Json.Linq;

namespace wsecvmax.Tests
{
    /// <summary>
    /// The web service as a client meets it: an HttpContext for the request and a SOAP header holding the
    /// token of an access request that a company's workstation asked for (ValidarAcesso) and that support
    /// approved in the database, as the first workstation is (SetStatusSolicitacaoAcesso wants an approved one).
    /// </summary>
    public static class TestService
    {
        public static readonly long EmpresaId;
        public static readonly string Token;

        static TestService()
        {
            // The settings must be in place before the first service instance is created.
            TestDatabase.Ensure();
            // the first HttpContext hands the configuration to System.Web, which cannot open it outside a host (the HTTP and
            // SOAP clients read theirs at first use): keep the test host's
            FieldInfo configuracao = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            // Creating the first HttpContext replaces ConfigurationManager's configSystem; the
            // saved value is put back right after.
            object original = configuracao.GetValue(null);
            Sem();
            configuracao.SetValue(null, original);
            // The same CNPJ goes into the company row and into the token, so the token names this
            // company.
            long cnpj = 11444777000161;
            EmpresaId = TestDatabase.Inserir("INSERT INTO tblECVMAX_Empresa (empresa_cnpj, empresa_razao, empresa_nomeFantasia, empresa_projeto, empresa_ativa) VALUES (" + cnpj + ", 'ECV DOS TESTES LTDA', 'ECV TESTES', 'TO', 1)");
            // The plain text is the CNPJ, a MAC address and a network name separated by "|".
            Token = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(cnpj + "|00:1A:2B:3C:4D:5E|REDE-TESTES");
            var ws = Sem();
            // ValidarAcesso only opens a request; approval is written straight to the table with
            // status 'A'.
            long solicitacao = (long)JObject.Parse(ws.ValidarAcesso(Token))["solicitacao_id"];
            TestDatabase.Executar("UPDATE tblECVMAX_SolicitacaoAcesso SET solicitacaoAcesso_status = 'A' WHERE solicitacaoAcesso_id = " + solicitacao);
        }

        /// <summary>The service with no SOAP header.</summary>
        public static CYTELIX.wsecvmax Sem()
        {
            // Each call replaces HttpContext.Current with a fresh request to localhost.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            return new CYTELIX.wsecvmax();
        }

        /// <summary>The service with the approved token in its SOAP header.</summary>
        public static CYTELIX.wsecvmax Novo()
        {
            var ws = Sem();
            // Every call made through this instance sends the approved token.
            ws._SoapHeader = new LANREDOR.SoapHeaderHelp { client_type = "1", client_identify = "testes", client_token = Token };
            return ws;
        }
    }
}
