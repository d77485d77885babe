/*
 * Serializable condition for one inspection item, which it names by group code plus item code; it
 * adds its own code, a description, an active flag and a text date.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class CondicaoItem
    {
        public Int64 condicaoItem_id { get; set; }
        public Int64 grupoItensVistoria_codigo { get; set; }
        public Int64 itensVistoria_codigo { get; set; }
        public Int64 condicaoItem_codigo { get; set; }
        public String condicaoItem_descricao { get; set; }
        public Boolean condicaoItem_ativo { get; set; }
        public String condicaoItem_dataCadastro { get; set; }
    }
}
