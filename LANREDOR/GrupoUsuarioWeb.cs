/*
 * Web form of a user group on top of Resultado, with ugc_id, name, active flag, text date and
 * nested functionality groups, each holding its own items.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class GrupoUsuarioWeb : Resultado
    {
        public long grupoUsuario_id { get; set; }
        public long ugc_id { get; set; }
        public string grupoUsuario_nome { get; set; }
        public bool grupoUsuario_ativo { get; set; }
        public string grupoUsuario_dataCadastro { get; set; }
        public List<GrupoFuncionalidadeWeb> grupoFuncionalidades { get; set; }
    }
}
