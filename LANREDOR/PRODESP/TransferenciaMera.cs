/*
 * Has the same members as TransferenciaEstadual but is a distinct type, so values must be copied
 * field by field between them.
 */
namespace LANREDOR.PRODESP
{
    public class TransferenciaMera
    {
        public string BlankDianteiro { get; set; }

        public string BlankOpcional { get; set; }

        public string LacreOpcional { get; set; }

        public string Lacre { get; set; }

        public string BlankTraseiro { get; set; }

        public long MunicipioDestino { get; set; }
    }
}
