/*
 * A report row for one MarcaModelo: its code and description with long totalGeral, totalConforme,
 * totalNaoConforme and totalBloqueado counts.
 */
namespace LANREDOR
{
    public class RelatorioMarcaModelo : Resultado
    {
        public long marcaModelo_codigo { get; set; }
        public string marcaModelo_descricao { get; set; }
        public long totalGeral { get; set; }
        public long totalConforme { get; set; }
        public long totalNaoConforme { get; set; }
        public long totalBloqueado { get; set; }
    }
}
