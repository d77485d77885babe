// Stand-in for the DETRAN-PA vistoria-api: POST .../laudoVistoria checks the user, UGC and credenciada
// against data/detranpa.json, records the report (in memory, one per laudo number) and answers its protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class DetranPA : IHttpHandler
    {
        private static readonly object trava = new object();
        private static JObject dados;
        private static readonly List<JObject> laudos = new List<JObject>();

        private static readonly string[] obrigatorios = { "placa", "chassi", "numeroLaudo", "digitoVerificador", "dataHoraEmissao", "resultadovistoria" };

        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            lock (trava)
            {
                if (dados == null)
                    dados = JObject.Parse(File.ReadAllText(context.Server.MapPath("~/data/detranpa.json")));

                if (context.Request.HttpMethod != "POST" || !context.Request.PathInfo.TrimEnd('/').EndsWith("/vistoria-api/laudoVistoria"))
                {
                    Responder(context, 404, "404", "Recurso inexistente: " + context.Request.HttpMethod + " " + context.Request.PathInfo, null);
                    return;
                }
                JObject laudo;
                try
                {
                    laudo = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                }
                catch (JsonException)
                {
                    Responder(context, 400, "4", "JSON invalido", null);
                    return;
                }

                string campo = obrigatorios.FirstOrDefault(c => string.IsNullOrEmpty((string)laudo[c]));
                bool usuario = dados["usuarios"].Any(u => Igual(u, laudo, "login") && Igual(u, laudo, "senha") && Igual(u, laudo, "codUGC")
                                                        && Igual(u, laudo, "senhaUGC") && Igual(u, laudo, "cobugccob"));
                bool credenciada = dados["credenciadas"].Any(c => (string)c["cnpj"] == (string)laudo["cnpjCredenciada"] && (string)c["codECV"] == (string)laudo["codECV"]);
                JObject anterior = laudos.FirstOrDefault(l => (string)l["numeroLaudo"] == (string)laudo["numeroLaudo"] && (string)l["digitoVerificador"] == (string)laudo["digitoVerificador"]);

                if (!usuario)
                    Responder(context, 401, "1", "Usuario, senha ou UGC invalidos", null);
                else if (!credenciada)
                    Responder(context, 403, "2", "Credenciada " + laudo["cnpjCredenciada"] + " nao habilitada com o codigo ECV " + laudo["codECV"], null);
                else if (campo != null)
                    Responder(context, 400, "4", "Campo obrigatorio nao informado: " + campo, null);
                else if ((string)laudo["resultadovistoria"] != "1" && (string)laudo["resultadovistoria"] != "2")
                    Responder(context, 400, "4", "Resultado da vistoria invalido: " + laudo["resultadovistoria"], null);
                else if (anterior != null)
                    Responder(context, 409, "3", "Laudo ja registrado no protocolo " + anterior["protocolo"], anterior);
                else
                {
                    var registro = new JObject
                    {
                        ["protocolo"] = ((int)dados["primeiroProtocolo"] + laudos.Count).ToString(),
                        ["numeroLaudo"] = laudo["numeroLaudo"],
                        ["digitoVerificador"] = laudo["digitoVerificador"],
                        ["placa"] = laudo["placa"],
                        ["chassi"] = laudo["chassi"],
                        ["resultadovistoria"] = laudo["resultadovistoria"],
                        ["dataHoraEmissao"] = laudo["dataHoraEmissao"],
                        ["cnpjCredenciada"] = laudo["cnpjCredenciada"],
                        ["codECV"] = laudo["codECV"]
                    };
                    laudos.Add(registro);
                    Responder(context, 201, "0", "Laudo registrado", registro);
                }
            }
        }

        private static bool Igual(JToken usuario, JObject laudo, string campo)
        {
            return (string)usuario[campo] == (string)laudo[campo];
        }

        private static void Responder(HttpContext context, int status, string codRetorno, string mensagem, JObject laudo)
        {
            var corpo = new JObject { ["codRetorno"] = codRetorno, ["mensagem"] = mensagem };
            if (laudo != null)
                corpo["laudo"] = laudo;
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.Write(corpo.ToString(Formatting.None));
        }
    }
}
