// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
namespace Emgu.CV.Structure
{
    /// <summary>Three-channel colour, blue-green-red order.</summary>
    public struct Bgr
    {
        public Bgr(double blue, double green, double red)
        {
            Blue = blue;
            Green = green;
            Red = red;
        }

        public double Blue { get; set; }
        public double Green { get; set; }
        public double Red { get; set; }
    }

    /// <summary>One-channel intensity.</summary>
    public struct Gray
    {
    }
}
