/*
 * Holds the ResumoFormaPagamento list, which stays null until it is assigned.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class ResumoPagamento : Resultado
    {
        public List<ResumoFormaPagamento> resumoFormaPagamentos { get; set; }
    }
}
