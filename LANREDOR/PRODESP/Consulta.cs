/*
 * A lookup record with identifiers, nested Caracteristicas and Proprietario, and Specified flags
 * beside its long fields.
 */
namespace LANREDOR.PRODESP
{
    public class Consulta
    {
        public long Codigo { get; set; }

        /// <summary>
        /// Follows the XmlSerializer convention, where false leaves Codigo out; a long cannot be
        /// null, so this flag is what marks it unset.
        /// </summary>
        public bool CodigoSpecified { get; set; }

        public long Tipo { get; set; }

        public bool TipoSpecified { get; set; }

        public string Placa { get; set; }

        public long Renavam { get; set; }

        public bool RenavamSpecified { get; set; }

        public long Municipio { get; set; }

        public bool MunicipioSpecified { get; set; }

        public Caracteristicas caracteristicas { get; set; }

        public Proprietario proprietario { get; set; }
    }
}
