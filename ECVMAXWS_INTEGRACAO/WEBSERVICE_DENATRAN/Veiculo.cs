namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Veiculo {
        
        private long codigoField;

        private MarcaModelo marcaModeloField;

        private CategoriaVeiculo categoriaField;

        private EspecieVeiculo especieField;

        private tipoVeiculo tipoField;

        private CombustivelVeiculo combustivelField;

        private CorVeiculo corField;

        private Cidade municipioField;

        private ClassificacaoVeiculo classificacaoField;

        private CarrocariaVeiculo carrocariaField;

        private string numeroNotaFiscalField;

        private string placaField;

        private string anoFabricacaoField;

        private string anoModeloField;

        private string capacidadePassageiroField;

        private decimal capacidadeCargaField;

        private string potenciaField;

        private string cilindradaField;

        private string numeroChassiField;

        private string numeroMotorField;

        private string numeroMotorDetrannetField;

        private string numeroMotorBINAmpliadaField;

        private decimal taraField;

        private decimal pBTField;

        private decimal cMTField;

        private decimal kmField;

        private string numeroRenavamField;

        private string numeroCambioField;

        private string numeroCarroceriaField;

        private bool chassiRemarcadoField;

        private bool bloqueadoField;

        private string lotacaoField;

        private System.DateTime dataCadastroField;

        private int eixosField;

        private int retornoField;

        private string descRetornoField;

        private bool novoField;

        private int codigoRetornoField;

        private string descricaoRetornoField;

        private int codigoConsultaBINField;

        private string codigoTipoBINField;

        private string obsDetranNetField;

        private string processoDetranNetField;

        private string anoProcessoDetranNerField;

        private string tipoClassificacaoField;

        private string novaMaracaModeloField;

        public long codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }

        public MarcaModelo marcaModelo {
            get {
                return this.marcaModeloField;
            }
            set {
                this.marcaModeloField = value;
            }
        }

        public CategoriaVeiculo categoria {
            get {
                return this.categoriaField;
            }
            set {
                this.categoriaField = value;
            }
        }

        public EspecieVeiculo especie {
            get {
                return this.especieField;
            }
            set {
                this.especieField = value;
            }
        }

        public tipoVeiculo tipo {
            get {
                return this.tipoField;
            }
            set {
                this.tipoField = value;
            }
        }

        public CombustivelVeiculo combustivel {
            get {
                return this.combustivelField;
            }
            set {
                this.combustivelField = value;
            }
        }

        public CorVeiculo cor {
            get {
                return this.corField;
            }
            set {
                this.corField = value;
            }
        }

        public Cidade municipio {
            get {
                return this.municipioField;
            }
            set {
                this.municipioField = value;
            }
        }

        public ClassificacaoVeiculo classificacao {
            get {
                return this.classificacaoField;
            }
            set {
                this.classificacaoField = value;
            }
        }

        public CarrocariaVeiculo carrocaria {
            get {
                return this.carrocariaField;
            }
            set {
                this.carrocariaField = value;
            }
        }

        public string numeroNotaFiscal {
            get {
                return this.numeroNotaFiscalField;
            }
            set {
                this.numeroNotaFiscalField = value;
            }
        }

        public string placa {
            get {
                return this.placaField;
            }
            set {
                this.placaField = value;
            }
        }

        public string anoFabricacao {
            get {
                return this.anoFabricacaoField;
            }
            set {
                this.anoFabricacaoField = value;
            }
        }

        public string anoModelo {
            get {
                return this.anoModeloField;
            }
            set {
                this.anoModeloField = value;
            }
        }

        public string capacidadePassageiro {
            get {
                return this.capacidadePassageiroField;
            }
            set {
                this.capacidadePassageiroField = value;
            }
        }

        public decimal capacidadeCarga {
            get {
                return this.capacidadeCargaField;
            }
            set {
                this.capacidadeCargaField = value;
            }
        }

        public string potencia {
            get {
                return this.potenciaField;
            }
            set {
                this.potenciaField = value;
            }
        }

        public string cilindrada {
            get {
                return this.cilindradaField;
            }
            set {
                this.cilindradaField = value;
            }
        }

        public string numeroChassi {
            get {
                return this.numeroChassiField;
            }
            set {
                this.numeroChassiField = value;
            }
        }

        public string numeroMotor {
            get {
                return this.numeroMotorField;
            }
            set {
                this.numeroMotorField = value;
            }
        }

        public string numeroMotorDetrannet {
            get {
                return this.numeroMotorDetrannetField;
            }
            set {
                this.numeroMotorDetrannetField = value;
            }
        }

        public string numeroMotorBINAmpliada {
            get {
                return this.numeroMotorBINAmpliadaField;
            }
            set {
                this.numeroMotorBINAmpliadaField = value;
            }
        }

        public decimal tara {
            get {
                return this.taraField;
            }
            set {
                this.taraField = value;
            }
        }

        public decimal pBT {
            get {
                return this.pBTField;
            }
            set {
                this.pBTField = value;
            }
        }

        public decimal cMT {
            get {
                return this.cMTField;
            }
            set {
                this.cMTField = value;
            }
        }

        public decimal KM {
            get {
                return this.kmField;
            }
            set {
                this.kmField = value;
            }
        }

        public string numeroRenavam {
            get {
                return this.numeroRenavamField;
            }
            set {
                this.numeroRenavamField = value;
            }
        }

        public string numeroCambio {
            get {
                return this.numeroCambioField;
            }
            set {
                this.numeroCambioField = value;
            }
        }

        public string numeroCarroceria {
            get {
                return this.numeroCarroceriaField;
            }
            set {
                this.numeroCarroceriaField = value;
            }
        }

        public bool chassiRemarcado {
            get {
                return this.chassiRemarcadoField;
            }
            set {
                this.chassiRemarcadoField = value;
            }
        }

        public bool bloqueado {
            get {
                return this.bloqueadoField;
            }
            set {
                this.bloqueadoField = value;
            }
        }

        public string lotacao {
            get {
                return this.lotacaoField;
            }
            set {
                this.lotacaoField = value;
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

        public int eixos {
            get {
                return this.eixosField;
            }
            set {
                this.eixosField = value;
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

        public bool novo {
            get {
                return this.novoField;
            }
            set {
                this.novoField = value;
            }
        }

        public int codigoRetorno {
            get {
                return this.codigoRetornoField;
            }
            set {
                this.codigoRetornoField = value;
            }
        }

        public string descricaoRetorno {
            get {
                return this.descricaoRetornoField;
            }
            set {
                this.descricaoRetornoField = value;
            }
        }

        public int codigoConsultaBIN {
            get {
                return this.codigoConsultaBINField;
            }
            set {
                this.codigoConsultaBINField = value;
            }
        }

        public string codigoTipoBIN {
            get {
                return this.codigoTipoBINField;
            }
            set {
                this.codigoTipoBINField = value;
            }
        }

        public string obsDetranNet {
            get {
                return this.obsDetranNetField;
            }
            set {
                this.obsDetranNetField = value;
            }
        }

        public string processoDetranNet {
            get {
                return this.processoDetranNetField;
            }
            set {
                this.processoDetranNetField = value;
            }
        }

        public string anoProcessoDetranNer {
            get {
                return this.anoProcessoDetranNerField;
            }
            set {
                this.anoProcessoDetranNerField = value;
            }
        }

        public string tipoClassificacao {
            get {
                return this.tipoClassificacaoField;
            }
            set {
                this.tipoClassificacaoField = value;
            }
        }

        public string novaMaracaModelo {
            get {
                return this.novaMaracaModeloField;
            }
            set {
                this.novaMaracaModeloField = value;
            }
        }
    }
}
