namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class BloqueioVeiculo {
        
        private int codigoField;

        private string descricaoField;

        private string eCVField;

        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }

        public string descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
            }
        }

        public string ECV {
            get {
                return this.eCVField;
            }
            set {
                this.eCVField = value;
            }
        }
    }
}
