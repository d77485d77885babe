/*
 * Code-and-description pair for a categoria, on top of Resultado.
 */
namespace LANREDOR
{
    public class Categoria : Resultado
    {
        public long categoria_codigo { get; set; }
        public string categoria_descricao { get; set; }
    }
}
