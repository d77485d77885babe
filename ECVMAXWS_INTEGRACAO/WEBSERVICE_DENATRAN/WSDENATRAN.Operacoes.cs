/*
 * Declares two SOAP operations of the wsSISECVDenatran client and the XML types they exchange.
 * Each operation packs its arguments into an object array in signature order and sends them
 * through Invoke as a document/literal wrapped request in the denatran.serpro.gov.br namespace. It
 * then casts the first returned element to the declared result type. The data classes serialize in
 * the separate denatran4.serpro.gov.br namespace, so their element names and that namespace must
 * match what the service sends. The CompletedEventArgs classes only pass exception, cancellation
 * and user state to their base class and expose no result.
 */
namespace ECVMAXWS_INTEGRACAO.WEBSERVICE_DENATRAN {
    using System;
    using System.ComponentModel;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    // OPERACOES DO wsSISECVDenatran CHAMADAS PELO SERVICO (ServiceDENATRAN) E OS TIPOS QUE ELAS TROCAM
    public partial class wsSISECVDenatran {

        /// <remarks/>
        [SoapDocumentMethod("http://denatran.serpro.gov.br/cadastrarLaudoDENATRAN", RequestNamespace="http://denatran.serpro.gov.br/", ResponseNamespace="http://denatran.serpro.gov.br/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public CadastrarLaudoSaida cadastrarLaudoDENATRAN(CadastrarLaudoEntrada laudo, int codECV, int codVistoriador) {
            // The array order must follow the method's parameter order, because Invoke maps the
            // values to the wrapped request elements by position.
            object[] results = this.Invoke("cadastrarLaudoDENATRAN", new object[] {laudo, codECV, codVistoriador});
            // Only the return value is read, since the operation declares no out parameters.
            return ((CadastrarLaudoSaida)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://denatran.serpro.gov.br/consultarVeiculo", RequestNamespace="http://denatran.serpro.gov.br/", ResponseNamespace="http://denatran.serpro.gov.br/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Veiculo consultarVeiculo(int codigoDenatran, int codigoVistoriador, string placa, string numeroRenavam) {
            // The plate and numeroRenavam are sent as strings, so any leading zeros are kept,
            // while the two codes are sent as integers.
            object[] results = this.Invoke("consultarVeiculo", new object[] {codigoDenatran, codigoVistoriador, placa, numeroRenavam});
            return ((Veiculo)(results[0]));
        }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class ECVEntrada {
        public int CodECV { get; set; }
        public int CodUGC { get; set; }
        public string SenhaUGC { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class CondicaoEntrada {
        public int CodGrupoVistoria { get; set; }
        public int CodItemVistoria { get; set; }
        /// <summary>
        /// The three codes are serialized as integer elements, and int has no null, so any code
        /// left unset is sent as 0.
        /// </summary>
        public int CodCondicaoVistoria { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class CondicaoSaida {
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class CadastrarLaudoSaida {
        /// <summary>
        /// CodRetorno is an int, so if the element is absent it deserializes as 0.
        /// </summary>
        public int CodRetorno { get; set; }
        /// <summary>
        /// Laudo is null when the response carries no Laudo element.
        /// </summary>
        public LaudoSaida Laudo { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace="http://denatran4.serpro.gov.br/")]
    public partial class LaudoSaida {
        /// <summary>
        /// NumeroLaudo is a long so that numbers beyond the int range fit, and the check digit is
        /// kept as a separate field rather than appended to it.
        /// </summary>
        public long NumeroLaudo { get; set; }
        /// <summary>
        /// DigitoVerificador is an int, so a value of 0 cannot be told apart from an absent
        /// element.
        /// </summary>
        public int DigitoVerificador { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// With base64Binary, the serializer decodes the element text into bytes on read and
        /// encodes the bytes on write.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] Laudo { get; set; }
    }

    public partial class cadastrarLaudoDENATRANCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// This constructor, like the one in each args class below, forwards only error,
        /// cancellation and state, and the class has no Result property to read.
        /// </summary>
        internal cadastrarLaudoDENATRANCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getECVsCompletedEventArgs : AsyncCompletedEventArgs {
        internal getECVsCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getTiposCompletedEventArgs : AsyncCompletedEventArgs {
        internal getTiposCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getMarcaModeloCompletedEventArgs : AsyncCompletedEventArgs {
        internal getMarcaModeloCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getEspecieCompletedEventArgs : AsyncCompletedEventArgs {
        internal getEspecieCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getCarroceriaCompletedEventArgs : AsyncCompletedEventArgs {
        internal getCarroceriaCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getCombustivelCompletedEventArgs : AsyncCompletedEventArgs {
        internal getCombustivelCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class getCorVeiculoCompletedEventArgs : AsyncCompletedEventArgs {
        internal getCorVeiculoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class consultarVeiculoCompletedEventArgs : AsyncCompletedEventArgs {
        internal consultarVeiculoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class consultarVeiculoMObileCompletedEventArgs : AsyncCompletedEventArgs {
        internal consultarVeiculoMObileCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class chekNaoConformidadesBloqueiosCompletedEventArgs : AsyncCompletedEventArgs {
        internal chekNaoConformidadesBloqueiosCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class cancelarLaudoTransferenciaCompletedEventArgs : AsyncCompletedEventArgs {
        internal cancelarLaudoTransferenciaCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class ConsultarUltimoLaudoCompletedEventArgs : AsyncCompletedEventArgs {
        internal ConsultarUltimoLaudoCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    public partial class ConsultarLaudoVistoriaCompletedEventArgs : AsyncCompletedEventArgs {
        internal ConsultarLaudoVistoriaCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
