/*
 * The top checklist level: a group Codigo and Descricao with its list of ItensVistoria, each of
 * which also extends Resultado.
 */
using System.Collections.Generic;

namespace LANREDOR.PRODESP
{
    public class GruposItensVistoria : Resultado
    {
        public long Codigo { get; set; }

        public string Descricao { get; set; }

        public List<ItensVistoria> ItensVistoria { get; set; }      
    }
}
