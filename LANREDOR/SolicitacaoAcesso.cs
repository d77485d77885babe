/*
 * An access request row for one company. It holds the id, long cnpj and name, the mac, networking
 * and ip strings, a status, a token, and creation and modification dates as strings.
 */
namespace LANREDOR
{
    public class SolicitacaoAcesso : Resultado
    {
        public long solicitacaoAcesso_id { get; set; }
        public long empresa_id { get; set; }
        public long empresa_cnpj { get; set; }
        public string empresa_razao { get; set; }
        public string solicitacaoAcesso_mac { get; set; }
        public string solicitacaoAcesso_networking { get; set; }
        public string solicitacaoAcesso_ip { get; set; }
        public string solicitacaoAcesso_status { get; set; }
        public string solicitacaoAcesso_token { get; set; }
        public string solicitacaoAcesso_dataCadastro { get; set; }
        public string solicitacaoAcesso_dataModificacao { get; set; }
    }
}
