/*
 * A serializable service line on an order: the order and tipoVistoriaTO ids with decimal discount
 * and charged values.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class ServicoOs
    {
        public long servicoOs_id { get; set; }
        public long ordemServico_id { get; set; }
        public long tipoVistoriaTO_id { get; set; }
        public decimal servicoOs_valorDesconto { get; set; }
        public decimal servicoOs_valorCobrado { get; set; }
    }
}
