/*
 * A flat report row for one emitted laudo. It holds vehicle text, ecv and empresa_id, the owner's
 * document, name, address and phone under the proprietatio prefix, dates, observacao, status,
 * boleto and valor_boleto, and tpLaudo, laudo_id and projeto_id as longs. Everything except
 * empresa_id, tpLaudo, laudo_id and projeto_id is text, so renavam, dates and the boleto value
 * need parsing before they can be used.
 */
namespace LANREDOR
{
    public class RelatorioLaudosEmitidosWeb : Resultado
    {
        public string mobile { get; set; }
        public string placa { get; set; }
        public string chassi { get; set; }
        public string renavam { get; set; }
        public string tipoVeiculo { get; set; }
        public string ecv { get; set; }
        public long empresa_id { get; set; }
        public string proprietatioDoc { get; set; }
        public string proprietatioNome { get; set; }
        public string proprietatioEndereco { get; set; }
        public string proprietatioNumero { get; set; }
        public string proprietatioBairro { get; set; }
        public string proprietatioMunicipio { get; set; }
        public string proprietatioUF { get; set; }
        public string proprietatioTelefone { get; set; }
        public string dataCadastro { get; set; }
        public string observacao { get; set; }
        public string status { get; set; }
        public string boleto { get; set; }
        public string valor_boleto { get; set; }
        public string dataVistoria { get; set; }
        public string dataInicio { get; set; }
        public long tpLaudo { get; set; }
        public long laudo_id { get; set; }
        public long projeto_id { get; set; }
    }
}
