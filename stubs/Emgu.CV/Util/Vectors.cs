// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.Collections.Generic;

namespace Emgu.CV.Util
{
    /// <summary>Growable list of images (training set of a face recognizer).</summary>
    public class VectorOfMat
    {
        private readonly List<Mat> items = new List<Mat>();

        public int Size { get { return items.Count; } }

        public void Push(Mat value)
        {
            if (value == null) throw new ArgumentNullException("value");
            items.Add(value);
        }

        public void Clear()
        {
            items.Clear();
        }

        internal IList<Mat> Items { get { return items; } }
    }

    /// <summary>Growable list of integers (labels of a training set).</summary>
    public class VectorOfInt
    {
        private readonly List<int> items = new List<int>();

        public int Size { get { return items.Count; } }

        public void Push(int[] value)
        {
            if (value == null) throw new ArgumentNullException("value");
            items.AddRange(value);
        }

        public void Clear()
        {
            items.Clear();
        }

        internal IList<int> Items { get { return items; } }
    }
}
