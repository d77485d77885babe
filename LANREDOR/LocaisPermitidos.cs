/*
 * A serializable LocaisPermitidos entry. It holds the address and a latitude and longitude kept as
 * strings, so the coordinates must be parsed before any math. It also has an active flag and a
 * DateTime registration date.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class LocaisPermitidos : Resultado
    {
        public long localPermitido_id { get; set; }
        public string localPermitido_endereco { get; set; }
        public string localPermitido_latitude { get; set; }
        public string localPermitido_longitude { get; set; }
        public bool localPermitido_ativo { get; set; }
        public DateTime localPermitido_dataCadastro { get; set; }
    }
}
