/*
 * Id-and-description pair for a user group, on top of Resultado.
 */
namespace LANREDOR
{
    public class GrupoUsuario : Resultado
    {
        public long grupoUsuario_id { get; set; }
        public string grupoUsuario_Descricao { get; set; }
    }
}
