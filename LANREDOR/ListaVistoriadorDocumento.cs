/*
 * A per-user row that pairs the user id, name and long cpf with the company name and long cnpj,
 * plus an int document count.
 */
namespace LANREDOR
{
    public class ListaVistoriadorDocumento
    {
        public long usuario_id { get; set; }
        public string empresa_razao { get; set; }
        public long empresa_cnpj { get; set; }
        public string usuario_nome { get; set; }
        public long usuario_cpf { get; set; }
        public int qtd_documentos { get; set; }
    }
}
