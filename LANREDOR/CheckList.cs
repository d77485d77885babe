/*
 * Groups one GrupoItensVistoria with its items, each carrying its own conditions.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class CheckList
    {
        public GrupoItensVistoria grupo { get; set; }
        public List<ItemCheckList> itens { get; set; }
    }
}
