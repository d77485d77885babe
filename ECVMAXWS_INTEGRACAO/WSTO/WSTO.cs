namespace ECVMAXWS_INTEGRACAO.WSTO {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WSSSLTOSoap", Namespace="http://tempuri.org/")]
    public partial class WSSSLTO : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public WSSSLTO() {
            this.Url = global::ECVMAXWS_INTEGRACAO.Properties.Settings.Default.SisEcvCwWs_WSTO_WS_SSL_TO_WS_SSL_TO;
        }
        
        /// <remarks/>
        public event ConsultarLaudoCompletedEventHandler ConsultarLaudoCompleted;
        
        /// <remarks/>
        public event ConsultarVeiculoCompletedEventHandler ConsultarVeiculoCompleted;
        
        /// <remarks/>
        public event ConsultarVeiculoNovoCompletedEventHandler ConsultarVeiculoNovoCompleted;
        
        /// <remarks/>
        public event InformarResultadoLaudoCompletedEventHandler InformarResultadoLaudoCompleted;
        
    }




    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConsultarLaudoCompletedEventHandler(object sender, ConsultarLaudoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConsultarVeiculoCompletedEventHandler(object sender, ConsultarVeiculoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConsultarVeiculoNovoCompletedEventHandler(object sender, ConsultarVeiculoNovoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InformarResultadoLaudoCompletedEventHandler(object sender, InformarResultadoLaudoCompletedEventArgs e);
}
