/*
 * Extends Resultado with the list of GruposItensVistoria that roots the checklist tree.
 */
using System.Collections.Generic;

namespace LANREDOR.PRODESP
{
    public class CheckListProdesp : Resultado
    {
        public List<GruposItensVistoria> GruposItensVistorias { get; set; }
    }
}
