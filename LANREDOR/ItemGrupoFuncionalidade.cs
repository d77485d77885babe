/*
 * Has the same five members and types as ItemFuncionalidadeCadastrado, so values copy across one
 * to one.
 */
namespace LANREDOR
{
    public class ItemGrupoFuncionalidade
    {
        public long itemFuncionalidade_id { get; set; }
        public long grupoFuncionalidade_id { get; set; }
        public string itemFuncionalidade_codigo { get; set; }
        public string itemFuncionalidade_descricao { get; set; }
        public string itemFuncionalidade_info { get; set; }
    }
}
