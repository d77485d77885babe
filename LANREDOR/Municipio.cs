/*
 * A Municipio with its id, code, name and UF; PostoPatio repeats the code, name and UF as flat
 * properties.
 */
namespace LANREDOR
{
    public class Municipio
    {
        public long Municipio_id { get; set; }
        public long Municipio_Codigo { get; set; }
        public string Municipio_Nome { get; set; }
        public string Municipio_UF { get; set; }
        
    }
}
