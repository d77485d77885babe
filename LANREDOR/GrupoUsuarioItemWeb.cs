/*
 * Link row on top of Resultado that joins a user group to one functionality item and that item's
 * group.
 */
namespace LANREDOR
{
    public class GrupoUsuarioItemWeb : Resultado
    {
        public long grupoUsuarioItem_id { get; set; }
        public long grupoUsuario_id { get; set; }
        public long grupoFuncionalidade_id { get; set; }
        public long itemFuncionalidade_id { get; set; }
    }
}
