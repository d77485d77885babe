/*
 * The code, description and string date of one MarcaModelo, plus the Resultado fields.
 */
namespace LANREDOR
{
    public class MarcaModelo : Resultado
    {
        public long marcaModelo_codigo { get; set; }
        public string marcaModelo_descricao { get; set; }
        public string marcaModelo_dataCadastro { get; set; }
    }
}
