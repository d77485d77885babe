/*
 * Has the same members as Documentos, but validity and registration date are DateTime, so an unset
 * one reads DateTime.MinValue and moving data between the two needs parsing or formatting.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class DocumentosVistoriador : Resultado
    {
        public Int64 documento_id { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 usuario_id { get; set; }
        public String documento_nome { get; set; }
        public DateTime documento_validade { get; set; }
        public String documento_documento { get; set; }
        public Boolean documento_status { get; set; }
        public DateTime documento_dataCadastro { get; set; }
    }
}
