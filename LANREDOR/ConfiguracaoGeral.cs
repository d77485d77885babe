/*
 * Serializable per-company settings row: a project name, several integer mode codes, login-style
 * strings (grant type, user name, password, client id and secret), a token, a distance, video and
 * biometric switches, and min/max limits for two weight groups. The class only stores these
 * values. Beyond the language defaults it applies none, so unset ints read 0, bools false and
 * strings null.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class ConfiguracaoGeral
    {
        public Int64 configuracaoGeral_id { get; set; }
        public Int64 empresa_id { get; set; }
        public String configuracaoGeral_projeto { get; set; }
        public Int32 configuracaoGeral_MesaAnalise { get; set; }
        public Int32 configuracaoGeral_OrdemServico { get; set; }
        public Int32 configuracaoGeral_tipoSISECV { get; set; }
        public Int32 configuracaoGeral_tipoTO { get; set; }
        public Int32 configuracaoGeral_tipoDF { get; set; }
        public Int32 configuracaoGeral_tipoConsultaOS { get; set; }
        public Int32 configuracaoGeral_tipoSP { get; set; }
        public String configuracaoGeral_grantType { get; set; }
        public String configuracaoGeral_userName { get; set; }
        public String configuracaoGeral_passwordDF { get; set; }
        public String configuracaoGeral_clientID { get; set; }
        public String configuracaoGeral_ClientSecret { get; set; }
        public bool configuracaoGeral_validarBoletoAlianca { get; set; }
        public string configuracaoGeral_tokenEmpresa { get; set; }
        public long configuracaoGeral_distancia { get; set; }

        public bool configuracaoGeral_videoFixa { get; set; }
        public bool configuracaoGeral_videoMovel { get; set; }
        public bool configuracaoGeral_biometriaFixa { get; set; }
        public bool configuracaoGeral_biometriaMovel { get; set; }
        public bool configuracaoGeral_exigirfacialfinal { get; set; }

        /// <summary>
        /// These four ints form two min/max pairs; nothing here checks that a minimum is not above
        /// its maximum, so callers must keep that order.
        /// </summary>
        public int configuracaoGeral_leveminimo { get; set; }
        public int configuracaoGeral_levemaximo { get; set; }
        public int configuracaoGeral_pesadominimo { get; set; }
        public int configuracaoGeral_pesadomaximo { get; set; }
        public bool configuracaoGeral_exibirpanoramica { get; set; }

        
    }
}
