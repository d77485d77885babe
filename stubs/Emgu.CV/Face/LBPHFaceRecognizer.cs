// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.Collections.Generic;
using Emgu.CV.Structure;
using Emgu.CV.Util;

namespace Emgu.CV.Face
{
    /// <summary>
    /// Local Binary Patterns Histograms face recognizer (Ahonen, Hadid, Pietikäinen 2004): every pixel
    /// gets a code from comparing `neighbors` points on a circle of `radius` (bilinear sampling) with
    /// the centre; the code image is cut into gridX x gridY cells; the normalised code histograms of
    /// the cells, concatenated, describe a face. Predict returns the label of the nearest training
    /// histogram by chi-square distance, or -1 when that distance is not below the threshold.
    /// </summary>
    public class LBPHFaceRecognizer : FaceRecognizer
    {
        private readonly int radius;
        private readonly int neighbors;
        private readonly int gridX;
        private readonly int gridY;
        private readonly double threshold;
        private readonly List<double[]> histograms = new List<double[]>();
        private readonly List<int> labels = new List<int>();

        public LBPHFaceRecognizer(int radius = 1, int neighbors = 8, int gridX = 8, int gridY = 8,
            double threshold = double.MaxValue)
        {
            if (radius < 1) throw new ArgumentOutOfRangeException("radius");
            if (neighbors < 1 || neighbors > 16) throw new ArgumentOutOfRangeException("neighbors", "1 to 16 neighbours.");
            if (gridX < 1) throw new ArgumentOutOfRangeException("gridX");
            if (gridY < 1) throw new ArgumentOutOfRangeException("gridY");
            this.radius = radius;
            this.neighbors = neighbors;
            this.gridX = gridX;
            this.gridY = gridY;
            this.threshold = threshold;
        }

        /// <summary>Replaces the model by the given gray images and their labels.</summary>
        public void Train(VectorOfMat images, VectorOfInt labels)
        {
            if (images == null) throw new ArgumentNullException("images");
            if (labels == null) throw new ArgumentNullException("labels");
            if (images.Size == 0) throw new ArgumentException("No training images.", "images");
            if (images.Size != labels.Size)
                throw new ArgumentException("There must be one label per image.", "labels");
            histograms.Clear();
            this.labels.Clear();
            for (int i = 0; i < images.Size; i++)
            {
                Mat m = images.Items[i];
                if (m.Channels != 1) throw new ArgumentException("Training images must be gray (one channel).", "images");
                histograms.Add(SpatialHistogram(m.Data, m.Width, m.Height));
                this.labels.Add(labels.Items[i]);
            }
        }

        /// <summary>
        /// Nearest training image. Distance is the smallest chi-square distance found, also when it is
        /// not below the threshold (then Label is -1).
        /// </summary>
        public PredictionResult Predict(Image<Gray, byte> image)
        {
            if (image == null) throw new ArgumentNullException("image");
            if (histograms.Count == 0) throw new InvalidOperationException("The recognizer has not been trained.");
            Mat m = image.Mat;
            double[] query = SpatialHistogram(m.Data, m.Width, m.Height);
            double best = double.MaxValue;
            int bestLabel = -1;
            for (int i = 0; i < histograms.Count; i++)
            {
                double d = ChiSquare(histograms[i], query);
                if (d < best)
                {
                    best = d;
                    bestLabel = labels[i];
                }
            }
            // Distance keeps the smallest value even when Label is -1; OpenCV's LBPH then reports
            // double.MaxValue as the distance.
            return new PredictionResult { Label = best < threshold ? bestLabel : -1, Distance = best };
        }

        private double[] SpatialHistogram(byte[] pixels, int width, int height)
        {
            int codeW = width - 2 * radius, codeH = height - 2 * radius;
            int cellW = codeW / gridX, cellH = codeH / gridY;
            if (cellW < 1 || cellH < 1)
                throw new ArgumentException("Image too small for the LBP radius and grid.");
            int[] codes = LbpCodes(pixels, width, height);
            int bins = 1 << neighbors;
            var hist = new double[gridX * gridY * bins];
            double perCell = 1.0 / (cellW * cellH);
            for (int gy = 0; gy < gridY; gy++)
                for (int gx = 0; gx < gridX; gx++)
                {
                    int offset = (gy * gridX + gx) * bins;
                    for (int y = gy * cellH; y < (gy + 1) * cellH; y++)
                        for (int x = gx * cellW; x < (gx + 1) * cellW; x++)
                            hist[offset + codes[y * codeW + x]] += perCell;
                }
            return hist;
        }

        /// <summary>Codes of the pixels at least `radius` away from the border, row by row.</summary>
        private int[] LbpCodes(byte[] p, int width, int height)
        {
            int codeW = width - 2 * radius, codeH = height - 2 * radius;
            // sampling points relative to the centre: integer corner (fx, fy) and bilinear weights
            var fx = new int[neighbors];
            var fy = new int[neighbors];
            var fx2 = new int[neighbors];
            var fy2 = new int[neighbors];
            var w = new double[neighbors * 4];
            for (int n = 0; n < neighbors; n++)
            {
                double angle = 2 * Math.PI * n / neighbors;
                double dx = Snap(radius * Math.Cos(angle)), dy = Snap(-radius * Math.Sin(angle));
                fx[n] = (int)Math.Floor(dx);
                fy[n] = (int)Math.Floor(dy);
                double tx = dx - fx[n], ty = dy - fy[n];
                fx2[n] = tx > 0 ? fx[n] + 1 : fx[n];
                fy2[n] = ty > 0 ? fy[n] + 1 : fy[n];
                w[n * 4] = (1 - tx) * (1 - ty);
                w[n * 4 + 1] = tx * (1 - ty);
                w[n * 4 + 2] = (1 - tx) * ty;
                w[n * 4 + 3] = tx * ty;
            }

            var codes = new int[codeW * codeH];
            for (int y = 0; y < codeH; y++)
                for (int x = 0; x < codeW; x++)
                {
                    int cx = x + radius, cy = y + radius;
                    double centre = p[cy * width + cx];
                    int code = 0;
                    for (int n = 0; n < neighbors; n++)
                    {
                        int r1 = (cy + fy[n]) * width, r2 = (cy + fy2[n]) * width;
                        double v = w[n * 4] * p[r1 + cx + fx[n]] + w[n * 4 + 1] * p[r1 + cx + fx2[n]]
                                 + w[n * 4 + 2] * p[r2 + cx + fx[n]] + w[n * 4 + 3] * p[r2 + cx + fx2[n]];
                        if (v >= centre - 1e-6) code |= 1 << n;
                    }
                    codes[y * codeW + x] = code;
                }
            return codes;
        }

        private static double Snap(double v)
        {
            double r = Math.Round(v);
            return Math.Abs(v - r) < 1e-9 ? r : v;
        }

        /// <summary>Symmetric chi-square: 2 * sum (a - b)^2 / (a + b) over the bins where a + b > 0.</summary>
        private static double ChiSquare(double[] a, double[] b)
        {
            double sum = 0;
            for (int i = 0; i < a.Length; i++)
            {
                double s = a[i] + b[i];
                if (s > 1e-12)
                {
                    double d = a[i] - b[i];
                    sum += d * d / s;
                }
            }
            return 2 * sum;
        }
    }
}
