/*
 * A per-vistoriador report row for one empresa. Every count and per_ value, from total through
 * per_aplicativo, is a string, so any percentage math or rounding must happen before the value is
 * set.
 */
namespace LANREDOR
{
    public class RelatorioLaudoVistoriador:Resultado
    {
        public string empresa { get; set; }
        public string vistoriador { get; set; }
        public string total { get; set; }
        public string conforme { get; set; }
        public string per_conforme { get; set; }
        public string nao_conforme { get; set; }
        public string per_nao_conforme { get; set; }
        public string cancelado { get; set; }
        public string per_cancelado { get; set; }

        public string movel { get; set; }
        public string retorno_fixa { get; set; }
        public string retorno_movel { get; set; }
        public string pc { get; set; }
        public string aplicativo { get; set; }
        public string per_aplicativo { get; set; }
    }
}
