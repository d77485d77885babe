/*
 * Appends exception reports to one log file per day under a folder, by default "logs" in the
 * application base directory. Each entry is one timestamped line with origem.metodo and the full
 * exception text. Writes are serialized by a shared lock, and any failure while logging is
 * swallowed so the caller never gets an exception from it.
 */
using System;
using System.IO;

namespace ECVMAXWS_UTIL.ERROR
{
    /// <summary>
    /// REGISTRO DE ERROS EM ARQUIVO (PASTA logs DO SERVIDOR)
    /// </summary>
    public static class Err
    {
        private static readonly object trava = new object();

        public static void LogError(Exception e, string metodo, string origem)
        {
            LogErrorWithPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs"), e, metodo, origem);
        }

        public static void LogErrorWithPath(string pasta, Exception e, string metodo, string origem)
        {
            try
            {
                // The lock makes appends from different threads of this process go one at a time
                // into the same daily file.
                lock (trava)
                {
                    Directory.CreateDirectory(pasta);
                    // Concatenating the exception calls its ToString, which includes the type,
                    // message and stack trace. Stack traces span several lines.
                    File.AppendAllText(Path.Combine(pasta, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + origem + "." + metodo + " | " + e + Environment.NewLine);
                }
            }
            catch (Exception) { }
        }
    }
}
