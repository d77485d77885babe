/*
 * Holds one descricao string; it is the element type of DadosComplementares.itensReprovacao.
 */
using System.Web;

namespace LANREDOR.DF.NEW
{
    public class ItensReprovacao
    {
        public string descricao { get; set; }
    }
}
