// Messages of the DENATRAN relay stand-in, with the XML names and namespaces of the service's wsSISECVDenatran proxy.
using System.Xml.Serialization;

namespace Stubs
{
    // the part of the report the stand-in reads (the other elements sent are ignored)
    [XmlType(Namespace = "http://denatran4.serpro.gov.br/")]
    public class CadastrarLaudoEntrada
    {
        public string Proprietario;
        public int CodConsultaBIN;
        public string Placa;
        public string Chassi;
        public bool Aprovado;
        public string DataHoraVistoria;
    }

    [XmlType(Namespace = "http://denatran4.serpro.gov.br/")]
    public class CadastrarLaudoSaida
    {
        public int CodRetorno;
        public LaudoSaida Laudo;
    }

    [XmlType(Namespace = "http://denatran4.serpro.gov.br/")]
    public class LaudoSaida
    {
        public long NumeroLaudo;
        public int DigitoVerificador;
        public string Status;
        public byte[] Laudo;
    }

    [XmlType(TypeName = "Veiculo", Namespace = "http://tempuri.org/")]
    public class DenatranVeiculo
    {
        public long codigo;
        public DenatranCodigo marcaModelo;
        public DenatranCodigo categoria;
        public DenatranCodigo especie;
        public DenatranCodigo tipo;
        public DenatranCodigo combustivel;
        public DenatranCodigo cor;
        public DenatranCodigo municipio;
        public DenatranCodigo carrocaria;
        public string numeroNotaFiscal = "";
        public string placa;
        public string anoFabricacao = "";
        public string anoModelo = "";
        public string capacidadePassageiro = "";
        public decimal capacidadeCarga;
        public string potencia = "";
        public string cilindrada = "";
        public string numeroChassi;
        public decimal tara;
        public decimal pBT;
        public decimal cMT;
        public decimal KM;
        public string numeroRenavam = "";
        public int eixos;
        public string descRetorno = "";
        public bool novo;
        public int codigoRetorno;
    }

    [XmlType(TypeName = "Codigo", Namespace = "http://tempuri.org/")]
    public class DenatranCodigo
    {
        public int codigo;
        public string descricao;
    }
}
