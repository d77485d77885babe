// Stand-in for the CEP (postal code) address look-up (called by SELSATOR.CEP.Cep).
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    /// <summary>
    /// GET ?cep=... answers {State, City, District, Street} of that CEP from data/cep.json; 404 for a CEP
    /// it does not hold. A hyphen in the CEP is ignored.
    /// </summary>
    public class Cep : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string cep = new string((context.Request.QueryString["cep"] ?? "").Where(char.IsDigit).ToArray());
            JArray enderecos = JArray.Parse(File.ReadAllText(Path.Combine(context.Request.PhysicalApplicationPath, "data", "cep.json")));
            JObject endereco = (JObject)enderecos.FirstOrDefault(e => (string)e["cep"] == cep);
            context.Response.ContentType = "application/json";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            if (endereco == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Write("{\"erro\":\"CEP NÃO ENCONTRADO\"}");
                return;
            }
            endereco.Remove("cep");
            context.Response.Write(endereco.ToString(Formatting.None));
        }
    }
}
