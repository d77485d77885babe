/*
 * A serializable service order report row built on Resultado. It holds ids and code, the NF number
 * and emission date as strings, company name, user, owner, placa, a servico string, status,
 * formaPagamento text, the pagamento_ativo flag, captador and a decimal valorPago. Its fields and
 * base class differ from RelatorioOrdeServico, so the two are not interchangeable.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class RelatorioOrdemServico : Resultado
    {
        public long ordemServico_id { get; set; }
        public long ordemServico_codigo { get; set; }
        public string ordemServico_numeroNF { get; set; }
        public string ordemServico_dataEmissao { get; set; }
        public long empresa_id { get; set; }
        public string empresa_nomeFantasia { get; set; }
        public string usuario_nome { get; set; }
        public string proprietario_nomeRazao { get; set; }
        public string veiculo_placa { get; set; }
        public string servico { get; set; }
        public string ordemServico_dataCadastro { get; set; }
        public string ordemServico_status { get; set; }
        public string formaPagamento { get; set; }
        public bool pagamento_ativo { get; set; }
        public string captador_nome { get; set; }
        public decimal valorPago { get; set; }
    }
}
