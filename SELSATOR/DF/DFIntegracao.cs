/*
 * Builds RestSharp requests for the DETRAN-DF API and sends them all through one path. Each public
 * method shapes a request, then Executar adds a bearer token from GetToken and runs it against the
 * base URL. The reply is read into the method's result type and serialized back to JSON text. A
 * failure at any step is caught in the public method and turned by Erro into the same result type
 * with codigoResultado -1, so callers get JSON of one shape on success and failure. The two URLs
 * come from filecnfg.ini.
 */
using LANREDOR;
using LANREDOR.DF;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELSATOR.DF
{
    /// <summary>
    /// INTEGRACAO COM A API DO DETRAN-DF: CONSULTA DO VEICULO (R921), DEBITOS E ENVIO DA VISTORIA.
    /// O TOKEN (OAUTH2) E PEDIDO A CADA CHAMADA COM AS CREDENCIAIS DA EMPRESA (CONFIGURACAO GERAL).
    /// </summary>
    public class DFIntegracao
    {
        /// <summary>
        /// Read from the DETRANDF section of filecnfg.ini each time a DFIntegracao is created. URL
        /// is the base for every API call and URL_TOKEN is the endpoint for the token.
        /// </summary>
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANDF", "URL");
        private string URL_TOKEN = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DETRANDF", "URL_TOKEN");

        /// <summary>
        /// GetToken sets this anew on every call, and nothing else in the class reads it.
        /// </summary>
        private TELRERA.CONFIGURACAO.Configuracao objConfiguracao;

        // CONSULTA DADOS DO VEICULO (R921)
        public string GetDadosVeiculo(long empresa_id, string placa, string renavam)
        {
            string retorno = "";
            try
            {
                // Placa and renavam go into the path, so placa X and renavam Y give veiculo/X/Y
                // under the base URL.
                RestRequest request = new RestRequest("veiculo/{placa}/{renavam}", Method.Get);
                request.AddUrlSegment("placa", placa);
                request.AddUrlSegment("renavam", renavam);
                // Executar can throw when there is no HTTP answer, no company configuration or a
                // refused token. The catch then returns an R921Veiculo built by Erro with that
                // exception's message.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<R921Veiculo>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<R921Veiculo>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        // CONSULTA DEBITOS DO VEICULO
        public string GetDebitosVeiculo(long empresa_id, string placa, string renavam)
        {
            string retorno = "";
            try
            {
                // Uses the same path shape as GetDadosVeiculo with /debitos appended, and the
                // reply is read as Debito.
                RestRequest request = new RestRequest("veiculo/{placa}/{renavam}/debitos", Method.Get);
                request.AddUrlSegment("placa", placa);
                request.AddUrlSegment("renavam", renavam);
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<Debito>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<Debito>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        // ENVIA A VISTORIA (json = LANREDOR.DF.Vistoria)
        public string SendLaudoVistoriaAsync(long empresa_id, string json)
        {
            string retorno = "";
            try
            {
                RestRequest request = new RestRequest("vistoria", Method.Post);
                // The incoming text is parsed as Vistoria and serialized again, so the body sent
                // holds what Vistoria carries, not the caller's text as given.
                request.AddJsonBody(ECVMAXWS_UTIL.JSON.Convert.toJson(ECVMAXWS_UTIL.JSON.Convert.toObject<Vistoria>(json)));
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<VistoriaEnvio>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<VistoriaEnvio>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        // CONSULTA DADOS DO VEICULO - API NOVA
        public string GetDadosVeiculoNew(long empresa_id, string placa, string renavam, string chassi, string ufJurisdicao)
        {
            string retorno = "";
            try
            {
                // Sends all four values as query parameters, as in
                // v2/veiculo?placa=X&renavam=Y&chassi=Z&ufJurisdicao=W.
                RestRequest request = ConsultaVeiculoNew("v2/veiculo", placa, renavam, chassi, ufJurisdicao);
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<LANREDOR.DF.NEW.DadosVeiculo>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<LANREDOR.DF.NEW.DadosVeiculo>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        // CONSULTA DADOS DO VEICULO - API 5 (COM O CPF DO VISTORIADOR)
        public string GetDadosVeiculoNewApi5(long empresa_id, string placa, string renavam, string chassi, string ufJurisdicao, string cpfVistoriador)
        {
            string retorno = "";
            try
            {
                RestRequest request = ConsultaVeiculoNew("v5/veiculo", placa, renavam, chassi, ufJurisdicao);
                // The v5 query differs from v2 only by this extra cpfVistoriador parameter and the
                // resource path. Both replies are read as DadosVeiculo.
                request.AddQueryParameter("cpfVistoriador", cpfVistoriador);
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<LANREDOR.DF.NEW.DadosVeiculo>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<LANREDOR.DF.NEW.DadosVeiculo>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        // ENVIA A VISTORIA - API NOVA (json = LANREDOR.DF.NEW.Vistoria)
        public string EnvioVistoriaNew(long empresa_id, string json)
        {
            return EnvioVistoria(empresa_id, json, "v2/vistoria");
        }

        // ENVIA A VISTORIA - API 5 (json = LANREDOR.DF.NEW.Vistoria)
        public string EnvioVistoriaNewApi5(long empresa_id, string json)
        {
            return EnvioVistoria(empresa_id, json, "v5/vistoria");
        }

        /// <summary>
        /// Shared by the v2 and v5 submissions, with the recurso as the only difference. The body
        /// is parsed as LANREDOR.DF.NEW.Vistoria and re-serialized, and both the reply and the
        /// error are shaped as RetornoEnvio.
        /// </summary>
        private string EnvioVistoria(long empresa_id, string json, string recurso)
        {
            string retorno = "";
            try
            {
                RestRequest request = new RestRequest(recurso, Method.Post);
                request.AddJsonBody(ECVMAXWS_UTIL.JSON.Convert.toJson(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.DF.NEW.Vistoria>(json)));
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(Executar<LANREDOR.DF.NEW.RetornoEnvio>(empresa_id, request));
            }
            catch (Exception e) { retorno = Erro<LANREDOR.DF.NEW.RetornoEnvio>(e); ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(DFIntegracao).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Builds a GET for the given recurso with placa, renavam, chassi and ufJurisdicao as query
        /// parameters. It adds no Authorization header, since Executar adds it.
        /// </summary>
        private RestRequest ConsultaVeiculoNew(string recurso, string placa, string renavam, string chassi, string ufJurisdicao)
        {
            RestRequest request = new RestRequest(recurso, Method.Get);
            request.AddQueryParameter("placa", placa);
            request.AddQueryParameter("renavam", renavam);
            request.AddQueryParameter("chassi", chassi);
            request.AddQueryParameter("ufJurisdicao", ufJurisdicao);
            return request;
        }

        // EXECUTA A CHAMADA COM UM TOKEN PEDIDO COM AS CREDENCIAIS DA EMPRESA
        private T Executar<T>(long empresa_id, RestRequest request) where T : Resultado, new()
        {
            // The token is fetched before the request runs, so each API call makes two HTTP
            // requests. If GetToken throws because the configuration is missing or the token
            // request was refused, this request is never sent.
            request.AddHeader("Authorization", "Bearer " + GetToken(empresa_id).access_token);
            RestResponse response = new RestClient(new RestClientOptions(URL)).Execute(request);

            // A non-null ErrorException with status 0 means no HTTP answer arrived, for example a
            // connection failure. It is rethrown so the public method's catch turns it into an
            // error result.
            if (response.ErrorException != null && response.StatusCode == 0)
                throw response.ErrorException;

            // An empty body yields a default T so the status check below has an object to mark.
            // Otherwise the body is read as T whatever the status was.
            T retorno = string.IsNullOrEmpty(response.Content) ? new T() : ECVMAXWS_UTIL.JSON.Convert.toObject<T>(response.Content);
            // For a non-success status the parsed fields stay but the code and text are
            // overwritten. For example, a 404 gives codigoResultado -1 and "DETRAN-DF RESPONDEU
            // HTTP 404 (Not Found)".
            if (!response.IsSuccessful)
            {
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = "DETRAN-DF RESPONDEU HTTP " + (int)response.StatusCode + " (" + response.StatusDescription + ")";
            }
            return retorno;
        }

        // PEDE O TOKEN AO DETRAN-DF COM O grant_type E AS CREDENCIAIS DA CONFIGURACAO DA EMPRESA
        private Token GetToken(long empresa_id)
        {
            objConfiguracao = new TELRERA.CONFIGURACAO.Configuracao();
            // Only the first configuration returned for the company is used. A null or empty list
            // stops the call with an exception naming the empresa_id.
            List<ConfiguracaoGeral> configuracoes = objConfiguracao.GetAllConfiguracaoGeralByEmpresaId(empresa_id);
            if (configuracoes == null || configuracoes.Count == 0)
                throw new Exception("EMPRESA SEM CONFIGURACAO DE ACESSO AO DETRAN-DF. empresa_id: " + empresa_id);
            ConfiguracaoGeral configuracao = configuracoes[0];

            RestRequest request = new RestRequest(URL_TOKEN, Method.Post);
            // The five values go as parameters of a POST, and grant_type comes from the company
            // configuration, not from the code.
            request.AddParameter("client_id", configuracao.configuracaoGeral_clientID);
            request.AddParameter("client_secret", configuracao.configuracaoGeral_ClientSecret);
            request.AddParameter("grant_type", configuracao.configuracaoGeral_grantType);
            request.AddParameter("username", configuracao.configuracaoGeral_userName);
            request.AddParameter("password", configuracao.configuracaoGeral_passwordDF);

            RestResponse response = new RestClient(new RestClientOptions(URL_TOKEN)).Execute(request);
            // A refused token request throws with the HTTP status and response body. That text
            // reaches the caller as descricaoResultado through the public method's catch and Erro.
            if (!response.IsSuccessful)
                throw new Exception("DETRAN-DF RECUSOU AS CREDENCIAIS DA EMPRESA: HTTP " + (int)response.StatusCode + " " + response.Content);
            // The body is read as Token, and Executar uses only its access_token.
            return ECVMAXWS_UTIL.JSON.Convert.toObject<Token>(response.Content);
        }

        // RESULTADO DE ERRO NO FORMATO DA RESPOSTA DO METODO
        private string Erro<T>(Exception e) where T : Resultado, new()
        {
            T retorno = new T();
            retorno.codigoResultado = -1;
            retorno.descricaoResultado = e.Message;
            return ECVMAXWS_UTIL.JSON.Convert.toJson(retorno);
        }
    }
}
