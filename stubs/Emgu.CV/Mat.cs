// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
namespace Emgu.CV
{
    /// <summary>
    /// Pixel matrix behind an Image (8-bit, 1 or 3 interleaved channels, BGR order);
    /// shares its pixel array with the image it came from.
    /// </summary>
    public class Mat
    {
        internal Mat(int width, int height, int channels, byte[] data)
        {
            Width = width;
            Height = height;
            Channels = channels;
            Data = data;
        }

        internal int Width { get; private set; }
        internal int Height { get; private set; }
        internal int Channels { get; private set; }
        internal byte[] Data { get; private set; }
    }
}
