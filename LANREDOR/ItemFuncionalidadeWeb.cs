/*
 * Web form of a functionality item on top of Resultado, with ugc_id, group id and a name.
 */
namespace LANREDOR
{
    public class ItemFuncionalidadeWeb : Resultado
    {
        public long itemFuncionalidade_id { get; set; }
        public long ugc_id { get; set; }
        public long grupoFuncionalidade_id { get; set; }
        public string itemFuncionalidade_nome { get; set; }
    }
}
