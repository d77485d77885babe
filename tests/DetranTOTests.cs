using LANREDOR.DETRANTO;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // J35 DETRAN-TO (DETRANNET) against the vistoriaVeicular stand-in on 127.0.0.1:8080
    public class DetranTOTests
    {
        public DetranTOTests() { TestDatabase.Ensure(); }

        [Fact]
        public void ResultadoInformadoVoltaNaConsultaDoLaudo()
        {
            var detran = new SELSATOR.DETRANTO.DetranTO();
            // process 41018/2025 of QKA5B21 is held by the stand-in (stubs/web/data/vistoriaveicular.json)
            var envio = new InformarLaudo { AnoLaudo = 2025, NumLaudo = 41018, Resultado = "I", Observacao = "FAROL\u001F QUEBRADO", Hodometro = 52000 };
            var informado = JsonConvert.DeserializeObject<InformarLaudo>(detran.InformarResultadoLaudo(JsonConvert.SerializeObject(envio), 1, 41018));
            Assert.Equal(0, informado.codigoResultado);

            var laudo = JsonConvert.DeserializeObject<ConsultaLaudo>(detran.ConsultaLaudo(2025, 41018));
            Assert.Equal("1", laudo.Sucesso);
            Assert.Equal("QKA5B21", laudo.Placa);
            Assert.Equal("REPROVADO", laudo.ResultadoLaudo);
        }

        [Fact]
        public void ProcessoDesconhecidoVoltaComErro()
        {
            var detran = new SELSATOR.DETRANTO.DetranTO();
            var envio = new InformarLaudo { AnoLaudo = 2025, NumLaudo = 1, Resultado = "A", Observacao = "" };
            var informado = JsonConvert.DeserializeObject<InformarLaudo>(detran.InformarResultadoLaudo(JsonConvert.SerializeObject(envio), 1, 1));
            Assert.Equal(-1, informado.codigoResultado);
            Assert.Contains("NÃO ENCONTRADO", informado.descricaoResultado);
            Assert.Equal(-1, JsonConvert.DeserializeObject<ConsultaLaudo>(detran.ConsultaLaudo(2025, 1)).codigoResultado);
        }
    }
}
