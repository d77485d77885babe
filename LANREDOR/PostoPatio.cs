/*
 * A PostoPatio record with project and type ids, a code, names and a long doc. It also holds
 * address parts, a phone and coordinates as strings, an active flag and a string date.
 * Municipio_Codigo, Municipio_UF and Municipio_Nome copy the Municipio property names, so the
 * record carries the town data without holding a Municipio object.
 */
namespace LANREDOR
{
    public class PostoPatio : Resultado
    {
        public long postoPatio_id { get; set; }
        public long projeto_id { get; set; }
        public long tipoPostoPatio_id { get; set; }
        public long postoPatio_codigo { get; set; }
        public string postoPatio_razaoSocial { get; set; }
        public string postoPatio_fantasia { get; set; }
        public long postoPatio_doc { get; set; }
        public string postoPatio_cep { get; set; }
        public string postoPatio_endereco { get; set; }
        public string postoPatio_numero { get; set; }
        public string postoPatio_complemento { get; set; }
        public string postoPatio_bairro { get; set; }
        public long Municipio_Codigo { get; set; }
        public string postoPatio_telefone { get; set; }
        public string postoPatio_latitude { get; set; }
        public string postoPatio_longitude { get; set; }
        public bool postoPatio_ativo { get; set; }
        public string postoPatio_dataCadastro { get; set; }
        public string Municipio_UF { get; set; }
        public string Municipio_Nome { get; set; }
    }
}
