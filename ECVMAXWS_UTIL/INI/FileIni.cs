/*
 * Reads one value from an INI file by scanning it line by line. The scan tracks the current
 * [section] and returns the value of the first matching key, trimmed. Section and key names match
 * case-insensitively. A missing file or missing key gives "".
 */
using System;
using System.IO;

namespace ECVMAXWS_UTIL.INI
{
    /// <summary>
    /// LEITURA DE ARQUIVOS .INI ([SECAO] CHAVE=VALOR)
    /// </summary>
    public static class FileIni
    {
        public static string IniReadValue(string path, string section, string key)
        {
            // Backslashes become forward slashes and doubled slashes are collapsed before the file
            // is checked.
            path = path.Replace('\\', '/').Replace("//", "/");
            if (!File.Exists(path)) return "";
            string secao = null;
            foreach (string linha in File.ReadAllLines(path))
            {
                string l = linha.Trim();
                // A bracketed line switches the current section. Lines that come before any header
                // have a null section, so they never match a named section. The key is split at
                // the first '=', so the value itself may contain '='.
                if (l.StartsWith("[") && l.EndsWith("]"))
                    secao = l.Substring(1, l.Length - 2).Trim();
                else if (string.Equals(secao, section, StringComparison.OrdinalIgnoreCase) && l.Contains("=")
                    && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return l.Substring(l.IndexOf('=') + 1).Trim();
            }
            return "";
        }
    }
}
