/*
 * Calls an HTTP JSON boleto API whose base address and key each instance reads from the BOLETO
 * section of filecnfg.ini. Every request goes to URL with the action in the acao query parameter,
 * and NovoCliente adds the key as an X-Api-Key header. GetUnidades, GerarBoleto and
 * VerificaStatusBoleto go through Enviar and deserialize its body, so a 4xx refusal still yields
 * an object. GetPdfBoleto downloads the raw bytes itself and returns them as base64.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LANREDOR.BOLETO;

namespace ECVMAXWS_INTEGRACAO.BOLETO
{
    /// <summary>
    /// CLIENTE DA API DE BOLETOS (HTTP JSON): UNIDADES, EMISSAO, SITUACAO E PDF DO BOLETO
    /// </summary>
    public class BoletoTO
    {
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "BOLETO", "URL");
        private string KEY = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "BOLETO", "KEY");

        public List<Unidade> GetUnidades()
        {
            return ECVMAXWS_UTIL.JSON.Convert.toObject<List<Unidade>>(Enviar("GET", "unidades", null));
        }

        public BoletoSaida GerarBoleto(BoletoEntrada boleto)
        {
            return ECVMAXWS_UTIL.JSON.Convert.toObject<BoletoSaida>(Enviar("POST", "gerar", ECVMAXWS_UTIL.JSON.Convert.toJson(boleto)));
        }

        public StatusBoleto VerificaStatusBoleto(string numeroBoleto)
        {
            // The acao text already holds "&numeroDocumento=...", so when Enviar appends it after
            // "?acao=" it forms a second query parameter. The number is escaped so that characters
            // such as & or spaces stay inside that parameter.
            return ECVMAXWS_UTIL.JSON.Convert.toObject<StatusBoleto>(Enviar("GET", "status&numeroDocumento=" + Uri.EscapeDataString(numeroBoleto), null));
        }

        /// <summary>PDF DO BOLETO EM BASE64</summary>
        public string GetPdfBoleto(string numeroBoleto)
        {
            // This call does not go through Enviar, so any HTTP error status here reaches the
            // caller as a WebException rather than as a body.
            using (WebClient client = NovoCliente())
                return Convert.ToBase64String(client.DownloadData(URL + "?acao=pdf&numeroDocumento=" + Uri.EscapeDataString(numeroBoleto)));
        }

        private WebClient NovoCliente()
        {
            WebClient client = new WebClient();
            client.Encoding = Encoding.UTF8;
            client.Headers["X-Api-Key"] = KEY;
            return client;
        }

        /// <summary>DEVOLVE O CORPO DA RESPOSTA; UMA RECUSA DA API (4xx) TRAZ NO CORPO O codigoResultado E A descricaoResultado</summary>
        private string Enviar(string metodo, string acao, string json)
        {
            using (WebClient client = NovoCliente())
            {
                try
                {
                    if (metodo == "GET")
                        return client.DownloadString(URL + "?acao=" + acao);
                    // The content type is set only on the non-GET path, where a JSON body is
                    // uploaded with the given method.
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return client.UploadString(URL + "?acao=" + acao, metodo, json);
                }
                catch (WebException e)
                {
                    HttpWebResponse resposta = e.Response as HttpWebResponse;
                    // A failure with no HTTP response, such as a timeout or a name lookup error,
                    // is rethrown, and so is a 5xx status. Any other failing status returns its
                    // body, which holds codigoResultado and descricaoResultado, to the caller for
                    // deserialization.
                    if (resposta == null || (int)resposta.StatusCode >= 500) throw;
                    using (StreamReader leitor = new StreamReader(resposta.GetResponseStream(), Encoding.UTF8))
                        return leitor.ReadToEnd();
                }
            }
        }
    }
}
