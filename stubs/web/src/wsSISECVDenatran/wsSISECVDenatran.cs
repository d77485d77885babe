// Stand-in for the DENATRAN (SERPRO) relay wsSISECVDenatran, from its own data (data/wssisecvdenatran.json, then App_Data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using Newtonsoft.Json;

namespace Stubs
{
    [WebService(Namespace = "http://denatran.serpro.gov.br/")]
    [WebServiceBinding(Name = "service1Soap", ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class wsSISECVDenatran : WebService
    {
        private static readonly object trava = new object();

        // Registers the report when the ECV, its inspector and the BIN consult of the plate are known.
        [WebMethod]
        public CadastrarLaudoSaida cadastrarLaudoDENATRAN(CadastrarLaudoEntrada laudo, int codECV, int codVistoriador)
        {
            lock (trava)
            {
                DenatranDados dados = DenatranDados.Ler();
                DenatranECV ecv = dados.ecvs.FirstOrDefault(e => e.codigo == codECV);
                if (ecv == null) return new CadastrarLaudoSaida { CodRetorno = 3001 };
                if (!ecv.vistoriadores.Contains(codVistoriador)) return new CadastrarLaudoSaida { CodRetorno = 3002 };
                string placa = DenatranDados.Mercosul(laudo.Placa);
                if (!dados.consultas.Any(c => c.codigo == laudo.CodConsultaBIN && c.placa == placa))
                    return new CadastrarLaudoSaida { CodRetorno = 3061 };
                DenatranLaudo registro = new DenatranLaudo
                {
                    NumeroLaudo = dados.proximoLaudo++,
                    placa = placa,
                    chassi = laudo.Chassi,
                    proprietario = laudo.Proprietario,
                    codECV = codECV,
                    codVistoriador = codVistoriador,
                    codConsultaBIN = laudo.CodConsultaBIN,
                    dataHoraVistoria = laudo.DataHoraVistoria,
                    Status = laudo.Aprovado ? "N" : "I"
                };
                registro.DigitoVerificador = DenatranDados.Digito(registro.NumeroLaudo);
                dados.laudos.Add(registro);
                dados.Gravar();
                return new CadastrarLaudoSaida { CodRetorno = 0, Laudo = registro.Saida() };
            }
        }

        // Answers the vehicle held for the plate with a new BIN consult code, recorded for the registration.
        [WebMethod]
        public DenatranVeiculo consultarVeiculo(int codigoDenatran, int codigoVistoriador, string placa, string numeroRenavam)
        {
            lock (trava)
            {
                DenatranDados dados = DenatranDados.Ler();
                placa = DenatranDados.Mercosul(placa);
                DenatranVeiculo veiculo = dados.veiculos.FirstOrDefault(v => DenatranDados.Mercosul(v.placa) == placa);
                if (!dados.ecvs.Any(e => e.codigo == codigoDenatran && e.vistoriadores.Contains(codigoVistoriador)))
                    return new DenatranVeiculo { codigoRetorno = 3002, descRetorno = "ECV OU VISTORIADOR NAO CREDENCIADO" };
                if (veiculo == null)
                    return new DenatranVeiculo { codigoRetorno = 3062, descRetorno = "VEICULO NAO ENCONTRADO NA BASE BIN" };
                veiculo.codigo = dados.proximaConsulta++;
                dados.consultas.Add(new DenatranConsulta { codigo = veiculo.codigo, placa = placa });
                dados.Gravar();
                return veiculo;
            }
        }
    }

    // The stand-in's stored data: the seed file (data/) and what it records (App_Data/).
    public class DenatranDados
    {
        public List<DenatranECV> ecvs = new List<DenatranECV>();
        public List<DenatranVeiculo> veiculos = new List<DenatranVeiculo>();
        public List<DenatranConsulta> consultas = new List<DenatranConsulta>();
        public List<DenatranLaudo> laudos = new List<DenatranLaudo>();
        public long proximaConsulta;
        public long proximoLaudo;

        private static string Arquivo { get { return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "wssisecvdenatran.json"); } }

        // ECVs and vehicles always from the seed; consults, reports and counters as recorded
        public static DenatranDados Ler()
        {
            DenatranDados dados = JsonConvert.DeserializeObject<DenatranDados>(File.ReadAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "data", "wssisecvdenatran.json")));
            if (File.Exists(Arquivo))
                JsonConvert.PopulateObject(File.ReadAllText(Arquivo), dados, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            return dados;
        }

        public void Gravar()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Arquivo));
            File.WriteAllText(Arquivo, JsonConvert.SerializeObject(new { consultas, laudos, proximaConsulta, proximoLaudo }, Formatting.Indented));
        }

        public static string Mercosul(string placa)
        {
            placa = (placa ?? "").Replace("-", "").Trim().ToUpper();
            if (placa.Length != 7 || !char.IsDigit(placa[4])) return placa;
            return placa.Substring(0, 4) + (char)('A' + (placa[4] - '0')) + placa.Substring(5);
        }

        // check digit: modulo 11, weights 2..9 from the right
        public static int Digito(long numero)
        {
            int soma = 0, peso = 2;
            foreach (char c in numero.ToString().Reverse())
            {
                soma += (c - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }
            int digito = 11 - soma % 11;
            return digito >= 10 ? 0 : digito;
        }
    }

    public class DenatranECV
    {
        public int codigo;
        public List<int> vistoriadores = new List<int>();
    }

    public class DenatranConsulta
    {
        public long codigo;
        public string placa;
    }

    public class DenatranLaudo
    {
        public long NumeroLaudo;
        public int DigitoVerificador;
        public string Status;
        public string placa;
        public string chassi;
        public string proprietario;
        public int codECV;
        public int codVistoriador;
        public int codConsultaBIN;
        public string dataHoraVistoria;

        public LaudoSaida Saida()
        {
            string data = dataHoraVistoria != null && dataHoraVistoria.Length >= 8
                ? dataHoraVistoria.Substring(6, 2) + "/" + dataHoraVistoria.Substring(4, 2) + "/" + dataHoraVistoria.Substring(0, 4) : "";
            return new LaudoSaida
            {
                NumeroLaudo = NumeroLaudo,
                DigitoVerificador = DigitoVerificador,
                Status = Status,
                Laudo = PdfSimples.Gerar(new[] {
                    "DENATRAN - LAUDO DE VISTORIA VEICULAR",
                    "Laudo: " + NumeroLaudo + "-" + DigitoVerificador,
                    "ECV: " + codECV + "    Vistoriador: " + codVistoriador,
                    "Placa: " + placa + "    Chassi: " + chassi,
                    "Proprietario: " + proprietario,
                    "Data da vistoria: " + data,
                    "Resultado: " + (Status == "N" ? "APROVADO" : "REPROVADO") })
            };
        }
    }
}
