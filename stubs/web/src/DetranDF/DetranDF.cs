// Stand-in for the DETRAN-DF API: issues OAuth2 tokens (Keycloak style) to the clients held in data/detrandf.json,
// answers the R921 vehicle query (old and new generation, API 5) and the debts of the vehicles held there,
// and records the inspections sent (in memory), answering each one's number.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class DetranDF : IHttpHandler
    {
        private class Sessao
        {
            public string Cliente;
            public DateTime Expira;
        }

        private static readonly object trava = new object();
        private static JObject dados;
        private static readonly Dictionary<string, Sessao> tokens = new Dictionary<string, Sessao>();
        private static readonly List<JObject> vistorias = new List<JObject>();

        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest req = context.Request;
            string caminho = req.PathInfo.Trim('/');
            bool get = req.HttpMethod == "GET", post = req.HttpMethod == "POST";
            lock (trava)
            {
                if (dados == null)
                    dados = JObject.Parse(File.ReadAllText(context.Server.MapPath("~/data/detrandf.json")));

                if (post && caminho == "token")
                {
                    Token(context);
                    return;
                }
                JObject cliente = Autenticar(req);
                if (cliente == null)
                {
                    context.Response.AddHeader("WWW-Authenticate", "Bearer error=\"invalid_token\"");
                    Responder(context, 401, ErroOAuth("invalid_token", "Token ausente, invalido ou expirado"));
                    return;
                }

                string[] partes = caminho.Split('/');
                if (get && partes.Length == 3 && partes[0] == "veiculo")
                    R921(context, partes[1], partes[2]);
                else if (get && partes.Length == 4 && partes[0] == "veiculo" && partes[3] == "debitos")
                    Debitos(context, partes[1], partes[2]);
                else if (get && (caminho == "v2/veiculo" || caminho == "v5/veiculo"))
                    VeiculoNew(context, cliente, caminho == "v5/veiculo");
                else if (post && (caminho == "vistoria" || caminho == "v2/vistoria" || caminho == "v5/vistoria"))
                    Vistoria(context);
                else
                    Responder(context, 404, Status("404", "Recurso inexistente: " + req.HttpMethod + " /" + caminho, ""));
            }
        }

        // POST token: grant_type=password (client_id, client_secret, username, password)
        private void Token(HttpContext context)
        {
            var f = context.Request.Form;
            JObject cliente = Clientes().FirstOrDefault(c => (string)c["client_id"] == f["client_id"] && (string)c["client_secret"] == f["client_secret"]);
            if (cliente == null)
            {
                Responder(context, 401, ErroOAuth("invalid_client", "Invalid client credentials"));
                return;
            }
            // Only grant_type=password is accepted. The refresh_token handed out below is never
            // stored, so with valid client credentials a refresh request is refused here with
            // unsupported_grant_type, whereas Keycloak answers grant_type=refresh_token with new
            // tokens.
            if (f["grant_type"] != "password")
            {
                Responder(context, 400, ErroOAuth("unsupported_grant_type", "Unsupported grant_type"));
                return;
            }
            if (!cliente["usuarios"].Any(u => (string)u["username"] == f["username"] && (string)u["password"] == f["password"]))
            {
                Responder(context, 401, ErroOAuth("invalid_grant", "Invalid user credentials"));
                return;
            }

            int expiresIn = (int)dados["token"]["expires_in"];
            // The access token is an opaque GUID, looked up only in the in-memory tokens map, not
            // a signed JWT as Keycloak issues, so it carries no claims a client could read.
            string access = Guid.NewGuid().ToString("N");
            tokens[access] = new Sessao { Cliente = f["client_id"], Expira = DateTime.Now.AddSeconds(expiresIn) };
            Responder(context, 200, new JObject
            {
                ["access_token"] = access,
                ["expires_in"] = expiresIn,
                ["refresh_expires_in"] = dados["token"]["refresh_expires_in"],
                ["refresh_token"] = Guid.NewGuid().ToString("N"),
                ["token_type"] = "Bearer",
                ["not-before-policy"] = 0,
                ["session_state"] = Guid.NewGuid().ToString(),
                ["scope"] = "profile email"
            });
        }

        private JObject Autenticar(HttpRequest req)
        {
            string cabecalho = req.Headers["Authorization"] ?? "";
            Sessao sessao;
            if (!cabecalho.StartsWith("Bearer ") || !tokens.TryGetValue(cabecalho.Substring(7).Trim(), out sessao) || sessao.Expira < DateTime.Now)
                return null;
            return Clientes().First(c => (string)c["client_id"] == sessao.Cliente);
        }

        // GET veiculo/{placa}/{renavam}: R921 (old generation)
        private void R921(HttpContext context, string placa, string renavam)
        {
            JObject veiculo = Veiculo(placa, renavam, null);
            if (veiculo == null)
            {
                Responder(context, 404, new JObject { ["codRetorno"] = "001", ["msgRetorno"] = "VEICULO NAO ENCONTRADO", ["placa"] = placa, ["renavam"] = renavam });
                return;
            }
            JObject r921 = (JObject)veiculo["r921"].DeepClone();
            r921["codRetorno"] = "000";
            r921["msgRetorno"] = "TRANSACAO EFETUADA";
            r921["placa"] = veiculo["placa"];
            r921["renavam"] = veiculo["renavam"];
            Responder(context, 200, r921);
        }

        // GET v2/veiculo and v5/veiculo (?placa&renavam&chassi&ufJurisdicao[&cpfVistoriador]): new generation
        private void VeiculoNew(HttpContext context, JObject cliente, bool api5)
        {
            var q = context.Request.QueryString;
            JObject veiculo = Veiculo(q["placa"], q["renavam"], q["chassi"]);
            string erro = null, codigo = null;
            if (veiculo == null)
            { codigo = "404"; erro = "Veiculo nao encontrado"; }
            else if (!string.IsNullOrEmpty(q["ufJurisdicao"]) && !Igual((string)veiculo["r921"]["ufJuridicaoVeiculo"], q["ufJurisdicao"]))
            { codigo = "422"; erro = "Veiculo nao pertence a jurisdicao " + q["ufJurisdicao"]; }
            else if (api5 && !cliente["vistoriadores"].Any(c => (string)c == Digitos(q["cpfVistoriador"])))
            { codigo = "403"; erro = "Vistoriador nao credenciado junto ao DETRAN-DF"; }
            if (erro != null)
            {
                JObject status = Status(codigo, erro, "Confira os dados informados");
                Responder(context, int.Parse(codigo), new JObject
                {
                    ["codigoHttp"] = codigo,
                    ["descricao"] = erro,
                    ["tr921Response"] = new JObject { ["placa"] = q["placa"], ["renavam"] = q["renavam"], ["status"] = status }
                });
                return;
            }

            JObject r921 = (JObject)veiculo["r921"].DeepClone();
            r921["placa"] = veiculo["placa"];
            r921["renavam"] = veiculo["renavam"];
            r921["codMarcaModelo"] = r921["codMarcaMod"];
            r921["codMunicipioEmplacamento"] = r921["codMunicEmplacamento"];
            r921.Remove("codMarcaMod");
            r921.Remove("codMunicEmplacamento");
            var baseLocal = new JObject
            {
                ["chassi"] = veiculo["chassi"], ["placa"] = veiculo["placa"], ["renavam"] = veiculo["renavam"],
                ["codMarcaModelo"] = r921["codMarcaModelo"], ["marcaModelo"] = r921["marcaModelo"],
                ["codCor"] = r921["codCor"], ["cor"] = r921["cor"], ["codCombustivel"] = r921["codCombustivel"], ["combustivel"] = r921["combustivel"],
                ["codEspecie"] = r921["codEspecieVeic"], ["especie"] = r921["especie"], ["codTipo"] = r921["codTipoVeiculo"], ["tipo"] = r921["tipoVeiculo"],
                ["codCategoria"] = r921["codCategoriaVeic"], ["nomeCategoria"] = r921["descricaoCategoriaVeic"],
                ["nomeProprietario"] = r921["nomeDetentor"], ["cpfCgcProprietario"] = r921["numIdentDetententor"],
                ["municipio"] = r921["municipioEmplacamento"], ["uf"] = r921["ufJuridicaoVeiculo"]
            };
            Responder(context, 200, new JObject
            {
                ["codigoHttp"] = "200",
                ["descricao"] = "OK",
                ["tr921Response"] = new JObject { ["placa"] = veiculo["placa"], ["renavam"] = veiculo["renavam"], ["retorno"] = r921, ["status"] = Status("200", "OK", "") },
                ["dtoConsultaBaseLocal"] = baseLocal
            });
        }

        // GET veiculo/{placa}/{renavam}/debitos: totals and summary worked out from the debts held
        private void Debitos(HttpContext context, string placa, string renavam)
        {
            JObject veiculo = Veiculo(placa, renavam, null);
            if (veiculo == null)
            {
                Responder(context, 404, new JObject { ["codigo"] = "404", ["mensagem"] = "Veiculo nao encontrado", ["temDebito"] = false, ["completo"] = false });
                return;
            }
            JObject debito = (JObject)veiculo["debitos"].DeepClone();
            var licenciamentos = debito["licenciamento"].Children<JObject>().Where(l => (string)l["quitado"] != "S" && (string)l["isento"] != "S").ToList();
            decimal totalLicenciamento = licenciamentos.Sum(l => Valor(l["valorTotal"]));

            var infracoes = debito["infracoesVeiculo"].Children<JObject>().ToList();
            var vencidas = infracoes.Where(i => (string)i["vencida"] == "S").ToList();
            var aVencer = infracoes.Where(i => (string)i["vencida"] != "S").ToList();
            decimal totalInfracoes = infracoes.Sum(i => Valor(i["valor"]));
            int ipva = debito["debitosIpva"]["debitosIPVA"].Count();

            debito["codigo"] = "200";
            debito["mensagem"] = "OK";
            debito["totalLicenciamento"] = Texto(totalLicenciamento);
            debito["resumoInfracoes"] = new JObject
            {
                ["qtdVencidas"] = vencidas.Count.ToString(), ["valorVencidas"] = Texto(vencidas.Sum(i => Valor(i["valor"]))),
                ["qtdAVencer"] = aVencer.Count.ToString(), ["valorAVencer"] = Texto(aVencer.Sum(i => Valor(i["valor"]))),
                ["valorComDescontoAVencer"] = Texto(aVencer.Sum(i => Valor(i["valorDesconto"]))),
                ["valorTotal"] = Texto(totalInfracoes)
            };
            debito["temDebito"] = totalLicenciamento > 0 || totalInfracoes > 0 || ipva > 0;
            debito["completo"] = true;
            debito["statusEndpoints"] = new JArray(
                new JObject { ["enpoint"] = "licenciamento", ["mensagem"] = "OK", ["httpCode"] = "200" },
                new JObject { ["enpoint"] = "infracoes", ["mensagem"] = "OK", ["httpCode"] = "200" },
                new JObject { ["enpoint"] = "ipva", ["mensagem"] = "OK", ["httpCode"] = "200" });
            Responder(context, 200, debito);
        }

        // POST vistoria, v2/vistoria, v5/vistoria: records the inspection of a vehicle held and answers its number
        private void Vistoria(HttpContext context)
        {
            JObject vistoria;
            try
            {
                vistoria = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
            }
            catch (JsonException)
            {
                Responder(context, 400, new JObject { ["status"] = Status("400", "JSON invalido", "") });
                return;
            }
            string placa = (string)vistoria["placa"], renavam = (string)vistoria["renavam"];
            JObject veiculo = Veiculo(placa, renavam, null);
            string erro = veiculo == null ? "Veiculo nao encontrado"
                : string.IsNullOrEmpty((string)vistoria["resultadoVistoria"]) ? "Resultado da vistoria nao informado" : null;
            if (erro != null)
            {
                Responder(context, 422, new JObject { ["status"] = Status("422", erro, "Confira os dados da vistoria") });
                return;
            }
            vistoria["idVistoria"] = ((int)dados["primeiraVistoria"] + vistorias.Count).ToString();
            vistorias.Add(vistoria);
            Responder(context, 201, new JObject { ["status"] = Status("201", "Vistoria registrada", ""), ["vistoria"] = vistoria });
        }

        private static IEnumerable<JObject> Clientes()
        {
            return dados["clientes"].Children<JObject>();
        }

        private static JObject Veiculo(string placa, string renavam, string chassi)
        {
            if (string.IsNullOrEmpty(placa) && string.IsNullOrEmpty(renavam) && string.IsNullOrEmpty(chassi))
                return null;
            return dados["veiculos"].Children<JObject>().FirstOrDefault(v =>
                (string.IsNullOrEmpty(placa) || Igual((string)v["placa"], placa.Replace("-", "")))
                && (string.IsNullOrEmpty(renavam) || ((string)v["renavam"]).TrimStart('0') == renavam.TrimStart('0'))
                && (string.IsNullOrEmpty(chassi) || Igual((string)v["chassi"], chassi)));
        }

        private static bool Igual(string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static string Digitos(string valor)
        {
            return new string((valor ?? "").Where(char.IsDigit).ToArray());
        }

        private static decimal Valor(JToken valor)
        {
            decimal d;
            return decimal.TryParse((string)valor, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private static string Texto(decimal valor)
        {
            return valor.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static JObject Status(string codigoHttp, string descricao, string orientacoes)
        {
            return new JObject { ["codigoHttp"] = codigoHttp, ["descricao"] = descricao, ["orientacoesAoUsuario"] = orientacoes };
        }

        private static JObject ErroOAuth(string erro, string descricao)
        {
            return new JObject { ["error"] = erro, ["error_description"] = descricao };
        }

        private static void Responder(HttpContext context, int status, JObject corpo)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.Write(corpo.ToString(Formatting.None));
        }
    }
}
