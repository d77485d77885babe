using System.Collections.Generic;
using System.Configuration;
using System.Text;
using LANREDOR.PRODESP;
using Newtonsoft.Json;
using SELSATOR.PRODESP.MOVEL;
using SELSATOR.PRODESP.VISTORIA_FIXA;
using Xunit;

namespace wsecvmax.Tests
{
    // Prodesp (DETRAN-SP) jobs J32-J34 through the controllers, against the wsprodesp stand-in of the started host.
    public class ProdespTests
    {
        const string Token = "ECV-SP-TESTE-0001";

        static ProdespTests()
        {
            // Mono's settings provider reads the entry assembly's config file, which a test host has not:
            // apply tests/app.config's applicationSettings to TELROZO's Settings, as Web.config does in the host.
            var secao = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/TELROZO.Properties.Settings");
            var settings = (SettingsBase)typeof(TELROZO.ProdespHelper).Assembly.GetType("TELROZO.Properties.Settings").GetProperty("Default").GetValue(null);
            foreach (SettingElement s in secao.Settings) settings[s.Name] = s.Value.ValueXml.InnerText;
        }

        static string Envio(long consulta, string placa)
        {
            var envio = new EnvioFixa
            {
                NumeroLaudo = "0",
                Vistoria = new Vistoria { Consulta = consulta, Vistoriador = "12345678909", Kilometragem = 42000 },
                Veiculo = new Veiculo { Placa = placa, Renavam = 123456789, Chassi = "9BWZZZ377VT004251" },
                TransferenciaEstadual = new TransferenciaEstadual { Lacre = "L1", MunicipioDestino = 6291 },
                Condicoes = new List<Condicao> { new Condicao { CodigoGrupo = 1, CodigoItem = 1, CodigoCondicao = 1 } }
            };
            return JsonConvert.SerializeObject(envio);
        }

        [Fact]
        public void J32_FixedSiteSendReturnsReportNumberAndPdf()
        {
            var fixa = new VistoriaFixa();
            var consulta = JsonConvert.DeserializeObject<ConsultaProdesp>(fixa.ConsultarVeiculo("FSP-1A23", 123456789, "9BWZZZ377VT004251", "12345678909", Token));
            Assert.Null(consulta.Erro);
            var r = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(fixa.EnviarVistoriaTransferenciaEstadual(Token, Envio(consulta.Consulta.Codigo, "FSP1A23")));
            Assert.Null(r.erro);
            Assert.Equal("N", r.Laudo.Status);
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(r.Laudo.Arquivo));
        }

        [Fact]
        public void J33_CodeTablesAndInspectionItemsFromProdesp()
        {
            var fixa = new VistoriaFixa();
            foreach (var listar in new System.Func<string, string>[] { fixa.ListarCarroceria, fixa.ListarCategoria, fixa.ListarCombustivel, fixa.ListarCor,
                                                                        fixa.ListarEspecie, fixa.ListarMarcaModelo, fixa.ListarMunicipio, fixa.ListarTipoVeiculo })
                Assert.Contains("\"Codigo\":", listar(Token));
            var checkList = JsonConvert.DeserializeObject<CheckListProdesp>(fixa.ListarItensVistoria(Token));
            Assert.Contains(checkList.GruposItensVistorias, g => g.Codigo == 6 && g.ItensVistoria.Exists(i => i.Codigo == 1 && i.CondicoesItensVistoria.Exists(c => c.Codigo == 7)));
        }

        [Fact]
        public void J34_MobileSendNeedsAuthorisationAtThePost()
        {
            var movel = new VistoriaMovel();
            var postos = JsonConvert.DeserializeObject<PostoResult>(movel.ConsultarPosto("44.555.666/0001-99", "", 0, Token));
            Assert.Equal("3501", postos.Postos[0].numeroPosto);
            var consulta = JsonConvert.DeserializeObject<ConsultaProdesp>(movel.MovelConsultarVeiculo("FSP1A23", 123456789, "", "12345678909", Token));
            string envio = Envio(consulta.Consulta.Codigo, "FSP1A23");
            var fixa = new VistoriaFixa();
            Assert.Equal(123, JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(fixa.EnviarVistoriaMeraIdentificacao(Token, envio)).erro.Codigo);
            var autorizacao = JsonConvert.DeserializeObject<AutorizacaoVistoriaResult>(
                movel.AutorizarVistoriaTransferenciaMera(-23.5652, -46.6523, "44555666000199", "11222333000181", consulta.Consulta.Codigo, Token));
            Assert.Null(autorizacao.Erro);
            var r = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(fixa.EnviarVistoriaMeraIdentificacao(Token, envio));
            Assert.Null(r.erro);
            Assert.NotEmpty(r.Laudo.Numero);
        }
    }
}
