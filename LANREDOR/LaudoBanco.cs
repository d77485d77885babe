/*
 * A flat row for one laudo. It holds ids for the company, owner, vehicle, both users, project,
 * service order and LocaisPermitidos entry, along with the collected chassi and motor text,
 * several flags, dates, the PDF and boleto data. The base class Resultado adds a numeric code and
 * a description. Value fields that are never set default to 0, false or DateTime.MinValue, so a
 * zero id looks the same as a missing one.
 */
using System;

namespace LANREDOR
{
    public class LaudoBanco:Resultado
    {
        public long laudo_id { get; set; }
        public long tipoVistoriaTO_id { get; set; }
        public long empresa_id { get; set; }
        public long proprietario_id { get; set; }
        public long veiculo_id { get; set; }
        public long usuario_id { get; set; }
        public long usuario_idVistoriador { get; set; }
        public long tipoLaudo_id { get; set; }
        public long projeto_id { get; set; }
        public string laudo_chassiColetado { get; set; }
        public string laudo_motorColetado { get; set; }
        public bool laudo_plaqueta { get; set; }
        public bool laudo_dificilAcesso { get; set; }
        public bool laudo_recall { get; set; }
        public string laudo_situacaoChassi { get; set; }
        public string laudo_origemChassi { get; set; }
        public string laudo_situacaoMotor { get; set; }
        /// <summary>
        /// laudo_dataVistoria and laudo_dataValidade are DateTime, but laudo_dataInicio further
        /// down is a string, so each one is parsed and formatted in its own way.
        /// </summary>
        public DateTime laudo_dataVistoria { get; set; }
        public DateTime laudo_dataValidade { get; set; }
        public string laudo_lacre { get; set; }
        public string laudo_observacao { get; set; }
        public string laudo_status { get; set; }
        public bool laudo_aprovado { get; set; }
        public bool laudo_autenticado { get; set; }
        /// <summary>
        /// laudo_pdf and laudo_pathPdf are independent here, and either one can be filled without
        /// the other.
        /// </summary>
        public byte[] laudo_pdf { get; set; }
        public string laudo_pathPdf { get; set; }
        public string laudo_numeroSISCSV { get; set; }
        public DateTime laudo_dataCadastro { get; set; }
        public int laudoSISCSV_mobile { get; set; }
        /// <summary>
        /// Keeps the spelling of TipoPlacaInutilizada.tipoPlacaInutulizada_id.
        /// </summary>
        public long tipoPlacaInutulizada_id { get; set; }
        public string laudoTO_serialPlacaDianteira { get; set; }
        public string laudoTO_serialPlacaTraseira { get; set; }
        public string laudo_numeroBoleto { get; set; }
        /// <summary>
        /// The boleto value is a string, not a decimal, so it has to be parsed before any
        /// arithmetic.
        /// </summary>
        public string laudo_valorBoleto { get; set; }
        public int laudo_analise { get; set; }
        public long ordemServico_id { get; set; }
        public string laudo_dataInicio { get; set; }
        public long laudo_duracao { get; set; }
        public long localPermitido_id { get; set; }
    }
}
