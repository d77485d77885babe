namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CancelarLaudoEntrada))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConsultarBINEntrada))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CadastrarLaudoEntrada))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class VistoriadorEntrada: ECVEntrada {
        
        private int codVistoriadorField;

        public int CodVistoriador {
            get {
                return this.codVistoriadorField;
            }
            set {
                this.codVistoriadorField = value;
            }
        }
    }
}
