/*
 * Link row on top of Resultado that joins a user group to a functionality item and its group.
 */
namespace LANREDOR
{
    public class ItemFuncionalidadeGrupoUsuario : Resultado
    {
        public long itemGrupoUsuario { get; set; }
        public long grupoUsuario_id { get; set; }
        public long grupoFuncionalidade_id { get; set; }
        public long itemFuncionalidade_id { get; set; }
    }
}
