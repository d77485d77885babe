namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Cidade {
        
        private int idField;

        private int codigoField;

        private string nomeField;

        private string ufField;

        private int retornoField;

        private string descRetornoField;

        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public int codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }

        public string nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
            }
        }

        public string uf {
            get {
                return this.ufField;
            }
            set {
                this.ufField = value;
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
    }
}
