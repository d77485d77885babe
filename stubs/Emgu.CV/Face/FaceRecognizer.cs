// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
namespace Emgu.CV.Face
{
    /// <summary>Base of the face recognizers; holds the result type of Predict.</summary>
    public abstract class FaceRecognizer
    {
        internal FaceRecognizer()
        {
        }

        /// <summary>Label of the nearest training image (-1 when none is within the threshold) and its distance.</summary>
        public struct PredictionResult
        {
            public int Label;
            public double Distance;
        }
    }
}
