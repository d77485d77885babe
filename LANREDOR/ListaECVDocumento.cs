/*
 * A per-company row with an id, a long cnpj, the name, an active flag and an int document count,
 * and no Resultado base.
 */
namespace LANREDOR
{
    public class ListaECVDocumento
    {
        public long empresa_id { get; set; }
        public long empresa_cnpj { get; set; }
        public string empresa_razao { get; set; }
        public bool empresa_ativa { get; set; }
        public int qtd_documentos { get; set; }
    }
}
