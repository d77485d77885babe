/*
 * Web form of a functionality group on top of Resultado, with a ugc_id, a name and its items.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class GrupoFuncionalidadeWeb : Resultado
    {
        public long grupoFuncionalidade_id { get; set; }
        public long ugc_id { get; set; }
        public string grupoFuncionalidade_nome { get; set; }
        public List<ItemFuncionalidadeWeb> itemFuncionalidades { get; set; }
    }
}
