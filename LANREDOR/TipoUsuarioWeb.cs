/*
 * Extends the TipoUsuario fields with a long tipousuario_tipo and the Resultado code and
 * description.
 */
namespace LANREDOR
{
    public class TipoUsuarioWeb : Resultado
    {
        public long tipoUsuario_id { get; set; }
        public string tipoUsuario_descricao { get; set; }
        public long tipousuario_tipo { get; set; }
    }
}
