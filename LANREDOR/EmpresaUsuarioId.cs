/*
 * Pair of a company id and a user id, with no Resultado base.
 */
using System;

namespace LANREDOR
{
    public class EmpresaUsuarioId
    {
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
    }
}
