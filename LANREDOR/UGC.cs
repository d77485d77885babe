/*
 * A row-shaped record that extends Resultado, with ugc_ prefixed fields and Municipio_Nome and
 * Municipio_UF carried next to municipio_codigo.
 */
namespace LANREDOR
{
    public class UGC : Resultado
    {
        public long ugc_id { get; set; }
        /// <summary>
        /// Stored as a long, so a value written 01234 comes back as 1234; display code must pad it
        /// back to full width.
        /// </summary>
        public long ugc_cnpj { get; set; }
        public string ugc_razao { get; set; }
        public string ugc_nomeFantasia { get; set; }
        public long ugc_codigoDenatran { get; set; }
        public string ugc_cep { get; set; }
        public string ugc_logradouro { get; set; }
        public string ugc_logradouroNumero { get; set; }
        public string ugc_complemento { get; set; }
        public string ugc_bairro { get; set; }
        public long municipio_codigo { get; set; }
        public string ugc_telefone1 { get; set; }
        public string ugc_telefone2 { get; set; }
        public string ugc_email { get; set; }
        public string ugc_inscMunicipal { get; set; }
        public string ugc_inscEstadual { get; set; }
        public bool ugc_ativa { get; set; }
        public string ugc_projeto { get; set; }
        /// <summary>
        /// ugc_logoMarca and ugc_dataCadastro are strings, so the image encoding and the date
        /// format are whatever the caller stored.
        /// </summary>
        public string ugc_logoMarca { get; set; }
        public string ugc_dataCadastro { get; set; }

        public string Municipio_Nome { get; set; }
        public string Municipio_UF { get; set; }
    }
}
