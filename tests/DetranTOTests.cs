/*
 * Follows a DETRAN-TO report from the vehicle query, which yields the process number, through
 * informing the inspection result for that process, to reading the report back, and checks that an
 * unknown process is refused by both the informing call and the support query.
 */
using LANREDOR.DETRANTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // DETRAN-TO (DETRANNET) through the web methods, against the vistoriaVeicular stand-in of the started host
    // (its vehicles and processes: stubs/web/data/vistoriaveicular.json)
    public class DetranTOTests
    {
        [Fact]
        public void VeiculoConsultadoResultadoInformadoVoltaNaConsultaDoLaudo()
        {
            var ws = TestService.Novo();
            var veiculo = JObject.Parse(ws.ConsultarVeiculoNovo("QKA5B21", "", "", "", 1));
            // The process number 41018 is reused below as the report number of both the result and
            // the query.
            Assert.Equal("41018", (string)veiculo["NumProcesso"]);
            var envio = new InformarLaudo { AnoLaudo = 2025, NumLaudo = 41018, Resultado = "I", Observacao = "FAROL\u001F QUEBRADO", Hodometro = 52000 };
            Assert.Equal(0, JsonConvert.DeserializeObject<InformarLaudo>(ws.InformarResultadoLaudo(JsonConvert.SerializeObject(envio), 1, 41018)).codigoResultado);

            var laudo = JsonConvert.DeserializeObject<ConsultaLaudo>(ws.ConsultaLaudoDentrannet(2025, 41018));
            Assert.Equal("1", laudo.Sucesso);
            Assert.Equal("QKA5B21", laudo.Placa);
            // The result "I" is expected to come back as "REPROVADO", and Sucesso is the string
            // "1".
            Assert.Equal("REPROVADO", laudo.ResultadoLaudo);
        }

        [Fact]
        public void ProcessoDesconhecidoVoltaComErro()
        {
            var ws = TestService.Novo();
            var envio = new InformarLaudo { AnoLaudo = 2025, NumLaudo = 1, Resultado = "A", Observacao = "" };
            var informado = JsonConvert.DeserializeObject<InformarLaudo>(ws.InformarResultadoLaudo(JsonConvert.SerializeObject(envio), 1, 1));
            Assert.Equal(-1, informado.codigoResultado);
            Assert.Contains("NÃO ENCONTRADO", informado.descricaoResultado);
            // The _suporte variant of the report query is also expected to answer -1 for the
            // unknown process.
            Assert.Equal(-1, JsonConvert.DeserializeObject<ConsultaLaudo>(ws.ConsultaLaudoDentrannet_suporte(2025, 1)).codigoResultado);
        }
    }
}
