/*
 * Holds twenty-five string properties: every property name of ResumoInfracoes plus qtdTotal,
 * valorDevidoTotal, valorDevidoVencidas and valorDevidoAVencer. A name-based copy from this class
 * into ResumoInfracoes fills all of its fields; the reverse leaves those four extras null.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class ResumoInfracoesDer
    {
        public string valorTotal { get; set; }
        /// <summary>
        /// The valorDevido fields stand beside the matching valor fields as separate text, and
        /// nothing here ties one to the other.
        /// </summary>
        public string valorDevidoTotal { get; set; }
        /// <summary>
        /// qtdTotal is independent of the per-group qtd fields. Parsing "3" and "2" gives 5, while
        /// string concatenation gives "32".
        /// </summary>
        public string qtdTotal { get; set; }
        public string valorVencidas { get; set; }
        public string valorDevidoVencidas { get; set; }
        public string qtdVencidas { get; set; }
        public string qtdAVencer { get; set; }
        public string valorAVencer { get; set; }
        public string valorDevidoAVencer { get; set; }
        public string valorComDescontoAVencer { get; set; }
        public string qtdRecursoJari { get; set; }
        public string valorRecursoJari { get; set; }
        public string valorComDescontoRecursoJari { get; set; }
        public string qtdEfeitoSuspensivo { get; set; }
        public string valorEfeitoSuspensivo { get; set; }
        public string valorComDescontoEfeitoSuspensivo { get; set; }
        public string qtdSobJudice { get; set; }
        public string valorSobJudice { get; set; }
        public string valorComDescontoSobJudice { get; set; }
        public string qtdParceladas { get; set; }
        public string valorParceladas { get; set; }
        public string valorComDescontoParceladas { get; set; }
        public string qtdNA { get; set; }
        public string valorNA { get; set; }
        public string valorComDescontoNA { get; set; }
    }
}
