/*
 * Pairs a Consulta with an Erro; either one may be null.
 */
namespace LANREDOR.PRODESP
{
    public class ConsultaProdesp
    {
        public Consulta Consulta { get; set; }

        public Erro Erro { get; set; }
    }
}
