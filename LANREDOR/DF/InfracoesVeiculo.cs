/*
 * Holds one record as sixty-eight string properties plus a single Boleto reference, with no
 * methods, validation or conversion, so every value stays exactly as assigned. Flags, dates,
 * speeds and amounts all live here as raw text, and any caller that sorts, compares or totals them
 * has to parse them itself.
 */
using LANREDOR.DF.NEW;
using System.Web;

namespace LANREDOR.DF
{
    /// <summary>
    /// No constructor is declared, so a new instance starts with every member null. A field that
    /// was never filled reads as null, not as an empty string.
    /// </summary>
    public class InfracoesVeiculo
    {
        public string chassi { get; set; }
        public string numeroAuto { get; set; }
        public string numeroSequencial { get; set; }
        public string codigoOrgaoAutuador { get; set; }
        public string orgaoAutuador { get; set; }
        public string siglaOrgaoAutuador { get; set; }
        public string codSituacao { get; set; }
        public string descSituacao { get; set; }
        public string codSitBordero { get; set; }
        public string descSitBordero { get; set; }
        /// <summary>
        /// Dates and times such as dataCometimento and horaInfracao are text. Sorting them as
        /// strings gives chronological order only when the text is written year first.
        /// </summary>
        public string dataCometimento { get; set; }
        public string emiteBordero { get; set; }
        public string parcelada { get; set; }
        public string pontua { get; set; }
        public string sobJudice { get; set; }
        public string recursoJari { get; set; }
        public string efeitoSuspensivo { get; set; }
        public string emAutuacao { get; set; }
        public string dataNotificacao { get; set; }
        public string dataNotificacaoAutuacao { get; set; }
        public string dataLimiteDefesaPrevia { get; set; }
        public string dataInfracao { get; set; }
        public string horaInfracao { get; set; }
        public string dataVencimento { get; set; }
        public string vencida { get; set; }
        public string radar { get; set; }
        /// <summary>
        /// Speeds compare wrongly as strings: ordinally "80" ranks above "120" because '8' &gt;
        /// '1'. Parse them before comparing velocAferida with velocPermitida.
        /// </summary>
        public string velocPermitida { get; set; }
        public string velocAferida { get; set; }
        public string velocVia { get; set; }
        public string tipoDoc { get; set; }
        public string numDoc { get; set; }
        public string ufDocInfrator { get; set; }
        public string cpfCondutor { get; set; }
        public string cpfCgcInfrator { get; set; }
        public string nomeInfrator { get; set; }
        public string dtMunicipio { get; set; }
        public string municipio { get; set; }
        public string nomeMunicipioLocalInfracao { get; set; }
        public string nomeMunicipioLocal { get; set; }
        public string ufLocal { get; set; }
        public string codigoLocal { get; set; }
        public string localMulta { get; set; }
        public string observacao { get; set; }
        public string penalidade { get; set; }
        /// <summary>
        /// Amounts behave the same way: "95.00" ranks above "195.23". With valorDesconto as
        /// "10.00", valor + valorDesconto concatenates to "195.2310.00" instead of adding.
        /// </summary>
        public string valor { get; set; }
        public string valorDesconto { get; set; }
        public string valorCorrigido { get; set; }
        public string codInfracao { get; set; }
        public string desdInfracao { get; set; }
        public string regulamento { get; set; }
        public string descricaoInfracao { get; set; }
        public string tipoInfracao { get; set; }
        public string responsavelInfracao { get; set; }
        public string descricaoResumoInfracao { get; set; }
        public string grupoInfracao { get; set; }
        public string pontosInfracao { get; set; }
        public string autoPRF { get; set; }
        public string emCobranca { get; set; }
        public string emDividaAtiva { get; set; }
        /// <summary>
        /// codigoRenainf and codRenainf are independent properties; assigning one leaves the other
        /// untouched.
        /// </summary>
        public string codigoRenainf { get; set; }
        public string codOrgaoDenatran { get; set; }
        public string descOrgaoDenatran { get; set; }
        public string placa { get; set; }
        public string diferenca { get; set; }
        public string placaUf { get; set; }
        public string codRenainf { get; set; }
        public string codInfraest { get; set; }
        public string parcCart { get; set; }
        /// <summary>
        /// The one non-string member is a nested object that stays null until assigned, so reading
        /// through boleto needs a null check.
        /// </summary>
        public Boleto boleto { get; set; }



    }
}
