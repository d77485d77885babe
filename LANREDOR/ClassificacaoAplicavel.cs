/*
 * Link row saying that an inspection item, named by group code and item code, applies to a given
 * vehicle classification code.
 */
using System;

namespace LANREDOR
{
    public class ClassificacaoAplicavel
    {
        public Int64 classificacaoAplicavel_id { get; set; }
        public Int64 classificacaoVeiculo_codigo { get; set; }
        public Int64 grupoItensVistoria_codigo { get; set; }
        public Int64 itensVistoria_codigo { get; set; }
    }
}
