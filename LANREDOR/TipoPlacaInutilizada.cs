/*
 * A serializable lookup of id, code and description; LaudoBanco stores the id under the same
 * tipoPlacaInutulizada_id name.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class TipoPlacaInutilizada
    {
        public long tipoPlacaInutulizada_id { get; set; }
        public long tipoPlacaInutulizada_codigo { get; set; }
        public string tipoPlacaInutulizada_descricao { get; set; }
    }
}
