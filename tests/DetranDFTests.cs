/*
 * Checks the DETRAN-DF vehicle, debt and inspection calls and the DETRAN-PA report submission
 * through the web service. Every DF test first stores a company's credentials with
 * ConfigurarEmpresaDF, and the service is expected to use the stored ones for that company id, so
 * the save must come before the query. Company 36 receives the accepted password and company 37 a
 * refused one. The first test chains its calls: the fields of the queried vehicle make up the
 * inspection that is then sent.
 */
using System;
using System.Collections.Generic;
using LANREDOR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // DETRAN-DF and DETRAN-PA through the web methods, against the stand-ins of the started host
    public class DetranDFTests
    {
        // the company's DETRAN-DF credentials, stored through the service; the stand-in's data/detrandf.json knows the right ones
        private static void ConfigurarEmpresaDF(long empresa_id, string senha)
        {
            // The save answers the text "true"; asserting it here makes a failed save show up as
            // such rather than as a later authentication error.
            Assert.Equal("true", TestService.Novo().SalvarConfiguracoesGerais(JsonConvert.SerializeObject(new List<ConfiguracaoGeral>
            {
                new ConfiguracaoGeral
                {
                    empresa_id = empresa_id, configuracaoGeral_projeto = "DF", configuracaoGeral_grantType = "password",
                    configuracaoGeral_userName = "ecv.vistoria", configuracaoGeral_passwordDF = senha,
                    configuracaoGeral_clientID = "ecv-sisecv", configuracaoGeral_ClientSecret = "segredo-ecv-df"
                }
            })));
        }

        [Fact]
        public void DetranDFConsultaVeiculoEDebitosEEnviaVistoria()
        {
            ConfigurarEmpresaDF(36, "senha-df-1");
            var ws = TestService.Novo();
            var dados = JsonConvert.DeserializeObject<LANREDOR.DF.NEW.DadosVeiculo>(ws.SISECVGetDadosVeiculoNew(36, "JKL1A23", "01234567890", "", "DF"));
            Assert.Equal(0, dados.codigoResultado);
            Assert.Equal("VW/GOL 1.0", dados.tr921Response.retorno.marcaModelo);

            var debito = JsonConvert.DeserializeObject<LANREDOR.DF.Debito>(ws.SISECVGetDebitosVeiculo(36, "JKL1A23", "01234567890"));
            Assert.True(debito.temDebito);
            // The licensing total is a string, so the comparison is textual.
            Assert.Equal("126.01", debito.totalLicenciamento);

            // Plate, renavam, chassis and brand-model code come from the query answer, the chassis
            // from its local-base part, so the inspection names the vehicle just queried.
            var vistoria = new LANREDOR.DF.NEW.Vistoria
            {
                placa = dados.tr921Response.placa, renavam = dados.tr921Response.renavam, chassi = dados.dtoConsultaBaseLocal.chassi,
                codMarcaModelo = dados.tr921Response.retorno.codMarcaModelo, resultadoVistoria = "A", cnpjVistoriadora = "11222333000181"
            };
            var envio = JsonConvert.DeserializeObject<LANREDOR.DF.NEW.RetornoEnvio>(ws.SISECVEnvioVistoriaNew(36, JsonConvert.SerializeObject(vistoria)));
            Assert.Equal(0, envio.codigoResultado);
            Assert.Equal("201", envio.status.codigoHttp);
            Assert.True(int.Parse(envio.vistoria.idVistoria) > 0);
        }

        [Fact]
        public void DetranDFRecusaCredenciaisErradasEPlacaDesconhecida()
        {
            ConfigurarEmpresaDF(37, "senha-errada");
            // Company 36 is configured again here so that this test does not depend on the other
            // test having run first; the vehicle query below needs its credentials.
            ConfigurarEmpresaDF(36, "senha-df-1");
            var ws = TestService.Novo();
            var recusado = JsonConvert.DeserializeObject<LANREDOR.DF.NEW.DadosVeiculo>(ws.SISECVGetDadosVeiculoNew(37, "JKL1A23", "01234567890", "", "DF"));
            Assert.Equal(-1, recusado.codigoResultado);
            // A refused login is expected back as codigoResultado -1 with the HTTP status in the
            // description, not as an exception.
            Assert.Contains("HTTP 401", recusado.descricaoResultado);
            var veiculo = JsonConvert.DeserializeObject<LANREDOR.DF.R921Veiculo>(ws.SISECVGetDadosVeiculo(36, "ZZZ9Z99", "11111111111"));
            Assert.Equal(-1, veiculo.codigoResultado);
            Assert.Equal("VEICULO NAO ENCONTRADO", veiculo.msgRetorno);
        }

        [Fact]
        public void DetranPAEnviaLaudo()
        {
            // Next's upper bound is exclusive, so numbers run from 1 to 99999998; a random number
            // keeps reruns from reusing a report number.
            string numero = new Random().Next(1, 99999999).ToString();
            var laudo = new LaudoEmitido
            {
                veiculo = new Veiculo { veiculo_placa = "QDA1B23", veiculo_chassi = "9BWZZZ377VT004251", veiculo_anoFabricacao = 2018, veiculo_anoModelo = 2018 },
                laudo = new LaudoBanco { laudo_numeroSISCSV = numero + "-7", laudo_dataVistoria = new DateTime(2026, 12, 1, 9, 30, 0), laudo_motorColetado = "CCP123456" },
                inicialProprietario = new IniciaisProprietario { proprietario = new Proprietario { proprietario_nomeRazao = "JOAO PEREIRA" } },
                resultado = new ResultadoVistoria { aprovado = true }
            };

            var resposta = JObject.Parse(TestService.Novo().EnviarLaudoVistoria(JsonConvert.SerializeObject(laudo), "11222333000181", 4321));
            Assert.Equal("0", (string)resposta["codRetorno"]);
            // The report goes out with the number plus "-7" and comes back with only the number,
            // so the suffix is expected to be dropped.
            Assert.Equal(numero, (string)resposta["laudo"]["numeroLaudo"]);
            Assert.Equal("2", (string)resposta["laudo"]["resultadovistoria"]);
        }
    }
}
