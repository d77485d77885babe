/*
 * Exercises the biometric web methods. The first test saves one fingerprint and one video for a
 * new user of the service's default company and reads each back. The second saves two
 * configurations for one company, expects the later one back, and expects an error code for
 * company 0.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    /// <summary>Biometrics: a user's fingerprints and biometric videos, the company's biometric configuration.</summary>
    public class BiometriaDigitalTests
    {
        [Fact]
        public void DigitaisEVideosDoUsuario()
        {
            var ws = TestService.Novo();
            long usuario = TestDatabase.Inserir("INSERT INTO tblECVMAX_Usuario (usuario_nome, empresa_id) VALUES ('VISTORIADOR BIOMETRIA', " + TestService.EmpresaId + ")");
            // The fingerprint is sent as the base64 text AQID and must come back unchanged.
            ws.salvarBiometriaUsuario("{\"usuario_id\":" + usuario + ",\"biometriaUsuario_digital\":\"AQID\"}");
            ws.SalvarVideoBiometria("{\"usuario_id\":" + usuario + ",\"videoBiometria_video\":\"videos/biometria/1.mp4\",\"videoBiometria_tipo\":1}");

            Assert.Equal("1", ws.getQtdBiometriaByIdUsuario(usuario));
            Assert.Equal("AQID", (string)JArray.Parse(ws.GetAllDigitaisByIdUsuario(usuario)).Single()["biometriaUsuario_digital"]);
            Assert.Equal("videos/biometria/1.mp4", (string)JArray.Parse(ws.GetAllVideosBiometriaByUsuarioId(usuario)).Single()["videoBiometria_video"]);
        }

        // one configuration per company: a new one replaces the old (the first row read is the only one)
        [Fact]
        public void ConfiguracaoBiometriaUmaPorEmpresa()
        {
            var ws = TestService.Novo();
            long empresa = TestService.EmpresaId;
            Assert.Equal("true", ws.salvarCOnfiguracaoBiometria("{\"empresa_id\":" + empresa + ",\"configuracaoBiometria_tipo\":2,\"configuracaoBiometria_inicioFim\":true}"));
            Assert.Equal("true", ws.salvarCOnfiguracaoBiometria("{\"empresa_id\":" + empresa + ",\"configuracaoBiometria_tipo\":3,\"configuracaoBiometria_inicioFim\":false}"));

            var configuracao = JObject.Parse(ws.buscarConfiguracaoBiometria(empresa));
            Assert.Equal(3, (long)configuracao["configuracaoBiometria_tipo"]);
            Assert.False((bool)configuracao["configuracaoBiometria_inicioFim"]);
            // Company 0 has no configuration and yields codigoResultado -15.
            Assert.Equal(-15, (long)JObject.Parse(ws.buscarConfiguracaoBiometria(0))["codigoResultado"]);
        }
    }
}
