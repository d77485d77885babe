/*
 * Registered functionality group with its id, its description and the list of items that belong to
 * it.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    public class GrupoFuncionalidadeCadastrado
    {
        public Int64 grupoFuncionalidade_id { get; set; }
        public String grupoFuncionalidade_descricao { get; set; }
        public List<ItemFuncionalidadeCadastrado> itens { get; set; }
    }
}
