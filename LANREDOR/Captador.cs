/*
 * Registration data for a captador tied to a company and user; name, birth date, phone and
 * registration date are all kept as text.
 */
namespace LANREDOR
{
   public class Captador : Resultado
    {
        public long captador_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        /// <summary>
        /// Held as a number, so leading zeros are dropped and must be padded back when shown.
        /// </summary>
        public long captador_cpf { get; set; }
        public string captador_nome { get; set; }
        public string captador_dataNascimento { get; set; }
        public string captador_telefone { get; set; }
        public bool captador_ativo { get; set; }
        public string captador_dataCadastro { get; set; }

    }
}
