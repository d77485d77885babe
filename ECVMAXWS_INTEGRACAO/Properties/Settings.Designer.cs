namespace ECVMAXWS_INTEGRACAO.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8080/stubs/wsSISECVDenatran.asmx")]
        public string SisEcvCwWs_denatran_wsSISECVDenatran {
            get {
                return ((string)(this["SisEcvCwWs_denatran_wsSISECVDenatran"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8080/stubs/vistoriaVeicular.asmx")]
        public string SisEcvCwWs_WSTO_WS_SSL_TO_WS_SSL_TO {
            get {
                return ((string)(this["SisEcvCwWs_WSTO_WS_SSL_TO_WS_SSL_TO"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8080/stubs/vistoriaVeicular.asmx")]
        public string SisEcvCwWs_WSTO_vistoriaVeicular {
            get {
                return ((string)(this["SisEcvCwWs_WSTO_vistoriaVeicular"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("USUARIO_PLACEHOLDER")]
        public string USUARIO_DETRANNET {
            get {
                return ((string)(this["USUARIO_DETRANNET"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SENHA_PLACEHOLDER")]
        public string SENHA_DETRANNET {
            get {
                return ((string)(this["SENHA_DETRANNET"]));
            }
        }
    }
}
