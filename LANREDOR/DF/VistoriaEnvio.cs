/*
 * Same members as EnvioVistoria, but here Status resolves to LANREDOR.DF.Status.
 */
using LANREDOR.DF.NEW;
using System.Web;

namespace LANREDOR.DF
{
    public class VistoriaEnvio:Resultado
    {
        public Status status { get; set; }
        public Vistoria vistoria { get; set; }
    }
}
