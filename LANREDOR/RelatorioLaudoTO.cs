/*
 * A report row for one laudoTO with no Resultado base. It holds the status and flags, user, placa
 * and chassi, owner name, the tipoVistoriaTO name and description, analysis fields, service order
 * ids, project, boleto value and vistoriador_id.
 */
using System;

namespace LANREDOR
{
    public class RelatorioLaudoTO
    {
        public long laudoTO_id { get; set; }
        public string laudoTO_status { get; set; }
        public long usuario_id { get; set; }
        public string usuario_nome { get; set; }
        public bool laudoTO_aprovado { get; set; }
        public bool laudoTO_autenticado { get; set; }
        public DateTime laudoTO_dataCadastro { get; set; }
        public string veiculo_placa { get; set; }
        public string veiculo_chassi { get; set; }
        public string proprietario_nomeRazao { get; set; }
        public string tipoVistoriaTO_nome { get; set; }
        public string tipoVistoriaTO_descricao { get; set; }
        public int laudoSISCSV_mobile { get; set; }
        public string analise_observacao { get; set; }
        public int laudo_analise { get; set; }
        /// <summary>
        /// The rear photo exists both as bytes and as the string foto_traseira64, and nothing here
        /// keeps the two in step.
        /// </summary>
        public byte[] foto_traseira { get; set; }
        public string foto_traseira64 { get; set; }
        public long tipoLaudo_id { get; set; }
        public long ordemServico_id { get; set; }
        public long ordemServico_codigo { get; set; }
        /// <summary>
        /// projeto_id is an int here but a long in most other records, so values beyond the int
        /// range will not fit.
        /// </summary>
        public int projeto_id { get; set; }
        public decimal laudoTO_valorBoleto { get; set; }
        public long vistoriador_id { get; set; }
    }
}
