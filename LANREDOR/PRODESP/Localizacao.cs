/*
 * A Longitude and Latitude pair as doubles; both default to 0 when unset.
 */
namespace LANREDOR.PRODESP
{
    public class Localizacao
    {
        public double Longitude { get; set; }

        public double Latitude { get; set; }
    }
}
