// Stand-in for the Prodesp relay (DETRAN-SP): its stored data and the work behind each operation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    // A consultation (vehicle looked up at Prodesp); an inspection is sent against it once.
    public class ConsultaSP
    {
        public long Codigo; public long Tipo; public string Token; public string Placa;
        public bool Utilizada; public int Envios; public string Autorizacao;
    }

    // An inspection report recorded by Prodesp.
    public class LaudoSP
    {
        public string Numero; public string Status; public string Modalidade; public string Token;
        public long Consulta; public string Placa; public long Renavam; public string Chassi; public string Vistoriador;
        public DateTime Recebido; public bool Retificado; public bool Assinado;
    }

    public class EstadoProdesp
    {
        public long ProximaConsulta = 70000001; public long ProximoLaudo = 1000000001;
        public List<ConsultaSP> Consultas = new List<ConsultaSP>();
        public List<LaudoSP> Laudos = new List<LaudoSP>();
    }

    public static class ProdespRelay
    {
        // Error codes the callers act on: 19/20 transient (resend), 71 consultation unusable (new consultation), 123 not authorised (authorise, resend).
        const long TOKEN_INVALIDO = 1, JSON_INVALIDO = 2, VEICULO_NAO_ENCONTRADO = 10, DADOS_NAO_CONFEREM = 11, CPF_INVALIDO = 12,
                   CONSULTA_INVALIDA = 71, NAO_AUTORIZADA = 123, POSTO_NAO_ENCONTRADO = 60, FORA_DO_POSTO = 61,
                   EMPRESA_NAO_CONFERE = 62, MUNICIPIO_INVALIDO = 63, LAUDO_NAO_ENCONTRADO = 80, VISTORIADOR_NAO_CONFERE = 81;

        static readonly object trava = new object();
        static JObject seed;
        static EstadoProdesp estado;

        static string Caminho(string relativo) { return Path.Combine(HostingEnvironment.ApplicationPhysicalPath ?? AppDomain.CurrentDomain.BaseDirectory, relativo); }

        static void Carregar()
        {
            if (seed != null) return;
            seed = JObject.Parse(File.ReadAllText(Caminho("data/wsprodesp.json")));
            string arquivo = Caminho("App_Data/wsprodesp.json");
            estado = File.Exists(arquivo) ? JsonConvert.DeserializeObject<EstadoProdesp>(File.ReadAllText(arquivo)) : new EstadoProdesp();
        }

        static void Gravar()
        {
            Directory.CreateDirectory(Caminho("App_Data"));
            File.WriteAllText(Caminho("App_Data/wsprodesp.json"), JsonConvert.SerializeObject(estado));
        }

        static string Erro(long codigo, string descricao, string campo = "Erro")
        {
            var r = new JObject { ["Sucesso"] = false };
            r[campo] = new JObject { ["Codigo"] = codigo, ["CodigoSpecified"] = true, ["Descricao"] = descricao };
            return r.ToString(Formatting.None);
        }

        static string Digitos(string s) { return new string((s ?? "").Where(char.IsDigit).ToArray()).TrimStart('0'); }
        static string Placa(string s) { return (s ?? "").Replace("-", "").Trim().ToUpperInvariant(); }

        static JObject Empresa(string token)
        {
            return seed["empresas"].Cast<JObject>().FirstOrDefault(e => (string)e["token"] == token);
        }

        static string Executar(string token, string campoErro, Func<JObject, string> operacao)
        {
            lock (trava)
            {
                Carregar();
                JObject empresa = Empresa(token);
                if (empresa == null) return Erro(TOKEN_INVALIDO, "TOKEN DA EMPRESA INVALIDO.", campoErro);
                return operacao(empresa);
            }
        }

        public static string ConsultarVeiculo(string placa, long renavam, string chassi, string cpf, string token, long tipo)
        {
            return Executar(token, "Erro", empresa =>
            {
                if (Digitos(cpf).Length < 9 || Digitos(cpf).Length > 11) return Erro(CPF_INVALIDO, "CPF DO VISTORIADOR INVALIDO.");
                JObject v = seed["veiculos"].Cast<JObject>().FirstOrDefault(x =>
                    (!string.IsNullOrEmpty(placa) && (string)x["placa"] == Placa(placa)) || (renavam > 0 && (long)x["renavam"] == renavam) ||
                    (!string.IsNullOrEmpty(chassi) && (string)x["chassi"] == chassi.Trim().ToUpperInvariant()));
                if (v == null) return Erro(VEICULO_NAO_ENCONTRADO, "VEICULO NAO ENCONTRADO NA BASE DO DETRAN-SP.");
                if ((!string.IsNullOrEmpty(placa) && (string)v["placa"] != Placa(placa)) || (renavam > 0 && (long)v["renavam"] != renavam) ||
                    (!string.IsNullOrEmpty(chassi) && (string)v["chassi"] != chassi.Trim().ToUpperInvariant()))
                    return Erro(DADOS_NAO_CONFEREM, "PLACA, RENAVAM E CHASSI NAO CONFEREM.");
                var c = new ConsultaSP { Codigo = estado.ProximaConsulta++, Tipo = tipo, Token = token, Placa = (string)v["placa"] };
                estado.Consultas.Add(c);
                Gravar();
                var consulta = new JObject
                {
                    ["Codigo"] = c.Codigo, ["CodigoSpecified"] = true, ["Tipo"] = tipo, ["TipoSpecified"] = true,
                    ["Placa"] = v["placa"], ["Renavam"] = v["renavam"], ["RenavamSpecified"] = true,
                    ["Municipio"] = v["municipio"], ["MunicipioSpecified"] = true,
                    ["caracteristicas"] = v["caracteristicas"], ["proprietario"] = v["proprietario"]
                };
                return new JObject { ["Consulta"] = consulta, ["Erro"] = null }.ToString(Formatting.None);
            });
        }

        public static string Listar(string tabela, string campo, string token)
        {
            return Executar(token, "Erro", empresa =>
            {
                var lista = (JArray)seed[tabela].DeepClone();
                foreach (var condicao in lista.SelectTokens("$..CondicoesItensVistoria[*]").Cast<JObject>()) condicao.Remove("reprova");
                return new JObject { ["Sucesso"] = true, ["Erro"] = null, [campo] = lista }.ToString(Formatting.None);
            });
        }

        static JObject Posto(string cnpj, string cpf, long numero)
        {
            return seed["postos"].Cast<JObject>().FirstOrDefault(p =>
                (numero > 0 && (string)p["numeroPosto"] == numero.ToString()) ||
                (Digitos(cnpj) != "" && Digitos((string)p["cnpj"]) == Digitos(cnpj)) ||
                (Digitos(cpf) != "" && Digitos((string)p["cpf"]) == Digitos(cpf)));
        }

        static JObject PostoSaida(JObject p)
        {
            var r = new JObject();
            foreach (string campo in new[] { "numeroPosto", "dataCadastro", "razaoSocial", "nomePosto", "tipoPosto", "cnpj", "cpf", "cep", "logradouro", "numero", "complemento", "bairro", "uf", "municipio", "ddd", "telefone" })
                r[campo] = p[campo];
            r["numeroPostoSpecified"] = true; r["dataCadastroSpecified"] = true; r["numeroSpecified"] = true; r["dddSpecified"] = true; r["telefoneSpecified"] = true;
            return r;
        }

        public static string ConsultarPosto(string cnpjPosto, string cpfPosto, long numeroPosto, string token)
        {
            return Executar(token, "Erro", empresa =>
            {
                JObject p = Posto(cnpjPosto, cpfPosto, numeroPosto);
                if (p == null) return Erro(POSTO_NAO_ENCONTRADO, "POSTO NAO ENCONTRADO.");
                return new JObject { ["Sucess"] = true, ["Erro"] = null, ["Postos"] = new JArray(PostoSaida(p)) }.ToString(Formatting.None);
            });
        }

        public static string ValidarPatioPrivado(long numeroPosto, string token)
        {
            return Executar(token, "Erro", empresa =>
            {
                JObject p = Posto(null, null, numeroPosto);
                if (p == null || (string)p["tipoPosto"] != "PATIO PRIVADO") return Erro(POSTO_NAO_ENCONTRADO, "PATIO PRIVADO NAO ENCONTRADO.");
                return new JObject { ["Sucesso"] = true, ["Erro"] = null }.ToString(Formatting.None);
            });
        }

        static double Distancia(double lat1, double lon1, double lat2, double lon2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public static string Autorizar(string modalidade, double latitude, double longitude, string cnpjAutorizada, string cnpjPosto, string cpfPosto, long municipio, long consulta, string token)
        {
            return Executar(token, "Erro", empresa =>
            {
                ConsultaSP c = estado.Consultas.FirstOrDefault(x => x.Codigo == consulta && x.Token == token);
                if (c == null || c.Utilizada) return Erro(CONSULTA_INVALIDA, "CONSULTA INEXISTENTE OU JA UTILIZADA EM OUTRO PROCESSO.");
                if (cnpjAutorizada != null && Digitos(cnpjAutorizada) != Digitos((string)empresa["cnpj"]))
                    return Erro(EMPRESA_NAO_CONFERE, "CNPJ DA EMPRESA AUTORIZADA NAO CONFERE COM O TOKEN.");
                if (Digitos(cnpjPosto) != "" || Digitos(cpfPosto) != "")
                {
                    JObject p = Posto(cnpjPosto, cpfPosto, 0);
                    if (p == null) return Erro(POSTO_NAO_ENCONTRADO, "POSTO NAO ENCONTRADO.");
                    if (Distancia(latitude, longitude, (double)p["latitude"], (double)p["longitude"]) > 1000)
                        return Erro(FORA_DO_POSTO, "LOCALIZACAO DA VISTORIA FORA DO POSTO INFORMADO.");
                }
                if (modalidade == "MUNICIPIO SEM ECV" && !seed["municipios"].Any(m => (long)m["Codigo"] == municipio))
                    return Erro(MUNICIPIO_INVALIDO, "MUNICIPIO INVALIDO.");
                c.Autorizacao = modalidade;
                Gravar();
                return new JObject { ["Sucesso"] = true, ["SucessoSpecified"] = true, ["Erro"] = null }.ToString(Formatting.None);
            });
        }

        // Status of the report: I (irregular) when a condition sent fails its item in the stored checklist, else N.
        static string Status(JToken condicoes)
        {
            var reprovam = seed.SelectTokens("$..CondicoesItensVistoria[?(@.reprova == true)]")
                .Select(x => (long)x["grupo_codigo"] + "/" + (long)x["item_codigo"] + "/" + (long)x["Codigo"]).ToList();
            bool irregular = (condicoes as JArray ?? new JArray()).Any(x =>
                reprovam.Contains((long?)x["CodigoGrupo"] + "/" + (long?)x["CodigoItem"] + "/" + (long?)x["CodigoCondicao"]));
            return irregular ? "I" : "N";
        }

        static string Resultado(LaudoSP l)
        {
            var laudo = new JObject { ["Numero"] = l.Numero, ["Status"] = l.Status, ["Tentativas"] = 1, ["TentativasSpecified"] = true, ["Arquivo"] = LaudoPdf.Gerar(l) };
            return new JObject { ["Sucesso"] = true, ["SucessoSpecified"] = true, ["erro"] = null, ["Laudo"] = laudo }.ToString(Formatting.None);
        }

        public static string EnviarVistoria(string modalidade, string json, string token, bool movel)
        {
            return Executar(token, "erro", empresa =>
            {
                JObject envio;
                try { envio = JObject.Parse(json); } catch (Exception) { return Erro(JSON_INVALIDO, "DADOS DA VISTORIA INVALIDOS.", "erro"); }
                if (!(envio["Vistoria"] is JObject) || !(envio["Veiculo"] is JObject)) return Erro(JSON_INVALIDO, "DADOS DA VISTORIA INVALIDOS.", "erro");
                long consulta = (long?)envio["Vistoria"]["Consulta"] ?? 0;
                string placa = Placa((string)envio["Veiculo"]["Placa"]);
                ConsultaSP c = estado.Consultas.FirstOrDefault(x => x.Codigo == consulta && x.Token == token);
                if (c == null || c.Utilizada || c.Placa != placa)
                    return Erro(CONSULTA_INVALIDA, "CONSULTA INEXISTENTE OU JA UTILIZADA EM OUTRO PROCESSO.", "erro");
                if (movel && c.Autorizacao == null)
                    return Erro(NAO_AUTORIZADA, "VISTORIA NAO AUTORIZADA PARA A CONSULTA INFORMADA.", "erro");
                JObject v = seed["veiculos"].Cast<JObject>().First(x => (string)x["placa"] == c.Placa);
                c.Envios++;
                if (v["indisponivel"] is JObject ind && c.Envios <= (int)ind["tentativas"])
                {
                    Gravar();
                    return Erro((long)ind["codigo"], (string)ind["descricao"], "erro");
                }
                var l = new LaudoSP
                {
                    Numero = (estado.ProximoLaudo++).ToString(), Status = Status(envio["Condicoes"]), Modalidade = modalidade, Token = token,
                    Consulta = c.Codigo, Placa = placa, Renavam = (long?)envio["Veiculo"]["Renavam"] ?? 0, Chassi = (string)envio["Veiculo"]["Chassi"],
                    Vistoriador = (string)envio["Vistoria"]["Vistoriador"], Recebido = DateTime.Now
                };
                c.Utilizada = true;
                estado.Laudos.Add(l);
                Gravar();
                return Resultado(l);
            });
        }

        public static string EnviarRetificacao(string json, string token)
        {
            return Executar(token, "erro", empresa =>
            {
                JObject envio;
                try { envio = JObject.Parse(json); } catch (Exception) { return Erro(JSON_INVALIDO, "DADOS DA VISTORIA INVALIDOS.", "erro"); }
                LaudoSP l = estado.Laudos.FirstOrDefault(x => x.Numero == (string)envio["NumeroLaudo"] && x.Token == token);
                if (l == null) return Erro(LAUDO_NAO_ENCONTRADO, "LAUDO NAO ENCONTRADO.", "erro");
                l.Status = Status(envio["Condicoes"]);
                if (envio["Vistoria"] is JObject vistoria && vistoria["Vistoriador"] != null) l.Vistoriador = (string)vistoria["Vistoriador"];
                if (envio["Veiculo"] is JObject veiculo && veiculo["Chassi"] != null) l.Chassi = (string)veiculo["Chassi"];
                l.Retificado = true;
                Gravar();
                return Resultado(l);
            });
        }

        public static string EmitirLaudo(string numeroLaudo, string cpfVistoriador, string token, string signUser)
        {
            return Executar(token, "Erro", empresa =>
            {
                LaudoSP l = estado.Laudos.FirstOrDefault(x => x.Numero == numeroLaudo && x.Token == token);
                if (l == null) return Erro(LAUDO_NAO_ENCONTRADO, "LAUDO NAO ENCONTRADO.");
                if (Digitos(l.Vistoriador) != Digitos(cpfVistoriador)) return Erro(VISTORIADOR_NAO_CONFERE, "VISTORIADOR NAO CONFERE COM O DA VISTORIA.");
                l.Assinado = !string.IsNullOrEmpty(signUser);
                Gravar();
                var pdf = new JObject { ["Arquivo"] = Convert.ToBase64String(LaudoPdf.Gerar(l)) };
                return new JObject { ["Sucesso"] = true, ["SucessoSpecified"] = true, ["Erro"] = null, ["PDFLaudo"] = pdf }.ToString(Formatting.None);
            });
        }

        public static string Reemitir(string placa, string token)
        {
            return Executar(token, "erro", empresa =>
            {
                LaudoSP l = estado.Laudos.LastOrDefault(x => x.Placa == Placa(placa) && x.Token == token);
                if (l == null) return Erro(LAUDO_NAO_ENCONTRADO, "LAUDO NAO ENCONTRADO.", "erro");
                return Resultado(l);
            });
        }
    }
}
