using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>J24: boletos at the provider (stand-in on the host) through SELSATOR.BOLETO.BoletoTO.</summary>
    public class BoletoTests
    {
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
    }
}
