/*
 * Groups twelve string properties with no behaviour. Amounts such as valorTotal, valorPago and
 * valorMulta are text, so adding them concatenates; parse each one before summing.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class Licenciamento
    {
        public string anoReferencia { get; set; }
        public string dataValidade { get; set; }
        public string dataVencimento { get; set; }
        public string valorOriginal { get; set; }
        public string valorPago { get; set; }
        public string valorTotal { get; set; }
        public string quitado { get; set; }
        public string isento { get; set; }
        public string valorMulta { get; set; }
        public string valorMora { get; set; }
        public string valorOutros { get; set; }
        public string valorDiferenca { get; set; }
    }
}
