/*
 * Exercises the vehicle catalogue update methods, lookups by code and the vehicle and owner save
 * and search methods. The update methods replace a whole catalogue table, and tests in this class
 * reload them with different rows, so each test writes the codes it reads just before reading
 * them. The category and classification tables are filled directly, as no update method is called
 * for them here. Vehicles and owners are saved through the service, and their returned ids are
 * compared with what the lookups give.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>The vehicle catalogue tables, vehicle and owner records.</summary>
    public class VeiculoTests
    {
        [Fact]
        public void CaracteristicasDoVeiculoPeloCatalogo()
        {
            var ws = TestService.Novo();
            ws.updateMarcaModelo("[{\"marcaModelo_codigo\":155013,\"marcaModelo_descricao\":\"VW/GOL 1.0\"}]");
            ws.updateEspecie("[{\"especie_codigo\":1,\"especie_descricao\":\"PASSAGEIRO\"}]");
            ws.updateTipo("[{\"tipoVeiculo_codigo\":6,\"tipoVeiculo_descricao\":\"AUTOMOVEL\"}]");
            ws.updateCombustivel("[{\"combustivel_codigo\":16,\"combustivel_descricao\":\"ALCOOL/GASOLINA\"}]");
            ws.updateCor("[{\"cor_codigo\":11,\"cor_descricao\":\"BRANCA\"}]");
            ws.updateCarroceria("[{\"carroceria_codigo\":999,\"carroceria_descricao\":\"NAO APLICAVEL\"}]");
            TestDatabase.Executar("INSERT INTO tblDORROVO_Categoria (categoria_codigo, categoria_descricao) VALUES (1, 'PARTICULAR')");
            TestDatabase.Executar("INSERT INTO tblDORROVO_ClassificacaoVeiculo (classificacaoVeiculo_codigo, classificacaoVeiculo_descricao) VALUES (3, 'LEVE')");

            // The arguments are, in order, the codes written above: make and model 155013, species
            // 1, type 6, fuel 16, colour 11, category 1, classification 3, body 999.
            var caracteristica = JObject.Parse(ws.GetCaracteristicaVeiculo(155013, 1, 6, 16, 11, 1, 3, 999));
            Assert.Equal("VW/GOL 1.0", (string)caracteristica["MARCAMODELO"]);
            Assert.Equal("AUTOMOVEL", (string)caracteristica["TIPO"]);
            Assert.Equal("BRANCA", (string)caracteristica["COR"]);
            Assert.Equal("LEVE", (string)caracteristica["CLASSIFICACAO"]);
            Assert.Equal("NAO APLICAVEL", (string)caracteristica["CARROCERIA"]);
        }

        [Fact]
        public void UpdateSubstituiATabelaInteira()
        {
            var ws = TestService.Novo();
            Assert.True(ws.updateCor("[{\"cor_codigo\":2,\"cor_descricao\":\"azul\"},{\"cor_codigo\":1,\"cor_descricao\":\"amarelo\"}]"));
            // The second list replaces the first, so codes 1 and 2 no longer exist.
            Assert.True(ws.updateCor("[{\"cor_codigo\":3,\"cor_descricao\":\"branca\"},{\"cor_codigo\":4,\"cor_descricao\":\"preta\"}]"));
            // a list that fails part way leaves the colours as they were
            Assert.False(ws.updateCor("[{\"cor_codigo\":5,\"cor_descricao\":\"verde\"},{\"cor_codigo\":6}]"));

            // Descriptions come back in upper case: "branca" is read as BRANCA.
            Assert.Equal(new[] { "BRANCA", "PRETA" }, JArray.Parse(ws.getAllCores()).Select(c => (string)c["cor_descricao"]));
            // Code 1 from the first list is gone, and the lookup returns result code -2011.
            Assert.Equal(-2011, (long)JObject.Parse(ws.getCorByCodigo(1))["codigoResultado"]);
        }

        [Fact]
        public void VeiculoEProprietario()
        {
            var ws = TestService.Novo();
            long veiculo = (long)JObject.Parse(ws.salvarDadosVeiculo("{\"veiculo_placa\":\"QWE1R23\",\"veiculo_chassi\":\"9BWZZZ377VT004252\",\"veiculo_renavam\":98765432101,\"marcaModelo_codigo\":155013,\"veiculo_carga\":0.45,\"tipoOdometro\":\"K\"}"))["veiculo_id"];
            // Setting the BIN code returns the same vehicle id.
            Assert.Equal(veiculo, (long)JObject.Parse(ws.UpdateCodigoConsultaBIN("{\"veiculo_id\":" + veiculo + ",\"veiculo_CodConsultaBIN\":778899}"))["veiculo_id"]);

            // The plate is found even with a hyphen. An empty chassis and RENAVAM 0 mean those are
            // not given.
            var lido = JObject.Parse(ws.getVeiculoByPlacaChassiRenavam("QWE-1R23", "", 0));
            Assert.Equal(veiculo, (long)lido["veiculo_id"]);
            Assert.Equal(778899, (long)lido["veiculo_CodConsultaBIN"]);
            // The load is read back as exactly 0.45.
            Assert.Equal(0.45m, (decimal)lido["veiculo_carga"]);

            long proprietario = (long)JObject.Parse(ws.salvarProprietario("{\"proprietario_nomeRazao\":\"JOSE CARLOS LIMA\",\"proprietario_doc\":52998224725,\"municipio_codigo\":9341}"))["proprietario_id"];
            Assert.Equal(proprietario, (long)JObject.Parse(ws.getProprietarioByDoc(52998224725))["proprietario_id"]);
            Assert.Equal("JOSE CARLOS LIMA", (string)JObject.Parse(ws.getProprietarioById(proprietario))["proprietario_nomeRazao"]);
        }

        // without a plate the chassis is looked for, without both the RENAVAM
        [Fact]
        public void VeiculoPeloChassiOuRenavamSemPlaca()
        {
            var ws = TestService.Novo();
            long veiculo = (long)JObject.Parse(ws.salvarDadosVeiculo("{\"veiculo_placa\":\"RTY4U56\",\"veiculo_chassi\":\"9BD15822786123456\",\"veiculo_renavam\":11223344556}"))["veiculo_id"];

            Assert.Equal(veiculo, (long)JObject.Parse(ws.getVeiculoByPlacaChassiRenavam("", "9BD15822786123456", 0))["veiculo_id"]);
            Assert.Equal(veiculo, (long)JObject.Parse(ws.getVeiculoByPlacaChassiRenavam("", "", 11223344556))["veiculo_id"]);
            // A plate that matches nothing gives -6000 even with a matching chassis, so the
            // chassis is used only when the plate is empty.
            Assert.Equal(-6000, (long)JObject.Parse(ws.getVeiculoByPlacaChassiRenavam("ZZZ9Z99", "9BD15822786123456", 0))["codigoResultado"]);
        }

        // an owner saved with its id is updated in place
        [Fact]
        public void ProprietarioComIdAtualizado()
        {
            var ws = TestService.Novo();
            var proprietario = JObject.Parse(ws.salvarProprietario("{\"proprietario_nomeRazao\":\"ANA PAULA REIS\",\"proprietario_doc\":11144477735}"));
            proprietario["proprietario_nomeRazao"] = "ANA PAULA REIS SOUZA";
            // Saving the returned JSON, id included, gives back the same id instead of a new
            // owner.
            Assert.Equal((long)proprietario["proprietario_id"], (long)JObject.Parse(ws.salvarProprietario(proprietario.ToString()))["proprietario_id"]);

            var lido = JObject.Parse(ws.getProprietarioByDoc(11144477735));
            Assert.Equal((long)proprietario["proprietario_id"], (long)lido["proprietario_id"]);
            Assert.Equal("ANA PAULA REIS SOUZA", (string)lido["proprietario_nomeRazao"]);
        }
    }
}
