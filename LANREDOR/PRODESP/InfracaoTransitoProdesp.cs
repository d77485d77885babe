/*
 * Holds Lacre, LacreOpcional and three Blank strings, plus a long municipioDestino with a bool
 * flag declared beside it.
 */
namespace LANREDOR.PRODESP
{
    public class InfracaoTransitoProdesp
    {
        public bool MunicipioDestinoSpecified { get; set; }

        public long municipioDestino { get; set; }

        public string Lacre { get; set; }

        public string LacreOpcional { get; set; }

        public string BlankDianteiro { get; set; }

        public string BlankTraseiro { get; set; }

        public string BlankOpcional { get; set; }
    }
}
