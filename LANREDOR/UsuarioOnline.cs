/*
 * Records a usuario_id with its own id and a string usuarioOnline_dataCadastro.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class UsuarioOnline : Resultado
    {
        public long usuarioOnline_id { get; set; }
        public long usuario_id { get; set; }
        public string usuarioOnline_dataCadastro { get; set; }
    }
}
