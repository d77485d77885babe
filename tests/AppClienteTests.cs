using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>J01: version check, crash reports and the server test read of the client applications.</summary>
    public class AppClienteTests
    {
        public AppClienteTests() { TestDatabase.Ensure(); }

        [Fact]
        public void GetVersionAnswersTheLatestVersionOfTheSystem()
        {
            Sql.Executar("INSERT INTO tblECVMAX_VersaoSistema (versaoSistema_sistema, versaoSistema_versao) VALUES ('ECVMAX_DESKTOP', '2.3.0')");
            Sql.Executar("INSERT INTO tblECVMAX_VersaoSistema (versaoSistema_sistema, versaoSistema_versao) VALUES ('ECVMAX_DESKTOP', '2.4.1')");
            Sql.Executar("INSERT INTO tblECVMAX_VersaoSistema (versaoSistema_sistema, versaoSistema_versao) VALUES ('ECVMAX_MOBILE', '1.9.0')");
            var update = new SELSATOR.UPDATE.Update();

            Assert.Equal("2.4.1", (string)JObject.Parse(update.GetVersion("ECVMAX_DESKTOP"))["versaoSistema_versao"]);
            var ultima = JObject.Parse(update.GetVersion());
            Assert.Equal("ECVMAX_MOBILE", (string)ultima["versaoSistema_sistema"]);
            Assert.Equal("1.9.0", (string)ultima["versaoSistema_versao"]);
            Assert.Equal(-1, (long)JObject.Parse(update.GetVersion("OUTRO"))["codigoResultado"]);
        }

        [Fact]
        public void InsertCrashAppStoresTheReport()
        {
            string relatorio = "{\"app\":\"ECVMAX_MOBILE\",\"versao\":\"1.9.0\",\"erro\":\"NullReferenceException em 'Vistoria'\"}";
            new SELSATOR.CRASHES.CrashApp().InsertCrashApp(42, relatorio);
            Assert.Equal(relatorio, Sql.Executar("SELECT crashApp_json FROM tblECVMAX_CrashApp WHERE usuario_id = 42"));
        }

        [Fact]
        public void GetTableDataReadsThePlateStatusTable()
        {
            Sql.Executar("INSERT INTO tblECVMAX_TipoPlacaInutilizada (tipoPlacaInutulizada_codigo, tipoPlacaInutulizada_descricao) VALUES (3, 'EXTRAVIADA')");
            var tipos = JArray.Parse(new SELSATOR.RPA.StiaucaoPlaca().GetTableData().Result);
            Assert.Contains(tipos, t => (string)t["tipoPlacaInutulizada_descricao"] == "EXTRAVIADA");
        }
    }
}
