/*
 * A serializable service order report row with no Resultado base. It holds ids, the code,
 * condutor, status and date, owner name and long doc, placa, MarcaModelo description, services as
 * one string, project, captador, a decimal servicoOs_valorCobrado and vistoriador_id. It is a
 * different class from RelatorioOrdemServico despite the similar name.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class RelatorioOrdeServico
    {
        public long ordemServico_id { get; set; }
        public long empresa_id { get; set; }
        public long ordemServico_codigo { get; set; }
        public string ordemServico_condutor { get; set; }
        public string ordemServico_status { get; set; }
        public string ordemServico_dataCadastro { get; set; }
        public string proprietario_nomeRazao { get; set; }
        public long proprietario_doc { get; set; }
        public string veiculo_placa { get; set; }
        public string marcaModelo_descricao { get; set; }
        public string servicos { get; set; }
        public long projeto_id { get; set; }
        public string captador_nome { get; set; }
        public decimal servicoOs_valorCobrado { get; set; }
        public long vistoriador_id { get; set; }
    }
}
