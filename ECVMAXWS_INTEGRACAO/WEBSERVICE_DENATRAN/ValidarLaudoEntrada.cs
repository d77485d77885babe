namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class ValidarLaudoEntrada: ECVEntrada {
        
        private int numeroLaudoField;

        private int digitoVerificadorField;

        private string cNPJ_ECVField;

        private string cPF_VistoriadorField;

        public int NumeroLaudo {
            get {
                return this.numeroLaudoField;
            }
            set {
                this.numeroLaudoField = value;
            }
        }

        public int DigitoVerificador {
            get {
                return this.digitoVerificadorField;
            }
            set {
                this.digitoVerificadorField = value;
            }
        }

        public string CNPJ_ECV {
            get {
                return this.cNPJ_ECVField;
            }
            set {
                this.cNPJ_ECVField = value;
            }
        }

        public string CPF_Vistoriador {
            get {
                return this.cPF_VistoriadorField;
            }
            set {
                this.cPF_VistoriadorField = value;
            }
        }
    }
}
