/*
 * Groups two strings with a Localizacao holding Longitude and Latitude.
 */
namespace LANREDOR.PRODESP
{
    public class Acesso
    {
        public string Empresa { get; set; }

        public string Sistema { get; set; }

        public Localizacao Localizacao { get; set; }
    }
}
