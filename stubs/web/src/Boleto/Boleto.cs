// Stand-in for the boleto provider (billing API behind ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;

namespace Stubs
{
    /// <summary>
    /// Billing API over HTTP/JSON, operation in the query string (acao=...), key in the X-Api-Key header.
    /// Units, services (with their price) and the accepted key come from data/boleto.json; the boletos it
    /// issues are kept in App_Data/boletos.json. A boleto stays unpaid ("PENDENTE") until acao=pagar,
    /// an operation only tests call.
    /// </summary>
    public class Boleto : IHttpHandler
    {
        public class Dados
        {
            public string chave { get; set; }
            public long primeiroNumero { get; set; }
            public int diasVencimento { get; set; }
            public List<Unidade> unidades { get; set; }
            public List<Servico> servicos { get; set; }
        }

        public class Unidade { public int id { get; set; } public string nome { get; set; } public string endereco { get; set; } }

        public class Servico { public int id { get; set; } public string descricao { get; set; } public decimal valor { get; set; } }

        public class Cliente
        {
            public bool fisica { get; set; }
            public string nome { get; set; }
            public string cpfCnpj { get; set; }
            public string endereco { get; set; }
            public string bairro { get; set; }
            public string cidade { get; set; }
            public string cep { get; set; }
            public string uf { get; set; }
            public string dd { get; set; }
            public string telefone { get; set; }
            public string email { get; set; }
            public string placa { get; set; }
        }

        public class Entrada { public int unidade { get; set; } public int servico { get; set; } public Cliente cliente { get; set; } }

        public class Emitido
        {
            public string numeroDocumento { get; set; }
            public int unidade { get; set; }
            public int servico { get; set; }
            public decimal valor { get; set; }
            public Cliente cliente { get; set; }
            public DateTime emissao { get; set; }
            public DateTime vencimento { get; set; }
            public string statusPagamento { get; set; }
            public DateTime? pagamento { get; set; }
        }

        private static readonly object trava = new object();

        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string raiz = context.Request.PhysicalApplicationPath;
            Dados dados = JsonConvert.DeserializeObject<Dados>(File.ReadAllText(Path.Combine(raiz, "data", "boleto.json")));
            if (context.Request.Headers["X-Api-Key"] != dados.chave)
            {
                Responder(context, 403, Resultado(-1, "CHAVE DE ACESSO INVÁLIDA."));
                return;
            }
            string acao = context.Request.QueryString["acao"];
            string numero = context.Request.QueryString["numeroDocumento"];
            bool post = context.Request.HttpMethod == "POST";
            string arquivo = Path.Combine(raiz, "App_Data", "boletos.json");
            lock (trava)
            {
                List<Emitido> boletos = File.Exists(arquivo) ? JsonConvert.DeserializeObject<List<Emitido>>(File.ReadAllText(arquivo)) : new List<Emitido>();
                Emitido boleto = boletos.FirstOrDefault(b => b.numeroDocumento == numero);
                if (acao == "unidades" && !post)
                    Responder(context, 200, dados.unidades);
                else if (acao == "gerar" && post)
                    Gerar(context, dados, boletos, arquivo);
                else if ((acao == "status" || acao == "pdf" || acao == "pagar") && boleto == null)
                    Responder(context, 404, Resultado(-1, "BOLETO NÃO ENCONTRADO."));
                else if (acao == "status" && !post)
                    Responder(context, 200, Status(boleto));
                else if (acao == "pdf" && !post)
                {
                    context.Response.ContentType = "application/pdf";
                    byte[] pdf = Pdf(boleto, dados);
                    context.Response.OutputStream.Write(pdf, 0, pdf.Length);
                }
                else if (acao == "pagar" && post)
                {
                    boleto.statusPagamento = "PAGO";
                    boleto.pagamento = DateTime.Now;
                    Salvar(arquivo, boletos);
                    Responder(context, 200, Status(boleto));
                }
                else
                    Responder(context, 404, Resultado(-1, "OPERAÇÃO NÃO ENCONTRADA."));
            }
        }

        private static void Gerar(HttpContext context, Dados dados, List<Emitido> boletos, string arquivo)
        {
            Entrada entrada;
            using (StreamReader leitor = new StreamReader(context.Request.InputStream))
                entrada = JsonConvert.DeserializeObject<Entrada>(leitor.ReadToEnd());
            Servico servico = entrada == null ? null : dados.servicos.FirstOrDefault(s => s.id == entrada.servico);
            if (entrada == null || !dados.unidades.Any(u => u.id == entrada.unidade))
                Responder(context, 400, Resultado(-1, "UNIDADE NÃO ENCONTRADA."));
            else if (servico == null)
                Responder(context, 400, Resultado(-1, "SERVIÇO NÃO ENCONTRADO."));
            else if (entrada.cliente == null || string.IsNullOrWhiteSpace(entrada.cliente.nome) || string.IsNullOrWhiteSpace(entrada.cliente.cpfCnpj))
                Responder(context, 400, Resultado(-1, "INFORME NOME E CPF/CNPJ DO CLIENTE."));
            else
            {
                Emitido boleto = new Emitido
                {
                    numeroDocumento = (boletos.Count == 0 ? dados.primeiroNumero : boletos.Max(b => long.Parse(b.numeroDocumento)) + 1).ToString(),
                    unidade = entrada.unidade,
                    servico = entrada.servico,
                    valor = servico.valor,
                    cliente = entrada.cliente,
                    emissao = DateTime.Now,
                    vencimento = DateTime.Today.AddDays(dados.diasVencimento),
                    statusPagamento = "PENDENTE"
                };
                boletos.Add(boleto);
                Salvar(arquivo, boletos);
                Responder(context, 200, new { boleto.numeroDocumento, boleto.valor, codigoResultado = 0, descricaoResultado = "BOLETO GERADO." });
            }
        }

        private static object Status(Emitido boleto)
        {
            return new { boleto.statusPagamento, boleto.valor, codigoResultado = 0, descricaoResultado = "" };
        }

        private static object Resultado(long codigo, string descricao)
        {
            return new { codigoResultado = codigo, descricaoResultado = descricao };
        }

        private static void Salvar(string arquivo, List<Emitido> boletos)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            File.WriteAllText(arquivo, JsonConvert.SerializeObject(boletos, Formatting.Indented));
        }

        private static void Responder(HttpContext context, int status, object corpo)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            context.Response.Write(JsonConvert.SerializeObject(corpo));
        }

        /// <summary>One-page PDF (Helvetica, WinAnsi) with the boleto's data.</summary>
        private static byte[] Pdf(Emitido boleto, Dados dados)
        {
            var br = new System.Globalization.CultureInfo("pt-BR");
            Unidade unidade = dados.unidades.First(u => u.id == boleto.unidade);
            string[] linhas =
            {
                "BOLETO BANCARIO",
                "Beneficiario: " + unidade.nome + " - " + unidade.endereco,
                "Servico: " + dados.servicos.First(s => s.id == boleto.servico).descricao,
                "Numero do documento: " + boleto.numeroDocumento,
                "Valor: R$ " + boleto.valor.ToString("N2", br),
                "Emissao: " + boleto.emissao.ToString("dd/MM/yyyy") + "   Vencimento: " + boleto.vencimento.ToString("dd/MM/yyyy"),
                "Pagador: " + boleto.cliente.nome + " - " + boleto.cliente.cpfCnpj,
                "Placa: " + boleto.cliente.placa,
                "Situacao: " + boleto.statusPagamento
            };
            return PdfSimples.Gerar(linhas);
        }
    }
}
