/*
 * Code-and-description pair for a fuel type, on top of Resultado.
 */
namespace LANREDOR
{
    public class Combustivel : Resultado
    {
        public long combustivel_codigo { get; set; }
        public string combustivel_descricao { get; set; }
    }
}
