/*
 * One inspection item paired with the conditions that may be chosen for it.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class ItemCheckList
    {
        public ItensVistoria item { get; set; }
        public List<CondicaoItem> condicoes { get; set; }
    }
}
