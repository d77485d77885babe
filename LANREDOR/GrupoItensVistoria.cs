/*
 * Serializable inspection group with a row id, a separate code that conditions and classification
 * links refer to, a description, an active flag and a text date.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class GrupoItensVistoria
    {
        public Int64 grupoItensVistoria_id { get; set; }
        public Int64 grupoItensVistoria_codigo { get; set; }
        public String grupoItensVistoria_descricao { get; set; }
        public Boolean grupoItensVistoria_ativo { get; set; }
        public String grupoItensVistoria_dataCadastro { get; set; }
    }
}
