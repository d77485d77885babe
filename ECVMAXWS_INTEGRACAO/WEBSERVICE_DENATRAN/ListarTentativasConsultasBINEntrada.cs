namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class ListarTentativasConsultasBINEntrada: ECVEntrada {
        
        private int codConsultaBINField;

        public int CodConsultaBIN {
            get {
                return this.codConsultaBINField;
            }
            set {
                this.codConsultaBINField = value;
            }
        }
    }
}
