/*
 * Three string properties, codigoHttp, descricao and orientacoesAoUsuario, each null until set; no
 * behaviour.
 */
using LANREDOR.DF.NEW;
using System.Web;

namespace LANREDOR.DF
{
    public class Status
    {
        public string codigoHttp { get; set; }
        public string descricao { get; set; }
        public string orientacoesAoUsuario { get; set; }
    }
}
