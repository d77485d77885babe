namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="service1Soap", Namespace="http://denatran.serpro.gov.br/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CondicaoEntrada))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CondicaoSaida))]
    public partial class wsSISECVDenatran : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback cadastrarLaudoDENATRANOperationCompleted;

        private System.Threading.SendOrPostCallback getECVsOperationCompleted;

        private System.Threading.SendOrPostCallback getTiposOperationCompleted;

        private System.Threading.SendOrPostCallback getMarcaModeloOperationCompleted;

        private System.Threading.SendOrPostCallback getEspecieOperationCompleted;

        private System.Threading.SendOrPostCallback getCarroceriaOperationCompleted;

        private System.Threading.SendOrPostCallback getCombustivelOperationCompleted;

        private System.Threading.SendOrPostCallback getCorVeiculoOperationCompleted;

        private System.Threading.SendOrPostCallback consultarVeiculoOperationCompleted;

        private System.Threading.SendOrPostCallback consultarVeiculoMObileOperationCompleted;

        private System.Threading.SendOrPostCallback chekNaoConformidadesBloqueiosOperationCompleted;

        private System.Threading.SendOrPostCallback cancelarLaudoTransferenciaOperationCompleted;

        private System.Threading.SendOrPostCallback ConsultarUltimoLaudoOperationCompleted;

        private System.Threading.SendOrPostCallback ConsultarLaudoVistoriaOperationCompleted;
        
        /// <remarks/>
        public wsSISECVDenatran() {
            this.Url = global::ECVMAXWS_INTEGRACAO.Properties.Settings.Default.SisEcvCwWs_denatran_wsSISECVDenatran;
        }
        
        /// <remarks/>
        public event cadastrarLaudoDENATRANCompletedEventHandler cadastrarLaudoDENATRANCompleted;
        
        /// <remarks/>
        public event getECVsCompletedEventHandler getECVsCompleted;
        
        /// <remarks/>
        public event getTiposCompletedEventHandler getTiposCompleted;
        
        /// <remarks/>
        public event getMarcaModeloCompletedEventHandler getMarcaModeloCompleted;
        
        /// <remarks/>
        public event getEspecieCompletedEventHandler getEspecieCompleted;
        
        /// <remarks/>
        public event getCarroceriaCompletedEventHandler getCarroceriaCompleted;
        
        /// <remarks/>
        public event getCombustivelCompletedEventHandler getCombustivelCompleted;
        
        /// <remarks/>
        public event getCorVeiculoCompletedEventHandler getCorVeiculoCompleted;
        
        /// <remarks/>
        public event consultarVeiculoCompletedEventHandler consultarVeiculoCompleted;
        
        /// <remarks/>
        public event consultarVeiculoMObileCompletedEventHandler consultarVeiculoMObileCompleted;
        
        /// <remarks/>
        public event chekNaoConformidadesBloqueiosCompletedEventHandler chekNaoConformidadesBloqueiosCompleted;
        
        /// <remarks/>
        public event cancelarLaudoTransferenciaCompletedEventHandler cancelarLaudoTransferenciaCompleted;
        
        /// <remarks/>
        public event ConsultarUltimoLaudoCompletedEventHandler ConsultarUltimoLaudoCompleted;
        
        /// <remarks/>
        public event ConsultarLaudoVistoriaCompletedEventHandler ConsultarLaudoVistoriaCompleted;

    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public enum EnResultado {
        
        /// <remarks/>
        Aprovado,
        
        /// <remarks/>
        Reprovado,
        
        /// <remarks/>
        NaoAplicado,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public enum EnTipoOrgao {
        
        /// <remarks/>
        ECV,
        
        /// <remarks/>
        DETRAN,
        
        /// <remarks/>
        DENATRAN,
        
        /// <remarks/>
        ITL,
        
        /// <remarks/>
        UGC,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void cadastrarLaudoDENATRANCompletedEventHandler(object sender, cadastrarLaudoDENATRANCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getECVsCompletedEventHandler(object sender, getECVsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getTiposCompletedEventHandler(object sender, getTiposCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getMarcaModeloCompletedEventHandler(object sender, getMarcaModeloCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getEspecieCompletedEventHandler(object sender, getEspecieCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getCarroceriaCompletedEventHandler(object sender, getCarroceriaCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getCombustivelCompletedEventHandler(object sender, getCombustivelCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void getCorVeiculoCompletedEventHandler(object sender, getCorVeiculoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void consultarVeiculoCompletedEventHandler(object sender, consultarVeiculoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void consultarVeiculoMObileCompletedEventHandler(object sender, consultarVeiculoMObileCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void chekNaoConformidadesBloqueiosCompletedEventHandler(object sender, chekNaoConformidadesBloqueiosCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void cancelarLaudoTransferenciaCompletedEventHandler(object sender, cancelarLaudoTransferenciaCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConsultarUltimoLaudoCompletedEventHandler(object sender, ConsultarUltimoLaudoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConsultarLaudoVistoriaCompletedEventHandler(object sender, ConsultarLaudoVistoriaCompletedEventArgs e);
}
