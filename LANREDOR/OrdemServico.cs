/*
 * A serializable service order row. It holds ids for the company, user, laudo type, project,
 * vistoriador, owner, vehicle and captador, plus its own code, status and number. Placa, chassi
 * and uf are copied onto the order as strings, and renavam as a long, next to veiculo_id. Its
 * dates are strings, so sorting or comparing them depends on how the text is formatted.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class OrdemServico : Resultado
    {
        public long ordemServico_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public long tipoLaudo_id { get; set; }
        public long projeto_id { get; set; }
        public long vistoriador_id { get; set; }
        public long proprietario_id { get; set; }
        public long veiculo_id { get; set; }
        public long ordemServico_codigo { get; set; }
        public string ordemServico_condutor { get; set; }
        public string ordemServico_status { get; set; }
        public string ordemServico_dataCadastro { get; set; }
        public long ordemServico_numeroLaudo { get; set; }
        public long ordemServico_anoProcesso { get; set; }
        /// <summary>
        /// ordemServico_nf and ordemServico_numeroNF are two separate string properties.
        /// </summary>
        public string ordemServico_nf { get; set; }
        public string ordemServico_placa { get; set; }
        public string ordemServico_chassi { get; set; }
        public long ordemServico_renavam { get; set; }
        public string ordemServico_uf { get; set; }
        public long captador_id { get; set; }
        public string ordemServico_numeroNF { get; set; }
        public string ordemServico_dataEmissao { get; set; }
    }
}
