/*
 * Identifies one condition by three long codes: condition, group and item.
 */
namespace LANREDOR.PRODESP
{
    public class Condicao
    {
        public long CodigoCondicao { get; set; }

        public long CodigoGrupo { get; set; }

        public long CodigoItem { get; set; }
    }
}
