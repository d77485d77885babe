/*
 * A plain record for one ItensVistoria entry: its own id and code, the code of its group, a
 * description, an active flag and a date kept as a string.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class ItensVistoria
    {
        public long itensVistoria_id { get; set; }
        public long itensVistoria_codigo { get; set; }
        public long grupoItensVistoria_codigo { get; set; }
        public string itensVistoria_descricao { get; set; }
        public bool itensVistoria_ativo { get; set; }
        public string itensVistoria_dataCadastro { get; set; }
    }
}
