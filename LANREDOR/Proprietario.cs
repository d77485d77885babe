/*
 * An owner record with a long document number, name, address parts, municipio_codigo, phones,
 * email, an active flag and a DateTime date.
 */
using System;

namespace LANREDOR
{
    public class Proprietario : Resultado
    {
        public long proprietario_id { get; set; }
        public long proprietario_doc { get; set; }
        public string proprietario_nomeRazao { get; set; }
        public string proprietario_cep { get; set; }
        public string proprietario_logradouro { get; set; }
        public string proprietario_logradouroNumero { get; set; }
        public string proprietario_complemento { get; set; }
        public string proprietario_bairro { get; set; }
        public long municipio_codigo { get; set; }
        /// <summary>
        /// The first phone is a plain long that defaults to 0, while the second is
        /// Nullable&lt;long&gt;, so only the second can hold no value.
        /// </summary>
        public long proprietario_telefone1 { get; set; }
        public Nullable<long> proprietario_telefone2 { get; set; }
        public string proprietario_email { get; set; }
        public bool proprietario_ativa { get; set; }
        public DateTime proprietario_dataCadastro { get; set; }
    }
}
