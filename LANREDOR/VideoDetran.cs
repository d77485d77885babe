/*
 * Extends Resultado with two strings, video_video and video_tipo.
 */
namespace LANREDOR
{
    public class VideoDetran : Resultado
    {
        public string video_video { get; set; }
        public string video_tipo { get; set; }
    }
}
