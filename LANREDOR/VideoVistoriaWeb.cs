/*
 * Extends Resultado with a video tipo and its pathVideo string.
 */
namespace LANREDOR
{
    public class VideoVistoriaWeb : Resultado
    {
        public string tipo { get; set; }
        public string pathVideo { get; set; }
    }
}
