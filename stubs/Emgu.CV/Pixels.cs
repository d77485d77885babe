// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Emgu.CV.CvEnum;

namespace Emgu.CV
{
    /// <summary>Pixel work on plain 8-bit arrays (rows top-down, channels interleaved, BGR order).</summary>
    internal static class Pixels
    {
        /// <summary>Loads an image file as 3-channel BGR.</summary>
        internal static byte[] LoadBgr(string path, out int width, out int height)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            using (var bitmap = new Bitmap(stream))
            {
                width = bitmap.Width;
                height = bitmap.Height;
                var bgr = new byte[width * height * 3];
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height),
                    ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    for (int y = 0; y < height; y++)
                        Marshal.Copy(IntPtr.Add(bits.Scan0, y * bits.Stride), bgr, y * width * 3, width * 3);
                }
                finally
                {
                    bitmap.UnlockBits(bits);
                }
                return bgr;
            }
        }

        /// <summary>Saves 1- or 3-channel pixels as JPEG.</summary>
        internal static void Save(string path, byte[] data, int width, int height, int channels)
        {
            byte[] bgr = channels == 3 ? data : GrayToBgr(data, width * height);
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height),
                    ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                try
                {
                    for (int y = 0; y < height; y++)
                        Marshal.Copy(bgr, y * width * 3, IntPtr.Add(bits.Scan0, y * bits.Stride), width * 3);
                }
                finally
                {
                    bitmap.UnlockBits(bits);
                }
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
                    bitmap.Save(path, codec, parameters);
                }
            }
        }

        /// <summary>Luma by the ITU-R BT.601 weights (0.299 R + 0.587 G + 0.114 B), fixed point.</summary>
        internal static byte[] BgrToGray(byte[] bgr, int pixels)
        {
            var gray = new byte[pixels];
            for (int i = 0, j = 0; i < pixels; i++, j += 3)
                gray[i] = (byte)((1868 * bgr[j] + 9617 * bgr[j + 1] + 4899 * bgr[j + 2] + 8192) >> 14);
            return gray;
        }

        internal static byte[] GrayToBgr(byte[] gray, int pixels)
        {
            var bgr = new byte[pixels * 3];
            for (int i = 0, j = 0; i < pixels; i++, j += 3)
                bgr[j] = bgr[j + 1] = bgr[j + 2] = gray[i];
            return bgr;
        }

        /// <summary>
        /// Separable resampling. Pixel centres are aligned ((d + 0.5) * scale - 0.5); borders repeat
        /// the edge pixel; cubic uses the convolution kernel with a = -0.75.
        /// </summary>
        internal static byte[] Resize(byte[] src, int srcW, int srcH, int channels, int dstW, int dstH, Inter inter)
        {
            // Sums are kept in float and rounded once at the end. OpenCV resizes 8-bit images with
            // fixed-point weights, so a pixel here can differ slightly from Emgu's result.
            int taps = inter == Inter.Linear ? 2 : 4;
            int[] xIndex, yIndex;
            float[] xWeight, yWeight;
            Taps(srcW, dstW, taps, out xIndex, out xWeight);
            Taps(srcH, dstH, taps, out yIndex, out yWeight);

            // horizontal pass: srcH rows of dstW pixels
            var tmp = new float[srcH * dstW * channels];
            for (int y = 0; y < srcH; y++)
            {
                int srcRow = y * srcW * channels, tmpRow = y * dstW * channels;
                for (int x = 0; x < dstW; x++)
                    for (int c = 0; c < channels; c++)
                    {
                        float s = 0;
                        for (int k = 0; k < taps; k++)
                            s += xWeight[x * taps + k] * src[srcRow + xIndex[x * taps + k] * channels + c];
                        tmp[tmpRow + x * channels + c] = s;
                    }
            }

            // vertical pass
            var dst = new byte[dstW * dstH * channels];
            int rowLen = dstW * channels;
            for (int y = 0; y < dstH; y++)
                for (int i = 0; i < rowLen; i++)
                {
                    float s = 0;
                    for (int k = 0; k < taps; k++)
                        s += yWeight[y * taps + k] * tmp[yIndex[y * taps + k] * rowLen + i];
                    int v = (int)Math.Round(s);
                    dst[y * rowLen + i] = (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
                }
            return dst;
        }

        private static void Taps(int srcLen, int dstLen, int taps, out int[] index, out float[] weight)
        {
            double scale = (double)srcLen / dstLen;
            index = new int[dstLen * taps];
            weight = new float[dstLen * taps];
            for (int d = 0; d < dstLen; d++)
            {
                double pos = (d + 0.5) * scale - 0.5;
                int left = (int)Math.Floor(pos);
                int first = taps == 2 ? left : left - 1;
                for (int k = 0; k < taps; k++)
                {
                    int i = first + k;
                    index[d * taps + k] = i < 0 ? 0 : i >= srcLen ? srcLen - 1 : i;
                    double dist = Math.Abs(i - pos);
                    weight[d * taps + k] = (float)(taps == 2 ? 1 - dist : Cubic(dist));
                }
            }
        }

        private static double Cubic(double x)
        {
            const double a = -0.75;
            if (x <= 1) return ((a + 2) * x - (a + 3)) * x * x + 1;
            if (x < 2) return ((a * x - 5 * a) * x + 8 * a) * x - 4 * a;
            return 0;
        }
    }
}
