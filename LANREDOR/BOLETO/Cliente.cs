/*
 * Holds customer data as string fields plus one bool, fisica; nothing here formats or validates
 * any of them.
 */
namespace LANREDOR.BOLETO
{
    public class Cliente
    {
        public bool fisica { get; set; }
        public string nome { get; set; }
        /// <summary>
        /// Kept as text, so leading zeros and punctuation survive exactly as set, and this class
        /// never checks it against fisica.
        /// </summary>
        public string cpfCnpj { get; set; }
        public string endereco { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string cep { get; set; }
        public string uf { get; set; }
        public string dd { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string placa { get; set; }
    }
}
