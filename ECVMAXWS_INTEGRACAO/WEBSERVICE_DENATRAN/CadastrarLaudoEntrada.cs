namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class CadastrarLaudoEntrada: VistoriadorEntrada {
        
        private string proprietarioField;

        private string tipoPessoaField;

        private string cPFCNPJField;

        private string enderecoField;

        private string cEPField;

        private int codMunicipioField;

        private int codMunicipioDestinoField;

        private int codConsultaBINField;

        private string placaField;

        private int codEspecieField;

        private int codTipoVeiculoField;

        private int codCarrocariaField;

        private int codMarcaModeloField;

        private int codCategoriaVeiculoField;

        private int anoModeloField;

        private int anoFabricacaoField;

        private int codCorField;

        private int codCombustivelField;

        private int potenciaField;

        private int cilindradaField;

        private int capacidadePassageirosField;

        private string capacidadeCargaField;

        private string cMTField;

        private string pBTField;

        private string lacreField;

        private int quilometragemField;

        private string chassiField;

        private string motorField;

        private bool dificilAcessoField;

        private bool plaquetaField;

        private bool recallField;

        private string origemChassiField;

        private string origemMotorField;

        private byte[] dianteiraField;

        private byte[] traseiraField;

        private byte[] panoramicaField;

        private byte[] fotoMotorField;

        private byte[] fotoChassiField;

        private byte[] cRVField;

        private byte[] fotoExtraField;

        private string descricaoFotoExtraField;

        private bool aprovadoField;

        private string observacoesField;

        private string dataHoraVistoriaField;

        private string dataValidadeField;

        private CondicaoEntrada[] condicoesField;

        public string Proprietario {
            get {
                return this.proprietarioField;
            }
            set {
                this.proprietarioField = value;
            }
        }

        public string TipoPessoa {
            get {
                return this.tipoPessoaField;
            }
            set {
                this.tipoPessoaField = value;
            }
        }

        public string CPFCNPJ {
            get {
                return this.cPFCNPJField;
            }
            set {
                this.cPFCNPJField = value;
            }
        }

        public string Endereco {
            get {
                return this.enderecoField;
            }
            set {
                this.enderecoField = value;
            }
        }

        public string CEP {
            get {
                return this.cEPField;
            }
            set {
                this.cEPField = value;
            }
        }

        public int CodMunicipio {
            get {
                return this.codMunicipioField;
            }
            set {
                this.codMunicipioField = value;
            }
        }

        public int CodMunicipioDestino {
            get {
                return this.codMunicipioDestinoField;
            }
            set {
                this.codMunicipioDestinoField = value;
            }
        }

        public int CodConsultaBIN {
            get {
                return this.codConsultaBINField;
            }
            set {
                this.codConsultaBINField = value;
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

        public int CodEspecie {
            get {
                return this.codEspecieField;
            }
            set {
                this.codEspecieField = value;
            }
        }

        public int CodTipoVeiculo {
            get {
                return this.codTipoVeiculoField;
            }
            set {
                this.codTipoVeiculoField = value;
            }
        }

        public int CodCarrocaria {
            get {
                return this.codCarrocariaField;
            }
            set {
                this.codCarrocariaField = value;
            }
        }

        public int CodMarcaModelo {
            get {
                return this.codMarcaModeloField;
            }
            set {
                this.codMarcaModeloField = value;
            }
        }

        public int CodCategoriaVeiculo {
            get {
                return this.codCategoriaVeiculoField;
            }
            set {
                this.codCategoriaVeiculoField = value;
            }
        }

        public int AnoModelo {
            get {
                return this.anoModeloField;
            }
            set {
                this.anoModeloField = value;
            }
        }

        public int AnoFabricacao {
            get {
                return this.anoFabricacaoField;
            }
            set {
                this.anoFabricacaoField = value;
            }
        }

        public int CodCor {
            get {
                return this.codCorField;
            }
            set {
                this.codCorField = value;
            }
        }

        public int CodCombustivel {
            get {
                return this.codCombustivelField;
            }
            set {
                this.codCombustivelField = value;
            }
        }

        public int Potencia {
            get {
                return this.potenciaField;
            }
            set {
                this.potenciaField = value;
            }
        }

        public int Cilindrada {
            get {
                return this.cilindradaField;
            }
            set {
                this.cilindradaField = value;
            }
        }

        public int CapacidadePassageiros {
            get {
                return this.capacidadePassageirosField;
            }
            set {
                this.capacidadePassageirosField = value;
            }
        }

        public string CapacidadeCarga {
            get {
                return this.capacidadeCargaField;
            }
            set {
                this.capacidadeCargaField = value;
            }
        }

        public string CMT {
            get {
                return this.cMTField;
            }
            set {
                this.cMTField = value;
            }
        }

        public string PBT {
            get {
                return this.pBTField;
            }
            set {
                this.pBTField = value;
            }
        }

        public string Lacre {
            get {
                return this.lacreField;
            }
            set {
                this.lacreField = value;
            }
        }

        public int Quilometragem {
            get {
                return this.quilometragemField;
            }
            set {
                this.quilometragemField = value;
            }
        }

        public string Chassi {
            get {
                return this.chassiField;
            }
            set {
                this.chassiField = value;
            }
        }

        public string Motor {
            get {
                return this.motorField;
            }
            set {
                this.motorField = value;
            }
        }

        public bool DificilAcesso {
            get {
                return this.dificilAcessoField;
            }
            set {
                this.dificilAcessoField = value;
            }
        }

        public bool Plaqueta {
            get {
                return this.plaquetaField;
            }
            set {
                this.plaquetaField = value;
            }
        }

        public bool Recall {
            get {
                return this.recallField;
            }
            set {
                this.recallField = value;
            }
        }

        public string OrigemChassi {
            get {
                return this.origemChassiField;
            }
            set {
                this.origemChassiField = value;
            }
        }

        public string OrigemMotor {
            get {
                return this.origemMotorField;
            }
            set {
                this.origemMotorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Dianteira {
            get {
                return this.dianteiraField;
            }
            set {
                this.dianteiraField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Traseira {
            get {
                return this.traseiraField;
            }
            set {
                this.traseiraField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Panoramica {
            get {
                return this.panoramicaField;
            }
            set {
                this.panoramicaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FotoMotor {
            get {
                return this.fotoMotorField;
            }
            set {
                this.fotoMotorField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FotoChassi {
            get {
                return this.fotoChassiField;
            }
            set {
                this.fotoChassiField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] CRV {
            get {
                return this.cRVField;
            }
            set {
                this.cRVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FotoExtra {
            get {
                return this.fotoExtraField;
            }
            set {
                this.fotoExtraField = value;
            }
        }

        public string DescricaoFotoExtra {
            get {
                return this.descricaoFotoExtraField;
            }
            set {
                this.descricaoFotoExtraField = value;
            }
        }

        public bool Aprovado {
            get {
                return this.aprovadoField;
            }
            set {
                this.aprovadoField = value;
            }
        }

        public string Observacoes {
            get {
                return this.observacoesField;
            }
            set {
                this.observacoesField = value;
            }
        }

        public string DataHoraVistoria {
            get {
                return this.dataHoraVistoriaField;
            }
            set {
                this.dataHoraVistoriaField = value;
            }
        }

        public string DataValidade {
            get {
                return this.dataValidadeField;
            }
            set {
                this.dataValidadeField = value;
            }
        }

        public CondicaoEntrada[] Condicoes {
            get {
                return this.condicoesField;
            }
            set {
                this.condicoesField = value;
            }
        }
    }
}
