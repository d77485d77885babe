/*
 * Wraps a single string, Arquivo, as its own type so it can be nested.
 */
namespace LANREDOR.PRODESP
{
    public class PDFLaudo
    {
        public string Arquivo { get; set; }
    }
}
