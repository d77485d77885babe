/*
 * Holds only a long MunicipioDestino, which defaults to 0.
 */
namespace LANREDOR.PRODESP
{
    public class TransferenciaInterestadual
    {
        public long MunicipioDestino { get; set; }
    }
}
