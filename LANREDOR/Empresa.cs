/*
 * Company record on top of Resultado: identity numbers, legal and trade names, a full address with
 * city code, UF and name folded in, two phones, email, active flag, project, and registration date
 * and coordinates as text.
 */
using System;

namespace LANREDOR
{
    public class Empresa : Resultado
    {
        public Int64 empresa_id { get; set; }
        /// <summary>
        /// The cnpj, Denatran code and phones are numbers, so leading zeros are dropped and must be
        /// padded back when shown.
        /// </summary>
        public Int64 empresa_cnpj { get; set; }
        public String empresa_razao { get; set; }
        public String empresa_nomeFantasia { get; set; }
        public Int64 empresa_codigoDenatran { get; set; }
        public String empresa_cep { get; set; }
        public String empresa_logradouro { get; set; }
        public String empresa_logradouroNumero { get; set; }
        public String empresa_complemento { get; set; }
        public String empresa_bairro { get; set; }
        public Int64 municipio_codigo { get; set; }
        public String municipio_uf { get; set; }
        public String municipio_nome { get; set; }
        public Int64 empresa_telefone1 { get; set; }
        public Int64 empresa_telefone2 { get; set; }
        public String empresa_email { get; set; }
        public Boolean empresa_ativa { get; set; }
        public String empresa_projeto { get; set; }
        public String empresa_dataCadastro { get; set; }
        public string empresa_latitude { get; set; }
        public string empresa_longitude { get; set; }

    }
}
