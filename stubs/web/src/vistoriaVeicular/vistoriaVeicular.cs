// Stand-in for DETRANNET (DETRAN-TO) vistoriaVeicular, from its own data (data/vistoriaveicular.json, then App_Data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml;
using Newtonsoft.Json;

namespace Stubs
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(Name = "vistoriaVeicularSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class vistoriaVeicular : WebService
    {
        private static readonly object trava = new object();

        // The vehicle held for the plate, chassis or RENAVAM, with its open inspection process (AnoLaudo/NumLaudo).
        [WebMethod]
        public XmlNode ConsultarVeiculoNovo(string placa, string renavam, string chassi, string motor)
        {
            DetranNetDados dados = DetranNetDados.Ler();
            if (string.IsNullOrWhiteSpace(placa) && string.IsNullOrWhiteSpace(chassi))
                throw new Exception("Informe o chassi ou a placa do veículo.");
            Dictionary<string, string> veiculo = dados.veiculos.FirstOrDefault(v =>
                (!string.IsNullOrWhiteSpace(placa) && DenatranDados.Mercosul(v["Placa"]) == DenatranDados.Mercosul(placa))
                || (!string.IsNullOrWhiteSpace(chassi) && v["Chassi"] == chassi.Trim().ToUpper())
                || (!string.IsNullOrWhiteSpace(renavam) && v["Renavam"] == renavam.Trim()));
            if (veiculo == null)
                return Tabela(new Dictionary<string, string> { { "Erro", "VEÍCULO NÃO ENCONTRADO NO DETRANNET" } });
            Dictionary<string, string> linha = new Dictionary<string, string> { { "Erro", "" } };
            foreach (var campo in veiculo) linha[campo.Key] = campo.Value;
            return Tabela(linha);
        }

        // Records the result of the report of an open process.
        [WebMethod]
        public XmlNode InformarResultadoLaudo(int AnoLaudo, int NumLaudo, string Resultado, string RemarcarChassi, string RemarcarMotor, string NumeroMotor,
            string Observacao, string CriticaMotor, string MudarPlaca, string BaixarVeiculo, string MotorNaoVisualizado, string CNPJEmpresaVistoriadora,
            string OrientacaoNovoProcesso, string TipoPlacaInutilizada, string SerialPlaca01, string SerialPlaca02, int Hodometro)
        {
            lock (trava)
            {
                DetranNetDados dados = DetranNetDados.Ler();
                if (dados.Processo(AnoLaudo, NumLaudo) == null)
                    return Resposta("0", "PROCESSO " + NumLaudo + "/" + AnoLaudo + " NÃO ENCONTRADO NO DETRANNET");
                if (Resultado != "A" && Resultado != "I")
                    return Resposta("0", "RESULTADO DO LAUDO INVÁLIDO: INFORME A OU I");
                dados.resultados.RemoveAll(r => r["AnoLaudo"] == AnoLaudo.ToString() && r["NumLaudo"] == NumLaudo.ToString());
                dados.resultados.Add(new Dictionary<string, string> {
                    { "AnoLaudo", AnoLaudo.ToString() }, { "NumLaudo", NumLaudo.ToString() }, { "Resultado", Resultado },
                    { "RemarcarChassi", RemarcarChassi }, { "RemarcarMotor", RemarcarMotor }, { "NumeroMotor", NumeroMotor },
                    { "Observacao", Observacao }, { "CriticaMotor", CriticaMotor }, { "MudarPlaca", MudarPlaca }, { "BaixarVeiculo", BaixarVeiculo },
                    { "MotorNaoVisualizado", MotorNaoVisualizado }, { "CNPJEmpresaVistoriadora", CNPJEmpresaVistoriadora },
                    { "OrientacaoNovoProcesso", OrientacaoNovoProcesso }, { "TipoPlacaInutilizada", TipoPlacaInutilizada },
                    { "SerialPlaca01", SerialPlaca01 }, { "SerialPlaca02", SerialPlaca02 }, { "Hodometro", Hodometro.ToString() },
                    { "DataInformacao", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") } });
                dados.Gravar();
                return Resposta("1", "RESULTADO DO LAUDO " + NumLaudo + "/" + AnoLaudo + " INFORMADO");
            }
        }

        // The report of a process with the result recorded for it ("SEM RESULTADO" while none was informed).
        [WebMethod]
        public XmlNode ConsultarLaudo(int anoLaudo, int numeroLaudo)
        {
            DetranNetDados dados = DetranNetDados.Ler();
            Dictionary<string, string> veiculo = dados.Processo(anoLaudo, numeroLaudo);
            if (veiculo == null)
                return Resposta("0", "LAUDO " + numeroLaudo + "/" + anoLaudo + " NÃO ENCONTRADO NO DETRANNET");
            Dictionary<string, string> resultado = dados.resultados.FirstOrDefault(r => r["AnoLaudo"] == anoLaudo.ToString() && r["NumLaudo"] == numeroLaudo.ToString());
            return Tabela(new Dictionary<string, string> {
                { "Sucesso", "1" }, { "Mensagem", "" }, { "DescricaoVeiculo", veiculo["DsMarca"] + " " + veiculo["DsCor"] },
                { "Placa", veiculo["Placa"] }, { "Renavam", veiculo["Renavam"] }, { "Chassi", veiculo["Chassi"] },
                { "ResultadoLaudo", resultado == null ? "SEM RESULTADO" : resultado["Resultado"] == "A" ? "APROVADO" : "REPROVADO" },
                { "TipoVistoria", veiculo["TipoVistoria"] } });
        }

        private static XmlNode Resposta(string sucesso, string mensagem)
        {
            return Tabela(new Dictionary<string, string> { { "Sucesso", sucesso }, { "Mensagem", mensagem } });
        }

        // <NewDataSet><Table><Campo>valor</Campo>...</Table></NewDataSet>, as a DataSet writes one row
        private static XmlNode Tabela(Dictionary<string, string> linha)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement dataSet = doc.CreateElement("NewDataSet");
            XmlElement tabela = doc.CreateElement("Table");
            foreach (var campo in linha)
                tabela.AppendChild(doc.CreateElement(campo.Key)).InnerText = campo.Value ?? "";
            dataSet.AppendChild(tabela);
            doc.AppendChild(dataSet);
            return doc.DocumentElement;
        }
    }

    // The stand-in's stored data: vehicles with their open process (seed) and the results informed (App_Data).
    public class DetranNetDados
    {
        public List<Dictionary<string, string>> veiculos = new List<Dictionary<string, string>>();
        public List<Dictionary<string, string>> resultados = new List<Dictionary<string, string>>();

        private static string Semente { get { return Path.Combine(HttpRuntime.AppDomainAppPath, "data", "vistoriaveicular.json"); } }
        private static string Arquivo { get { return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "vistoriaveicular.json"); } }

        public static DetranNetDados Ler()
        {
            DetranNetDados dados = JsonConvert.DeserializeObject<DetranNetDados>(File.ReadAllText(Semente));
            if (File.Exists(Arquivo))
                dados.resultados = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(File.ReadAllText(Arquivo));
            return dados;
        }

        public void Gravar()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Arquivo));
            File.WriteAllText(Arquivo, JsonConvert.SerializeObject(resultados, Newtonsoft.Json.Formatting.Indented));
        }

        public Dictionary<string, string> Processo(int ano, int numero)
        {
            return veiculos.FirstOrDefault(v => v["AnoLaudo"] == ano.ToString() && v["NumLaudo"] == numero.ToString());
        }
    }
}
