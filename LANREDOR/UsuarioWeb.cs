/*
 * Extends Resultado with user fields, display fields taken from other tables, and nested related
 * objects, so one instance can carry a whole view of a user. Dates, including admission and
 * dismissal, are strings, so their format depends on whoever fills them.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class UsuarioWeb : Resultado
    {
        public long usuario_id { get; set; }
        public long empresa_id { get; set; }
        /// <summary>
        /// Sits apart from tipoUsuario_id further down; both are longs, and nothing here keeps them
        /// equal.
        /// </summary>
        public long usuario_tipo { get; set; }
        public long grupoUsuario_id { get; set; }
        /// <summary>
        /// A long, so leading zeros are lost and must be padded back on display.
        /// </summary>
        public long usuario_cpf { get; set; }
        public string usuario_nome { get; set; }
        public string usuario_email { get; set; }
        public string usuario_telefone { get; set; }
        public string usuario_senha { get; set; }
        public string usuario_foto { get; set; }
        public bool usuario_ativo { get; set; }
        public string usuario_dataCadastro { get; set; }

        /* VALORES REFERENTE AOS JOINS */
        public string detran_razao { get; set; }
        public string empresaCredenciada_razao { get; set; }
        public long tipoUsuario_id { get; set; }
        public string tipoUsuario_descricao { get; set; }
        public string usuario_certificado { get; set; }
        public string usuario_senhaCertificado { get; set; }
        public string usuario_dataAdmissao { get; set; }
        public string usuario_dataDesligamento { get; set; }
        public string usuario_motivoSuspensao { get; set; }

        /* VALORES REFERENTE AO RELACIONAMENTO */
        public GrupoUsuarioWeb grupoUsuario { get; set; }
        /// <summary>
        /// Null until set, so callers must check it before iterating.
        /// </summary>
        public List<UsuarioECVWeb> usuarioECVWebs { get; set; }
    }
}
