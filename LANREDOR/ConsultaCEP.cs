/*
 * Serializable address returned for a postal code lookup, with state, city, district and street as
 * plain strings.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class ConsultaCEP
    {
        public String State { get; set; }
        public String City { get; set; }
        public String District { get; set; }
        public String Street { get; set; }
    }

}
