/*
 * Models a lookup result that extends Resultado, with most totals kept as strings next to the
 * detail lists of the same topic. Nothing here sums a list into its total or derives temDebito and
 * completo, so whoever fills the object sets each one. The debitosIpva branch is nested in
 * DebitosIpva and carries its own ErrorMessage, so it can report a failure separately from the
 * outer codigo and mensagem.
 */
using System.Collections.Generic;
using System.Web.Services;

namespace LANREDOR.DF
{
    public class Debito : Resultado
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
        public string validacoes { get; set; }
        /// <summary>
        /// Independent of the licenciamento list, so a caller filling both must keep them
        /// consistent.
        /// </summary>
        public string totalLicenciamento { get; set; }
        public List<Licenciamento> licenciamento { get; set; }
        public string totalLicensaUtilizacaoAnual { get; set; }
        public string licensaUtilizacaoAnual { get; set; }
        public string totalDpvat { get; set; }
        public string seguroObrigatorio { get; set; }
        public List<ServicosDetran> servicosDetran { get; set; }
        public string totalServicosDetran { get; set; }
        public List<ParcelamentoDeServicosEmAberto> parcelamentoDeServicosEmAberto { get; set; }
        public string totalValorParcelamentoDeServicosEmAberto { get; set; }
        public string totalValorDevidoParcelamentoDeServicosEmAberto { get; set; }
        /// <summary>
        /// Set by whoever fills the object; it is not computed from the lists or the totals.
        /// </summary>
        public bool temDebito { get; set; }
        public List<InfracoesVeiculo> infracoesVeiculo { get; set; }
        public ResumoInfracoes resumoInfracoes { get; set; }
        public ResumoInfracoesDer resumoInfracoesDer { get; set; }
        public DebitosIpva debitosIpva { get; set; }
        /// <summary>
        /// Defaults to false, so a result is incomplete unless a caller sets it.
        /// </summary>
        public bool completo { get; set; }
        public List<StatusEndpoints> statusEndpoints { get; set; }
    }

    /// <summary>
    /// Groups a list, two string fields and an ErrorMessage, so this branch can fail while the rest
    /// of Debito still holds data.
    /// </summary>
    public class DebitosIpva
    {
        public List<DebitosIPVAS> debitosIPVA { get; set; }
        public string boletoIPVA { get; set; }
        public ErrorMessage errorMessage { get; set; }
        public string boletoBase64 { get; set; }
    }

    public class DebitosIPVAS
    {
    }

    /// <summary>
    /// Same codigo and mensagem pair as the top of Debito, but as its own type so it can sit inside
    /// DebitosIpva.
    /// </summary>
    public class ErrorMessage
    {
        public string codigo { get; set; }
        public string mensagem { get; set; }
    }
}
