/*
 * Carries one descricao string. It is a distinct type from the same-named class in
 * LANREDOR.DF.NEW.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class ItensReprovacao
    {
        public string descricao { get; set; }
    }
}
