namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class MarcaModelo {
        
        private int codigoField;

        private string descricaoField;

        private System.DateTime dataCadastroField;

        private int retornoField;

        private string descRetornoField;

        private bool insertedField;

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

        public System.DateTime dataCadastro {
            get {
                return this.dataCadastroField;
            }
            set {
                this.dataCadastroField = value;
            }
        }

        public int retorno {
            get {
                return this.retornoField;
            }
            set {
                this.retornoField = value;
            }
        }

        public string descRetorno {
            get {
                return this.descRetornoField;
            }
            set {
                this.descRetornoField = value;
            }
        }

        public bool inserted {
            get {
                return this.insertedField;
            }
            set {
                this.insertedField = value;
            }
        }
    }
}
