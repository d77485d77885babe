/*
 * Wrapper that holds a list of registered functionality groups.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class GrupoItemFuncionalidade
    {
        public List<GrupoFuncionalidadeCadastrado> grupos { get; set; }
    }
}
