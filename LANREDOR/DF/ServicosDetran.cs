/*
 * Declares a type with no members, so its instances hold no data.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class ServicosDetran
    {
    }
}
