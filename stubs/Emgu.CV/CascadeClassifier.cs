// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// Viola-Jones object detector with a boosted cascade of Haar-like features, read from an OpenCV
    /// cascade file in the current XML layout (cascade / stages / weakClassifiers / features).
    /// Detection scans an image pyramid with a window of the cascade's size; each window is
    /// normalised by the standard deviation of its inner area (Lienhart-Maydt); hits are grouped
    /// into objects that need more than minNeighbors overlapping hits.
    /// </summary>
    public class CascadeClassifier
    {
        private const double GroupEps = 0.2;

        private readonly int winW;
        private readonly int winH;

        // stages
        private readonly List<float> stageThreshold = new List<float>();
        private readonly List<int> stageFirst = new List<int>();
        private readonly List<int> stageCount = new List<int>();
        // weak classifiers (trees): first node, first leaf
        private readonly List<int> treeNode = new List<int>();
        private readonly List<int> treeLeaf = new List<int>();
        // tree nodes
        private readonly List<int> nodeLeft = new List<int>();
        private readonly List<int> nodeRight = new List<int>();
        private readonly List<int> nodeFeature = new List<int>();
        private readonly List<float> nodeThreshold = new List<float>();
        private readonly List<float> leaves = new List<float>();
        // features: up to 3 weighted rectangles (x, y, w, h in window coordinates)
        private readonly List<int[]> featureRects = new List<int[]>();
        private readonly List<float[]> featureWeights = new List<float[]>();

        public CascadeClassifier(string fileName)
        {
            string path = FilePath.Normalize(fileName);
            var doc = new XmlDocument();
            doc.Load(path);
            XmlNode cascade = doc.SelectSingleNode("/opencv_storage/cascade");
            if (cascade == null)
                throw new NotSupportedException("Not a cascade file in the current OpenCV layout: " + path);
            string featureType = Text(cascade, "featureType");
            // Every feature type other than HAAR throws here, whereas Emgu.CV, through OpenCV,
            // also loads LBP cascades. The categorical check on the next line likewise rejects
            // cascades with nonzero maxCatCount, which OpenCV's loader accepts.
            if (!string.Equals(featureType, "HAAR", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only HAAR cascades are supported, not " + featureType);
            if (Int(Text(cascade, "featureParams/maxCatCount") ?? "0") != 0)
                throw new NotSupportedException("Categorical cascades are not supported.");
            winW = Int(Text(cascade, "width"));
            winH = Int(Text(cascade, "height"));

            foreach (XmlNode stage in cascade.SelectNodes("stages/_"))
            {
                stageThreshold.Add(Float(Text(stage, "stageThreshold")));
                stageFirst.Add(treeNode.Count);
                XmlNodeList trees = stage.SelectNodes("weakClassifiers/_");
                stageCount.Add(trees.Count);
                foreach (XmlNode tree in trees)
                {
                    treeNode.Add(nodeLeft.Count);
                    treeLeaf.Add(leaves.Count);
                    string[] n = Split(Text(tree, "internalNodes"));
                    if (n.Length % 4 != 0) throw new FormatException("internalNodes: four values per node expected.");
                    for (int i = 0; i < n.Length; i += 4)
                    {
                        nodeLeft.Add(Int(n[i]));
                        nodeRight.Add(Int(n[i + 1]));
                        nodeFeature.Add(Int(n[i + 2]));
                        nodeThreshold.Add(Float(n[i + 3]));
                    }
                    foreach (string v in Split(Text(tree, "leafValues"))) leaves.Add(Float(v));
                }
            }

            foreach (XmlNode feature in cascade.SelectNodes("features/_"))
            {
                // Tilted Haar features throw in this stub. OpenCV evaluates them using a rotated
                // integral image, so cascades that contain them load and run in Emgu.CV.
                if ((Text(feature, "tilted") ?? "0").Trim() != "0")
                    throw new NotSupportedException("Tilted Haar features are not supported.");
                XmlNodeList rects = feature.SelectNodes("rects/_");
                var r = new int[rects.Count * 4];
                var w = new float[rects.Count];
                for (int i = 0; i < rects.Count; i++)
                {
                    string[] v = Split(rects[i].InnerText);
                    for (int k = 0; k < 4; k++) r[i * 4 + k] = Int(v[k]);
                    w[i] = Float(v[4]);
                }
                featureRects.Add(r);
                featureWeights.Add(w);
            }
            if (stageCount.Count == 0 || featureRects.Count == 0)
                throw new FormatException("Cascade without stages or features: " + path);
            foreach (int f in nodeFeature)
                if (f < 0 || f >= featureRects.Count) throw new FormatException("Feature index out of range.");
        }

        /// <summary>
        /// Finds objects of size minSize..maxSize (an empty size means no bound) in the image.
        /// The scan window grows by scaleFactor per step.
        /// </summary>
        public Rectangle[] DetectMultiScale(Image<Gray, byte> image, double scaleFactor = 1.1, int minNeighbors = 3,
            Size minSize = default(Size), Size maxSize = default(Size))
        {
            // This stub accepts only an 8-bit grayscale Image. Emgu.CV's DetectMultiScale takes
            // any IInputArray.
            if (image == null) throw new ArgumentNullException("image");
            if (scaleFactor <= 1) throw new ArgumentOutOfRangeException("scaleFactor", "Must be greater than 1.");
            Mat m = image.Mat;
            if (maxSize.Width <= 0 || maxSize.Height <= 0) maxSize = new Size(m.Width, m.Height);

            var hits = new List<Rectangle>();
            for (double factor = 1; ; factor *= scaleFactor)
            {
                int sw = (int)Math.Round(m.Width / factor), sh = (int)Math.Round(m.Height / factor);
                int ww = (int)Math.Round(winW * factor), wh = (int)Math.Round(winH * factor);
                if (sw < winW || sh < winH) break;
                if (ww > maxSize.Width || wh > maxSize.Height) break;
                if (ww < minSize.Width || wh < minSize.Height) continue;

                byte[] scaled = Pixels.Resize(m.Data, m.Width, m.Height, 1, sw, sh, Inter.Linear);
                int step = factor > 2 ? 1 : 2;
                foreach (Point p in Scan(scaled, sw, sh, step))
                    hits.Add(new Rectangle((int)Math.Round(p.X * factor), (int)Math.Round(p.Y * factor), ww, wh));
            }
            return Group(hits, minNeighbors);
        }

        /// <summary>Top-left corners of the windows of one pyramid level that pass every stage.</summary>
        private List<Point> Scan(byte[] pixels, int w, int h, int step)
        {
            int stride = w + 1;
            var sum = new int[stride * (h + 1)];
            var sqsum = new long[stride * (h + 1)];
            for (int y = 0; y < h; y++)
            {
                int rowSum = 0;
                long rowSq = 0;
                for (int x = 0; x < w; x++)
                {
                    int v = pixels[y * w + x];
                    rowSum += v;
                    rowSq += v * v;
                    sum[(y + 1) * stride + x + 1] = sum[y * stride + x + 1] + rowSum;
                    sqsum[(y + 1) * stride + x + 1] = sqsum[y * stride + x + 1] + rowSq;
                }
            }

            // corner offsets of every feature rectangle for this integral image
            int nf = featureRects.Count;
            var corners = new int[nf][];
            for (int f = 0; f < nf; f++)
            {
                int[] r = featureRects[f];
                var c = new int[r.Length];
                for (int i = 0; i < r.Length; i += 4)
                {
                    c[i] = r[i + 1] * stride + r[i];                              // top-left
                    c[i + 1] = r[i + 1] * stride + r[i] + r[i + 2];               // top-right
                    c[i + 2] = (r[i + 1] + r[i + 3]) * stride + r[i];             // bottom-left
                    c[i + 3] = (r[i + 1] + r[i + 3]) * stride + r[i] + r[i + 2];  // bottom-right
                }
                corners[f] = c;
            }
            // inner area of the window used for the variance: one pixel in from each side
            int n0 = stride + 1, n1 = stride + winW - 1, n2 = (winH - 1) * stride + 1, n3 = (winH - 1) * stride + winW - 1;
            double area = (winW - 2) * (winH - 2);

            var found = new List<Point>();
            for (int y = 0; y + winH <= h; y += step)
                for (int x = 0; x + winW <= w; x += step)
                {
                    int b = y * stride + x;
                    double s = sum[b + n0] - sum[b + n1] - sum[b + n2] + sum[b + n3];
                    double sq = sqsum[b + n0] - sqsum[b + n1] - sqsum[b + n2] + sqsum[b + n3];
                    double norm = area * sq - s * s;
                    norm = norm > 0 ? Math.Sqrt(norm) : 1.0;
                    if (Passes(sum, b, norm, corners)) found.Add(new Point(x, y));
                }
            return found;
        }

        private bool Passes(int[] sum, int b, double norm, int[][] corners)
        {
            for (int s = 0; s < stageCount.Count; s++)
            {
                double stageSum = 0;
                int first = stageFirst[s], last = first + stageCount[s];
                for (int t = first; t < last; t++)
                {
                    int node = treeNode[t], idx = 0;
                    do
                    {
                        int ni = node + idx;
                        int f = nodeFeature[ni];
                        int[] c = corners[f];
                        float[] wt = featureWeights[f];
                        double value = 0;
                        for (int i = 0, k = 0; i < c.Length; i += 4, k++)
                            value += wt[k] * (sum[b + c[i]] - sum[b + c[i + 1]] - sum[b + c[i + 2]] + sum[b + c[i + 3]]);
                        idx = value < nodeThreshold[ni] * norm ? nodeLeft[ni] : nodeRight[ni];
                    }
                    while (idx > 0);
                    stageSum += leaves[treeLeaf[t] - idx];
                }
                if (stageSum < stageThreshold[s]) return false;
            }
            return true;
        }

        /// <summary>
        /// Clusters hits that nearly coincide (every side within GroupEps of the smaller size), keeps
        /// clusters of more than minNeighbors hits as their mean rectangle, then drops a kept
        /// rectangle lying inside a stronger one.
        /// </summary>
        private static Rectangle[] Group(List<Rectangle> hits, int minNeighbors)
        {
            if (minNeighbors <= 0) return hits.ToArray();
            int n = hits.Count;
            var parent = new int[n];
            for (int i = 0; i < n; i++) parent[i] = i;
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    if (Similar(hits[i], hits[j]))
                    {
                        int a = Root(parent, i), c = Root(parent, j);
                        if (a != c) parent[c] = a;
                    }

            var sums = new Dictionary<int, double[]>();
            for (int i = 0; i < n; i++)
            {
                int root = Root(parent, i);
                double[] acc;
                if (!sums.TryGetValue(root, out acc)) sums[root] = acc = new double[5];
                Rectangle r = hits[i];
                acc[0] += r.X; acc[1] += r.Y; acc[2] += r.Width; acc[3] += r.Height; acc[4]++;
            }

            var rects = new List<Rectangle>();
            var counts = new List<int>();
            foreach (double[] acc in sums.Values)
            {
                int count = (int)acc[4];
                if (count <= minNeighbors) continue;
                rects.Add(new Rectangle((int)Math.Round(acc[0] / count), (int)Math.Round(acc[1] / count),
                    (int)Math.Round(acc[2] / count), (int)Math.Round(acc[3] / count)));
                counts.Add(count);
            }

            var result = new List<Rectangle>();
            for (int i = 0; i < rects.Count; i++)
            {
                bool nested = false;
                for (int j = 0; j < rects.Count && !nested; j++)
                {
                    if (i == j) continue;
                    Rectangle inner = rects[i], outer = rects[j];
                    int dx = (int)Math.Round(outer.Width * GroupEps), dy = (int)Math.Round(outer.Height * GroupEps);
                    nested = inner.X >= outer.X - dx && inner.Y >= outer.Y - dy
                          && inner.Right <= outer.Right + dx && inner.Bottom <= outer.Bottom + dy
                          && (counts[j] > Math.Max(3, counts[i]) || counts[i] < 3);
                }
                if (!nested) result.Add(rects[i]);
            }
            return result.ToArray();
        }

        private static bool Similar(Rectangle a, Rectangle b)
        {
            double delta = GroupEps * (Math.Min(a.Width, b.Width) + Math.Min(a.Height, b.Height)) * 0.5;
            return Math.Abs(a.X - b.X) <= delta && Math.Abs(a.Y - b.Y) <= delta
                && Math.Abs(a.Right - b.Right) <= delta && Math.Abs(a.Bottom - b.Bottom) <= delta;
        }

        private static int Root(int[] parent, int i)
        {
            while (parent[i] != i) i = parent[i] = parent[parent[i]];
            return i;
        }

        private static string Text(XmlNode node, string path)
        {
            XmlNode n = node.SelectSingleNode(path);
            return n == null ? null : n.InnerText;
        }

        private static string[] Split(string s)
        {
            return (s ?? "").Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int Int(string s)
        {
            return int.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static float Float(string s)
        {
            return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
