/*
 * The id and description of a TipoUsuario, without the Resultado fields.
 */
namespace LANREDOR
{
    public class TipoUsuario
    {
        public long tipoUsuario_id { get; set; }
        public string tipoUsuario_descricao { get; set; }
    }
}
