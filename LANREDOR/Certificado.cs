/*
 * Stored certificate for a user: raw document bytes, a name, a numeric status and two DateTime
 * values for registration and validity.
 */
using System;

namespace LANREDOR
{
   public class Certificado
    {
        public DateTime certificado_dataCadastro { get; set; }
        public byte[] certificado_documento { get; set; }
        public Int64 certificado_id { get; set; }
        public String certificado_nome { get; set; }
        public DateTime certificado_validade { get; set; }
        public Int64 ceritifcado_status { get; set; }
        public Int64 usuario_id { get; set; }
    }
}
