namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class ListarLaudoEntrada: ECVEntrada {
        
        private string dataHoraInicialField;

        private string dataHoraFinalField;

        private string placaField;

        public string DataHoraInicial {
            get {
                return this.dataHoraInicialField;
            }
            set {
                this.dataHoraInicialField = value;
            }
        }

        public string DataHoraFinal {
            get {
                return this.dataHoraFinalField;
            }
            set {
                this.dataHoraFinalField = value;
            }
        }

        public string Placa {
            get {
                return this.placaField;
            }
            set {
                this.placaField = value;
            }
        }
    }
}
