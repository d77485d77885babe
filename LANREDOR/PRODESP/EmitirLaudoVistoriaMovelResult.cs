/*
 * Has the same flag-and-Erro shape as AutorizacaoVistoriaResult, plus a PDFLaudo that holds one
 * Arquivo string.
 */
namespace LANREDOR.PRODESP
{
    public class EmitirLaudoVistoriaMovelResult
    {
        /// <summary>
        /// Stays null unless a caller assigns it, so code reading it must handle null.
        /// </summary>
        public PDFLaudo PDFLaudo { get; set; }

        public bool maxTentativasEnvioErroSpecified { get; set; }

        public bool retificacaoSpecified { get; set; }

        public bool bloqueadoAutomaticamenteSpecified { get; set; }

        public bool Sucesso { get; set; }

        public bool SucessoSpecified { get; set; }

        public Erro Erro { get; set; }
    }
}
