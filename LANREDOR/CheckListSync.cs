/*
 * Serializable bundle of three flat lists: inspection groups, inspection items and item
 * conditions. Unlike CheckList nothing is nested, so each CondicaoItem's group and item codes are
 * what link the lists together.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    [Serializable]
    public class CheckListSync
    {
        public List<GrupoItensVistoria> grupoItens { get; set; }
        public List<ItensVistoria> itensVistorias { get; set; }
        public List<CondicaoItem> condicaoItems { get; set; }
    }
}
