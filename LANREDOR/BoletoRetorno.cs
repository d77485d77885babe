/*
 * Small serializable reply, based on Resultado, that pairs a laudo id with an integer mobile
 * field.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class BoletoRetorno : Resultado
    {
        public Int64 laudo_id { get; set; }
        public Int32 laudo_mobile { get; set; }
    }
}
