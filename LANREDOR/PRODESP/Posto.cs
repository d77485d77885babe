/*
 * A registration record for one posto, with identifiers, address and contact data all as strings
 * and Specified bools beside five of them.
 */
namespace LANREDOR.PRODESP
{
    public class Posto
    {
        public string numeroPosto { get; set; }
        public bool numeroPostoSpecified { get; set; }

        /// <summary>
        /// A string, not a DateTime, so its format is whatever the sender wrote and nothing here
        /// parses it.
        /// </summary>
        public string dataCadastro { get; set; }
        public bool dataCadastroSpecified { get; set; }    

        public string razaoSocial { get; set; }

        public string nomePosto { get; set; }

        public string tipoPosto { get; set; }

        public string cnpj { get; set; }

        /// <summary>
        /// cnpj and cpf sit side by side, and nothing here requires exactly one of them to be
        /// filled.
        /// </summary>
        public string cpf { get; set; }

        public string cep { get; set; }

        public string logradouro { get; set; }

        public string numero { get; set; }
        public bool numeroSpecified { get; set; }

        public string complemento { get; set; }

        public string bairro { get; set; }

        public string uf { get; set; }

        public string municipio { get; set; }

        public string ddd { get; set; }
        public bool dddSpecified { get; set; } 

        public string telefone { get; set; }
        public bool telefoneSpecified { get; set; }     
    }
}
