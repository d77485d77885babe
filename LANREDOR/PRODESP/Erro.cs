/*
 * Holds Codigo, its Specified flag and Descricao; Laudo and ResultadoEnvioLaudo inherit all three.
 */
using System.Xml.Serialization;

namespace LANREDOR.PRODESP
{
    public class Erro
    {
        public long Codigo { get; set; }

        public bool CodigoSpecified { get; set; }

        public string Descricao { get; set; }
    }
}
