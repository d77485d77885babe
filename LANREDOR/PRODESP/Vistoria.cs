/*
 * Holds Vistoriador, a DateTime DataVistoria, two longs, a bool and Observacoes; DataVistoria is
 * DateTime.MinValue if never set.
 */
using System;

namespace LANREDOR.PRODESP
{
    public class Vistoria
    {
        public string Vistoriador { get; set; }

        public DateTime DataVistoria { get; set; }

        public long Consulta { get; set; }

        public long Kilometragem { get; set; }

        public bool NumeracaoInacessivel { get; set; }

        public string Observacoes { get; set; }
    }
}
