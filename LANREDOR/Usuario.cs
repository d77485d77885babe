/*
 * A user record that extends Resultado, with numeric ids, login data, images as strings or bytes,
 * and a list of BiometriaUsuario in digitais.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class Usuario : Resultado
    {
        public long usuario_id { get; set; }
        public long empresa_id { get; set; }
        public long tipoUsuario_id { get; set; }
        public long grupoUsuario_id { get; set; }
        /// <summary>
        /// A long, so a leading zero is dropped, for example 01234 becomes 1234, and it must be
        /// padded again on display.
        /// </summary>
        public long usuario_cpf { get; set; }
        public string usuario_nome { get; set; }
        public long usuario_codigoDenatran { get; set; }
        public string usuario_login { get; set; }
        public string usuario_senha { get; set; }
        public string usuario_email { get; set; }
        public bool usuario_ativo { get; set; }
        public string usuario_assinatura { get; set; }
        public string usuario_fotoPerfil { get; set; }
        public byte[] usuario_face { get; set; }
        public List<BiometriaUsuario> digitais { get; set; }
        /// <summary>
        /// Both permission flags default to false when they are never set.
        /// </summary>
        public bool usuario_podecancelar { get; set; }
        public bool usuario_podereenviar { get; set; }
    }
}
