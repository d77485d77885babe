/*
 * Describes vehicle characteristics as numbers: code fields are long, years and counts are int,
 * and capacities are float.
 */
namespace LANREDOR.PRODESP
{
    public class Caracteristicas
    {
        public long Carroceria { get; set; }

        public long Tipo { get; set; }

        public int AnoFabricacao { get; set; }

        public int AnoModelo { get; set; }

        /// <summary>
        /// A float, unlike the decimal fields in LANREDOR.Veiculo, so copying between the two needs
        /// an explicit cast and may round.
        /// </summary>
        public float CapCarga { get; set; }

        public long Categoria { get; set; }

        public int Cilindradas { get; set; }

        public float CMT { get; set; }

        public long Combustivel { get; set; }

        public long Cor { get; set; }

        public long Especie { get; set; }

        public long MarcaModelo { get; set; }

        public int Passageiros { get; set; }

        public int Potencia { get; set; }

        public float PTB { get; set; }
    }
}
