/*
 * Registered functionality item with its id, its group's id, a text code, a description and an
 * info text.
 */
using System;

namespace LANREDOR
{
    public class ItemFuncionalidadeCadastrado
    {
        public Int64 itemFuncionalidade_id { get; set; }
        public Int64 grupoFuncionalidade_id { get; set; }
        public String itemFuncionalidade_codigo { get; set; }
        public String itemFuncionalidade_descricao { get; set; }
        public String itemFuncionalidade_info { get; set; }
    }
}
