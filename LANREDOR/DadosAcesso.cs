/*
 * Access request data on top of Resultado: company cnpj, MAC address, network text, an integer
 * permitido value and the request id.
 */
using System;

namespace LANREDOR
{
   public class DadosAcesso : Resultado
    {
        public String cnpj { get; set; }
        public String macAddress { get; set; }
        public String netWorking { get; set; }
        public Int32 permitido { get; set; }
        public Int64 solicitacao_id { get; set; }

    }
}
