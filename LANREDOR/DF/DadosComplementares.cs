/*
 * Holds extra record data as strings and a list of ItensReprovacao, so flags, numbers and dates
 * all stay text.
 */
using System.Collections.Generic;
using System.Web.Services;

namespace LANREDOR.DF
{
    public class DadosComplementares
    {
        public string cnpjCredenciada { get; set; }
        public List<ItensReprovacao> itensReprovacao { get; set; }
        public string km { get; set; }
        public string motivoReprovacao { get; set; }
        public string municipioCredenciada { get; set; }
        public string numeroCredenciamento { get; set; }
        /// <summary>
        /// Text rather than bool, so callers must compare its contents.
        /// </summary>
        public string reprovado { get; set; }
        public string validadeLaudo { get; set; }
        public string ufCredenciada { get; set; }
    }
}
