/*
 * Turns an emitted laudo into a vistoria payload, serializes it to JSON and posts it with
 * RestSharp, returning the raw response body. The endpoint URL and the credentials come from the
 * DETRANPA section of filecnfg.ini. Any exception is logged and the method returns an empty
 * string.
 */
using System;
using System.Reflection;
using RestSharp;
using Newtonsoft.Json;

namespace DALSALIA
{
    public class DetranPara
    {
        /// <summary>
        /// These initializers run each time a DetranPara is constructed, so every new instance
        /// reads the INI file again.
        /// </summary>
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "URL");
        private string LOGIN = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "LOGIN");
        private string SENHA = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "SENHA");
        private string COD_UGC = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "COD_UGC");
        private string SENHA_UGC = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "SENHA_UGC");
        private string COBUGCCOB = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANPA", "COBUGCCOB");

        public string EnviarLaudoVistoria(LANREDOR.LaudoEmitido laudo, string cnpjCredenciada, int codigoDenatran)
        {
            string postResponse = "";
            try
            {
                LANREDOR.PostPA postLaudo = new LANREDOR.PostPA();
                postLaudo.anofabricacao = laudo.veiculo.veiculo_anoFabricacao.ToString();
                postLaudo.anomodelo = laudo.veiculo.veiculo_anoModelo.ToString();
                postLaudo.cdCategoriaVeiculoBaseNacional = laudo.veiculo.categoria_codigo.ToString();
                postLaudo.cdCombustivelBaseNacional = laudo.veiculo.combustivel_codigo.ToString();
                postLaudo.cdCorBaseNacional = laudo.veiculo.cor_codigo.ToString();
                postLaudo.cdEspecieVeiculoBaseNacional = laudo.veiculo.especie_codigo.ToString();
                postLaudo.cdMarcaModeloBaseNacional = laudo.veiculo.marcaModelo_codigo.ToString();
                postLaudo.cdTipoVeiculoBaseNacional = laudo.veiculo.tipoveiculo_codigo.ToString();
                postLaudo.chassi = laudo.veiculo.veiculo_chassi;
                postLaudo.cnpjCredenciada = cnpjCredenciada;
                postLaudo.cobugccob = COBUGCCOB;
                postLaudo.codECV = codigoDenatran.ToString();
                postLaudo.codUGC = COD_UGC;
                // T and Z are not .NET format specifiers, so they are written as literal
                // characters and the time is not converted to another zone.
                postLaudo.dataHoraEmissao = laudo.laudo.laudo_dataVistoria.ToString("yyyy-MM-ddTHH:mm:ssZ");
                // A value such as "12345-6" gives numeroLaudo "12345" and digitoVerificador "6". A
                // value with no hyphen makes index [1] throw, and the catch block then returns "".
                if (laudo.laudo.laudo_numeroSISCSV != "")
                {
                    postLaudo.numeroLaudo = laudo.laudo.laudo_numeroSISCSV.Split('-')[0];
                    postLaudo.digitoVerificador = laudo.laudo.laudo_numeroSISCSV.Split('-')[1];
                }
                else
                {
                    // With no SISCSV number, both fields are sent as "0".
                    postLaudo.numeroLaudo = "0";
                    postLaudo.digitoVerificador = "0";
                }
                postLaudo.login = LOGIN;
                postLaudo.nmproprietario = laudo.inicialProprietario.proprietario.proprietario_nomeRazao;
                postLaudo.numeroMotor = laudo.laudo.laudo_motorColetado;
                postLaudo.placa = laudo.veiculo.veiculo_placa;
                // An approved result is sent as "2" and any other result as "1".
                postLaudo.resultadovistoria = laudo.resultado.aprovado ? "2" : "1";
                postLaudo.senha = SENHA;
                postLaudo.senhaUGC = SENHA_UGC;
                postLaudo.status = "S";
                postLaudo.tipoVistoria = "1";
                postLaudo.uforigemvistoria = "PA";
                postLaudo.ufveiculo = "PA";
                postLaudo.codRetorno = "0";

                var body = JsonConvert.SerializeObject(postLaudo);

                var options = new RestClientOptions(URL);
                var client = new RestClient(options);

                // "laudoVistoria" is appended directly to the configured URL with no separator, so
                // the URL must already end in whatever separator the path needs.
                var request = new RestRequest(URL + "laudoVistoria", Method.Post);
                request.AddJsonBody(body);


                var response = client.Execute(request);

                // The body is returned unparsed, whatever the HTTP status. If Content is null,
                // ToString throws and the catch block returns "".
                postResponse = response.Content.ToString();
            }
            catch(Exception ex)
            {
                postResponse = "";
                // The error is logged with this method's name and the class namespace.
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(DetranPara).Namespace);
            }
            return postResponse;
        }
    }
}
