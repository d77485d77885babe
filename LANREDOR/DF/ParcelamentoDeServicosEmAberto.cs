/*
 * An empty type with no fields, properties or methods, so its instances carry no data.
 */
using LANREDOR.DF.NEW;
using System.Web;

namespace LANREDOR.DF
{
    public class ParcelamentoDeServicosEmAberto
    {
    }
}
