// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.Drawing;
using System.IO;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// An 8-bit image in memory: TColor is Bgr (3 channels, BGR order) or Gray (1 channel);
    /// TDepth must be byte.
    /// </summary>
    public class Image<TColor, TDepth>
        where TColor : struct
        where TDepth : new()
    {
        private readonly int width;
        private readonly int height;
        private readonly int channels;
        private readonly byte[] data;

        /// <summary>Reads an image file (any format System.Drawing decodes), converted to TColor.</summary>
        public Image(string fileName)
        {
            channels = ChannelsOf(typeof(TColor));
            CheckDepth();
            string path = FilePath.Normalize(fileName);
            if (!File.Exists(path)) throw new FileNotFoundException("Image file not found: " + path, path);
            byte[] bgr = Pixels.LoadBgr(path, out width, out height);
            data = channels == 3 ? bgr : Pixels.BgrToGray(bgr, width * height);
        }

        internal Image(int width, int height, byte[] data)
        {
            channels = ChannelsOf(typeof(TColor));
            CheckDepth();
            this.width = width;
            this.height = height;
            this.data = data;
        }

        /// <summary>The pixels as a Mat (shares the pixel array, as Emgu does).</summary>
        public Mat Mat
        {
            get { return new Mat(width, height, channels, data); }
        }

        public Image<TOtherColor, TOtherDepth> Convert<TOtherColor, TOtherDepth>()
            where TOtherColor : struct
            where TOtherDepth : new()
        {
            int target = ChannelsOf(typeof(TOtherColor));
            byte[] converted = target == channels ? (byte[])data.Clone()
                : target == 1 ? Pixels.BgrToGray(data, width * height)
                : Pixels.GrayToBgr(data, width * height);
            return new Image<TOtherColor, TOtherDepth>(width, height, converted);
        }

        /// <summary>Copies the part of the image inside the rectangle (clipped to the image).</summary>
        public Image<TColor, TDepth> Copy(Rectangle roi)
        {
            Rectangle r = Rectangle.Intersect(roi, new Rectangle(0, 0, width, height));
            if (r.Width <= 0 || r.Height <= 0)
                throw new ArgumentException("The rectangle does not overlap the image.", "roi");
            var copy = new byte[r.Width * r.Height * channels];
            int rowLen = r.Width * channels;
            for (int y = 0; y < r.Height; y++)
                Buffer.BlockCopy(data, ((r.Y + y) * width + r.X) * channels, copy, y * rowLen, rowLen);
            return new Image<TColor, TDepth>(r.Width, r.Height, copy);
        }

        public Image<TColor, TDepth> Resize(int width, int height, Inter interpolationType)
        {
            if (width <= 0 || height <= 0) throw new ArgumentOutOfRangeException("width", "Size must be positive.");
            byte[] resized = Pixels.Resize(data, this.width, this.height, channels, width, height, interpolationType);
            return new Image<TColor, TDepth>(width, height, resized);
        }

        /// <summary>
        /// Draws the outline of the rectangle on this (Bgr) image, the line centred on the rectangle's border
        /// pixels.
        /// </summary>
        public void Draw(Rectangle rect, TColor color, int thickness)
        {
            // This cast makes Draw work only on Bgr images: on a Gray image it throws
            // InvalidCastException, unlike Emgu, which draws on either colour type.
            var bgr = (Bgr)(object)color;
            byte[] value = { Clamp(bgr.Blue), Clamp(bgr.Green), Clamp(bgr.Red) };
            int x1 = rect.Left, y1 = rect.Top, x2 = rect.Right - 1, y2 = rect.Bottom - 1;
            int outer = thickness / 2;
            // A negative thickness draws nothing here, because inner drops below -1 and every
            // pixel in the loops counts as inside; OpenCV fills the rectangle instead.
            int inner = thickness - 1 - outer;
            for (int y = Math.Max(0, y1 - outer); y <= Math.Min(height - 1, y2 + outer); y++)
                for (int x = Math.Max(0, x1 - outer); x <= Math.Min(width - 1, x2 + outer); x++)
                {
                    bool inside = x > x1 + inner && x < x2 - inner && y > y1 + inner && y < y2 - inner;
                    if (inside) continue;
                    int i = (y * width + x) * channels;
                    for (int c = 0; c < channels; c++) data[i + c] = value[c];
                }
        }

        /// <summary>Writes the image as JPEG.</summary>
        public void Save(string fileName)
        {
            // The file is always written as JPEG whatever its extension, unlike Emgu, which picks
            // the format from the extension.
            Pixels.Save(FilePath.Normalize(fileName), data, width, height, channels);
        }

        private static int ChannelsOf(Type color)
        {
            // Only Bgr and Gray are accepted, and any other colour type throws
            // NotSupportedException, unlike Emgu, which also takes types such as Bgra, Hsv and
            // Rgb.
            if (color == typeof(Bgr)) return 3;
            if (color == typeof(Gray)) return 1;
            throw new NotSupportedException("Colour type not supported: " + color.Name);
        }

        private static void CheckDepth()
        {
            // Any depth but byte throws here, unlike Emgu, which also builds float and double
            // images.
            if (typeof(TDepth) != typeof(byte))
                throw new NotSupportedException("Only 8-bit (byte) images are supported.");
        }

        private static byte Clamp(double v)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
        }
    }
}
