// Stand-in for the Receita Federal CNPJ look-up (called by SELSATOR.RF.ReceitaFederal).
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    /// <summary>
    /// GET ?cnpj=... answers the company registered under that CNPJ (data/receitafederal.json, one record
    /// per company, keyed by empresa_cnpj); 404 for a CNPJ it does not hold. Punctuation in the CNPJ is ignored.
    /// </summary>
    public class ReceitaFederal : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string cnpj = new string((context.Request.QueryString["cnpj"] ?? "").Where(char.IsDigit).ToArray()).TrimStart('0');
            JArray empresas = JArray.Parse(File.ReadAllText(Path.Combine(context.Request.PhysicalApplicationPath, "data", "receitafederal.json")));
            JToken empresa = empresas.FirstOrDefault(e => cnpj != "" && (string)e["empresa_cnpj"] == cnpj);
            context.Response.ContentType = "application/json";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            if (empresa == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Write(JsonConvert.SerializeObject(new { codigoResultado = -1, descricaoResultado = "CNPJ NÃO ENCONTRADO." }));
            }
            else
                context.Response.Write(empresa.ToString(Formatting.None));
        }
    }
}
