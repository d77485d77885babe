/*
 * SOAP client for three vistoriaVeicular operations, bound in the tempuri.org namespace. The
 * constructor takes the endpoint from the SisEcvCwWs_WSTO_vistoriaVeicular application setting.
 * Each operation sends its arguments by position through Invoke as a document/literal wrapped
 * request. Results come back as raw XmlNode, so callers must read the reply elements themselves.
 * The CompletedEventArgs classes at the end carry no result.
 */
namespace ECVMAXWS_INTEGRACAO.WSTO {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    /// <remarks/>
    // PROXY DO SERVICO vistoriaVeicular DO DETRANNET (DETRAN-TO), USADO POR ServiceTO
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="vistoriaVeicularSoap", Namespace="http://tempuri.org/")]
    public partial class vistoriaVeicular : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public vistoriaVeicular() {
            // Url is read once, at construction, from the application-scoped settings, so each
            // instance keeps the endpoint it started with.
            this.Url = global::ECVMAXWS_INTEGRACAO.Properties.Settings.Default.SisEcvCwWs_WSTO_vistoriaVeicular;
        }
        
        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/ConsultarVeiculoNovo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public XmlNode ConsultarVeiculoNovo(string placa, string renavam, string chassi, string motor) {
            // The four vehicle identifiers are all sent as strings, exactly as received.
            object[] results = this.Invoke("ConsultarVeiculoNovo", new object[] {placa, renavam, chassi, motor});
            // A SOAP error response makes Invoke throw a SoapException; any other reply comes back
            // here as an unparsed XmlNode.
            return ((XmlNode)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/InformarResultadoLaudo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public XmlNode InformarResultadoLaudo(int AnoLaudo, int NumLaudo, string Resultado, string RemarcarChassi, string RemarcarMotor, string NumeroMotor, string Observacao, string CriticaMotor, string MudarPlaca, string BaixarVeiculo, string MotorNaoVisualizado, string CNPJEmpresaVistoriadora, string OrientacaoNovoProcesso, string TipoPlacaInutilizada, string SerialPlaca01, string SerialPlaca02, int Hodometro) {
            // The seventeen values must stay in exactly this order to match the parameters one to
            // one. Only AnoLaudo, NumLaudo and Hodometro are integers; every flag and text value
            // is sent as a string.
            object[] results = this.Invoke("InformarResultadoLaudo", new object[] {AnoLaudo, NumLaudo, Resultado, RemarcarChassi, RemarcarMotor, NumeroMotor, Observacao, CriticaMotor, MudarPlaca, BaixarVeiculo, MotorNaoVisualizado, CNPJEmpresaVistoriadora, OrientacaoNovoProcesso, TipoPlacaInutilizada, SerialPlaca01, SerialPlaca02, Hodometro});
            // The reply is returned unparsed, in the same way as ConsultarVeiculoNovo.
            return ((XmlNode)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/ConsultarLaudo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public XmlNode ConsultarLaudo(int anoLaudo, int numeroLaudo) {
            // The year goes first and the number second, matching this method's parameter order.
            object[] results = this.Invoke("ConsultarLaudo", new object[] {anoLaudo, numeroLaudo});
            return ((XmlNode)(results[0]));
        }
    }
    
    public partial class ConsultarLaudoCompletedEventArgs : AsyncCompletedEventArgs {
        internal ConsultarLaudoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class ConsultarVeiculoCompletedEventArgs : AsyncCompletedEventArgs {
        internal ConsultarVeiculoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class ConsultarVeiculoNovoCompletedEventArgs : AsyncCompletedEventArgs {
        internal ConsultarVeiculoNovoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class InformarResultadoLaudoCompletedEventArgs : AsyncCompletedEventArgs {
        internal InformarResultadoLaudoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
