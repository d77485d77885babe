/*
 * Joins a usuario_id to an empresa_id under its own usuarioEcv_id.
 */
namespace LANREDOR
{
    public class UsuarioECVWeb : Resultado
    {
        public long usuarioEcv_id { get; set; }
        public long usuario_id { get; set; }
        public long empresa_id { get; set; }

        /* VALORES REFERENTE AO RELACIONAMENTO */
        public string empresa_projeto { get; set; }
    }
}
