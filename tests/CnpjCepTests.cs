using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>J07 CNPJ look-up and J08 CEP look-up, against their stand-ins on the host.</summary>
    public class CnpjCepTests
    {
        public CnpjCepTests() { TestDatabase.Ensure(); }

        [Fact]
        public void GetDadosCNPJFillsTheCompany()
        {
            var empresa = JObject.Parse(new SELSATOR.RF.ReceitaFederal().GetDadosCNPJ("11.222.333/0001-81"));
            Assert.Equal(11222333000181L, (long)empresa["empresa_cnpj"]);
            Assert.Equal("VISTORIA MODELO LTDA", (string)empresa["empresa_razao"]);
            Assert.Equal("PALMAS", (string)empresa["municipio_nome"]);
            Assert.Equal(0, (long)empresa["codigoResultado"]);
        }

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
