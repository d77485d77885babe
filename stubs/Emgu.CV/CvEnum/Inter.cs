// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
namespace Emgu.CV.CvEnum
{
    /// <summary>Interpolation used by Image.Resize.</summary>
    public enum Inter
    {
        Linear = 1,
        Cubic = 2
    }
}
