using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>J08 CEP look-up, against its stand-in on the host (the CNPJ look-up is in UsuarioTests, J07).</summary>
    public class CnpjCepTests
    {
        public CnpjCepTests() { TestDatabase.Ensure(); }

        [Fact]
        public void GetEnderecoByCepFindsTheAddressOrNothing()
        {
            var cep = new SELSATOR.CEP.Cep();
            var endereco = JObject.Parse(cep.getEnderecoByCep("01310-100"));
            Assert.Equal("SP", (string)endereco["State"]);
            Assert.Equal("São Paulo", (string)endereco["City"]);
            Assert.Equal("Bela Vista", (string)endereco["District"]);
            Assert.Equal("Avenida Paulista", (string)endereco["Street"]);

            Assert.Equal("", cep.getEnderecoByCep("99999-999"));
        }
    }
}
