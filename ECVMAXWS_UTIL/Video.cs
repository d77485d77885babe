using System;
using System.IO;

namespace ECVMAXWS_UTIL
{
    /// <summary>
    /// GRAVACAO DOS VIDEOS RECEBIDOS EM BASE64
    /// </summary>
    public static class Video
    {
        /// <summary>GRAVA O VIDEO NA PASTA E DEVOLVE O CAMINHO DO ARQUIVO (NULL EM CASO DE ERRO)</summary>
        public static string SalvarVideoBase64(string videoBase64, string pasta, string nomeArquivo)
        {
            try
            {
                pasta = pasta.Replace('\\', '/');
                Directory.CreateDirectory(pasta);
                string caminho = Path.Combine(pasta, nomeArquivo);
                File.WriteAllBytes(caminho, System.Convert.FromBase64String(videoBase64));
                return caminho;
            }
            catch (Exception e)
            {
                ERROR.Err.LogError(e, "SalvarVideoBase64", typeof(Video).Namespace);
                return null;
            }
        }
    }
}
