/*
 * Vehicle identity strings and codes with nested Caracteristicas and Proprietario; it is distinct
 * from LANREDOR.Veiculo, so code importing both namespaces must qualify the name.
 */
namespace LANREDOR.PRODESP
{
    public class Veiculo
    {
        public string Placa { get; set; }

        public long Renavam { get; set; }

        public string Chassi { get; set; }

        public string Motor { get; set; }

        public long Municipio { get; set; }

        public Caracteristicas Caracteristicas { get; set; }

        public Proprietario Proprietario { get; set; }
    }
}
