/*
 * Seeds two municipalities of one UF straight into the database, then checks through the service
 * the UF list, the municipalities of a UF, the look-ups by name and by code, and the CEP look-up,
 * which answers an address object for a known CEP and an empty string for an unknown one.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>Municipalities, UFs and the CEP look-up against its stand-in on the host (the CNPJ look-up is in UsuarioTests).</summary>
    public class CnpjCepTests
    {
        public CnpjCepTests() { TestDatabase.Ensure(); }

        [Fact]
        public void MunicipiosUfsECep()
        {
            TestDatabase.Executar("INSERT INTO tblECVMAX_Municipio (Municipio_Nome, Municipio_UF, Municipio_Codigo) VALUES ('BELÉM', 'PA', 427), ('ANANINDEUA', 'PA', 415)");
            var ws = TestService.Novo();
            Assert.Contains("PA", JArray.Parse(ws.getAllUfs()).Values<string>());
            // The UF is passed in lower case while the row holds "PA", so the look-up is expected
            // to ignore case.
            Assert.Contains(JArray.Parse(ws.getAllMunicipioByUF("pa")), m => (string)m["Municipio_Nome"] == "ANANINDEUA");
            Assert.Equal(427, (long)JObject.Parse(ws.getMunicipioByName("Belém"))["Municipio_Codigo"]);
            Assert.Equal("ANANINDEUA", (string)JObject.Parse(ws.getMunicipioByCodigo(415))["Municipio_Nome"]);

            var endereco = JObject.Parse(ws.getEnderecoByCep("01310-100"));
            Assert.Equal("SP", (string)endereco["State"]);
            Assert.Equal("São Paulo", (string)endereco["City"]);
            Assert.Equal("Avenida Paulista", (string)endereco["Street"]);
            Assert.Equal("", ws.getEnderecoByCep("99999-999"));
        }
    }
}
