/*
 * Serializable lookup row that maps a numeric error code to its description, alongside its own id.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class CodigoErroDENATRAN
    {
        public Int64 codigoErroDENATRAN_id { get; set; }
        public Int64 codigoErroDENATRAN_codigo { get; set; }
        public String codigoErroDENATRAN_descricao { get; set; }
    }
}
