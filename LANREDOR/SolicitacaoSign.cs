/*
 * A serializable SolicitacaoSign row that links empresa_id and usuario_id to a situacao string and
 * a string date.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class SolicitacaoSign : Resultado
    {
        public long solicitacaoSign_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public string solicitacaoSign_situacao { get; set; }
        public string solicitacaoSign_dataCadastro { get; set; }
    }
}
