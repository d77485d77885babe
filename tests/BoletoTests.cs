using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>J24: boletos at the provider (stand-in on the host) through SELSATOR.BOLETO.BoletoTO.</summary>
    public class BoletoTests
    {
        public BoletoTests() { TestDatabase.Ensure(); }

        private const string Cliente = "{'fisica':true,'nome':'MARIA DA SILVA','cpfCnpj':'52998224725','cidade':'PALMAS','uf':'TO','placa':'QWE1A23'}";

        private static string Config(string chave)
        {
            return ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "BOLETO", chave);
        }

        [Fact]
        public void GerarBoletoStaysUnpaidServesPdfAndShowsPaymentMadeAtProvider()
        {
            var boletoTO = new SELSATOR.BOLETO.BoletoTO();
            int unidade = (int)JArray.Parse(boletoTO.GetUnidades())[0]["id"];

            var saida = JObject.Parse(boletoTO.GerarBoleto("{'unidade':" + unidade + ",'servico':1,'cliente':" + Cliente + "}"));
            string numero = (string)saida["numeroDocumento"];
            Assert.Equal(0, (long)saida["codigoResultado"]);
            Assert.False(string.IsNullOrEmpty(numero));

            var status = JObject.Parse(boletoTO.VerificaStatusBoleto(numero));
            Assert.Equal("PENDENTE", (string)status["statusPagamento"]);
            Assert.Equal((decimal)saida["valor"], (decimal)status["valor"]);

            string pdf = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(System.Convert.FromBase64String(boletoTO.GetPdfBoleto(numero)));
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains(numero, pdf);
            Assert.Contains("MARIA DA SILVA", pdf);

            // the payment happens at the provider: only this test's own call marks the boleto paid
            using (var client = new WebClient())
            {
                client.Headers["X-Api-Key"] = Config("KEY");
                client.UploadString(Config("URL") + "?acao=pagar&numeroDocumento=" + numero, "");
            }
            Assert.Equal("PAGO", (string)JObject.Parse(boletoTO.VerificaStatusBoleto(numero))["statusPagamento"]);
        }

        [Fact]
        public void ProviderRefusalsComeBackWithItsReason()
        {
            var boletoTO = new SELSATOR.BOLETO.BoletoTO();
            var saida = JObject.Parse(boletoTO.GerarBoleto("{'unidade':999,'servico':1,'cliente':" + Cliente + "}"));
            Assert.Equal(-1, (long)saida["codigoResultado"]);
            Assert.Contains("UNIDADE", (string)saida["descricaoResultado"]);
            Assert.Equal(-1, (long)JObject.Parse(boletoTO.VerificaStatusBoleto("1"))["codigoResultado"]);
        }
    
        [Fact]
        public void VerificaBoletoUsadoCountsOnlyAuthenticatedReportsOfBothKinds()
        {
            var boleto = new SELSATOR.BOLETO.Boleto();
            Assert.False(boleto.VerificaBoletoUsado("23009001"));

            Sql.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_numeroBoleto, laudoTO_status, laudoTO_autenticado) VALUES ('23009001', 'N', 0)");
            Assert.False(boleto.VerificaBoletoUsado("23009001"));

            Sql.Executar("INSERT INTO tblDORROVO_LaudoTO (laudoTO_numeroBoleto, laudoTO_status, laudoTO_autenticado) VALUES ('23009001', 'N', 1)");
            Sql.Executar("INSERT INTO tblECVMAX_LaudoSISCSV (laudoSISCSV_numeroBoleto, laudoSISCSV_status, laudoSISCSV_autenticado) VALUES ('23009002', 'N', 1)");
            Assert.True(boleto.VerificaBoletoUsado("23009001"));
            Assert.True(boleto.VerificaBoletoUsado("23009002"));
        }
    }

    /// <summary>Runs a statement on the test database through the data classes' own connection.</summary>
    internal class Sql : TELRERA.DataBase
    {
        public static object Executar(string sql)
        {
            var banco = new Sql();
            try
            {
                banco.openConnection();
                banco.CM = Novo(banco.CM, sql, banco.CN);
                return banco.CM.ExecuteScalar();
            }
            finally { banco.closeConnection(); }
        }

        // the command type by inference: System.Data's OleDb and the service's stand-in share its name
        private static T Novo<T>(T tipo, params object[] argumentos)
        {
            return (T)System.Activator.CreateInstance(typeof(T), argumentos);
        }
    }
}
