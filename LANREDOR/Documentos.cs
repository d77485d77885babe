/*
 * Serializable document record for a user and company on top of Resultado; the document, its
 * validity and its registration date are all held as strings.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class Documentos : Resultado
    {
        public Int64 documento_id { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
        public String documento_nome { get; set; }
        public String documento_documento { get; set; }
        public String documento_validade { get; set; }
        public bool documento_status { get; set; }
        public String documento_dataCadastro { get; set; }
    }
}
