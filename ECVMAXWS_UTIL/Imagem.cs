/*
 * Re-encodes inspection images as JPEG, makes 160-pixel-wide thumbnails and hashes raw bytes. Both
 * image methods decode with GDI+ and pass the result to SalvarJpeg, which looks up the JPEG
 * encoder and applies a quality parameter.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace ECVMAXWS_UTIL
{
    /// <summary>
    /// TRATAMENTO DAS IMAGENS DAS VISTORIAS
    /// </summary>
    public static class Imagem
    {
        private static byte[] SalvarJpeg(Image imagem, long qualidade)
        {
            using (var ms = new MemoryStream())
            {
                var parametros = new EncoderParameters(1);
                parametros.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualidade);
                // The JPEG codec is found by its format GUID, because the quality setting only
                // applies through an encoder-specific Save overload.
                imagem.Save(ms, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), parametros);
                return ms.ToArray();
            }
        }

        /// <summary>RECOMPRIME A IMAGEM EM JPEG COM A QUALIDADE INFORMADA (0 A 100)</summary>
        public static byte[] CompressImage(byte[] imagem, int qualidade)
        {
            using (var ms = new MemoryStream(imagem))
            using (var original = Image.FromStream(ms))
                return SalvarJpeg(original, qualidade);
        }

        /// <summary>MINIATURA DA IMAGEM (LARGURA 160)</summary>
        public static byte[] GetTumnailImage(byte[] imagem)
        {
            // The height keeps the aspect ratio, and the multiplication is done before the integer
            // division. For example, 1200x900 gives 900 * 160 / 1200 = 120. Narrower images are
            // scaled up to 160.
            using (var ms = new MemoryStream(imagem))
            using (var original = Image.FromStream(ms))
            using (var miniatura = new Bitmap(original, 160, Math.Max(1, original.Height * 160 / original.Width)))
                return SalvarJpeg(miniatura, 80);
        }

        /// <summary>
        /// Returns the MD5 digest as 32 lowercase hexadecimal characters, without separators.
        /// </summary>
        public static string GetMD5FromByteArray(byte[] dados)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(dados)).Replace("-", "").ToLower();
        }
    }
}
