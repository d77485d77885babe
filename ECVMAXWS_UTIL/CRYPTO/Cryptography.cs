/*
 * Encrypts and decrypts strings with AES, deriving the key and IV through PBKDF2
 * (Rfc2898DeriveBytes, 1000 iterations, fixed ASCII salt) from the configured key, and exchanges
 * ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ECVMAXWS_UTIL.CRYPTO
{
    /// <summary>
    /// CRIPTOGRAFIA SIMETRICA (AES) COM A CHAVE DO SISTEMA (filecnfg.ini [CRYPTO] KEY); TEXTO CIFRADO EM BASE64
    /// </summary>
    public static class Cryptography
    {
        /// <summary>
        /// Read once, when the class is first used, so a changed INI value takes effect only after
        /// the process restarts.
        /// </summary>
        private static readonly string CHAVE = INI.FileIni.IniReadValue(ClsUtil.PATHCONFIG + "filecnfg.ini", "CRYPTO", "KEY");
        private static readonly byte[] SAL = Encoding.ASCII.GetBytes("ECVMAXWS_UTIL.CRYPTO");

        private static SymmetricAlgorithm Algoritmo()
        {
            var aes = Aes.Create();
            using (var derivada = new Rfc2898DeriveBytes(CHAVE, SAL, 1000))
            {
                aes.Key = derivada.GetBytes(32);
                aes.IV = derivada.GetBytes(16);
            }
            return aes;
        }

        public static string Encrypt(string texto)
        {
            using (var aes = Algoritmo())
            using (var cifrador = aes.CreateEncryptor())
            {
                // Null is encrypted like an empty string. Padding turns "" into one 16-byte block,
                // which is 24 Base64 characters, and Decrypt returns that to "".
                byte[] dados = Encoding.UTF8.GetBytes(texto ?? "");
                return Convert.ToBase64String(cifrador.TransformFinalBlock(dados, 0, dados.Length));
            }
        }

        public static string Decrypt(string texto)
        {
            if (string.IsNullOrEmpty(texto)) return "";
            using (var aes = Algoritmo())
            using (var decifrador = aes.CreateDecryptor())
            {
                byte[] dados = Convert.FromBase64String(texto);
                return Encoding.UTF8.GetString(decifrador.TransformFinalBlock(dados, 0, dados.Length));
            }
        }
    }
}
