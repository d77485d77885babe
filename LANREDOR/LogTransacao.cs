/*
 * A serializable log row that links tipoLog_id and usuario_id to a description and a string date,
 * plus the laudo type and number as longs.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class LogTransacao : Resultado
    {
        public long logTransacao_id { get; set; }
        public long tipoLog_id { get; set; }
        public long usuario_id { get; set; }
        public string logTransacao_descricao { get; set; }
        public string logTransacao_dataCadastro { get; set; }
        public long tipolaudo { get; set; }
        public long numeroLaudo { get; set; }
    }
    
}
