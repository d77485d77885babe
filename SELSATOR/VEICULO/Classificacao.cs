/*
 * Serves vehicle classifications as JSON in four ways: all of them, one by code, those applicable
 * to a report, and the one tied to a vehicle type. The first three log any exception and return an
 * empty string. The vehicle-type lookup does not log; instead it returns a serialized
 * ClassificacaoVeiculo carrying codigoResultado -1 and the exception message, so its callers
 * always get an object to inspect.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;

namespace SELSATOR.VEICULO
{
    public class Classificacao
    {
        private TELRERA.VEICULO.Classificacao objClassificacao;

        //listar TODAS ClassificacaoVeiculos
        public string getAllClassificacoes()
        {
            string retorno = "";
            try
            {
                objClassificacao = new TELRERA.VEICULO.Classificacao();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objClassificacao.getAllClassificacoes());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace); }
            return retorno;
        }

        //lista ClassificacaoVeiculos por ID
        public string getClassificacaoByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objClassificacao = new TELRERA.VEICULO.Classificacao();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objClassificacao.getClassificacaoByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace); }
            return retorno;
        }

        //lista Classificacao veiculos válidas para laudo
        public string getAllClassificacoesAplicaveis()
        {
            string retorno = "";
            try
            {
                objClassificacao = new TELRERA.VEICULO.Classificacao();
                // The data-layer method is named getAllClassificacaoAplicavel, singular, even
                // though this wrapper's name is plural.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objClassificacao.getAllClassificacaoAplicavel());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Serializes with Newtonsoft directly rather than the util converter. If the data layer
        /// returns null without throwing, the output is the JSON text null.
        /// </summary>
        public string GetClassificacaoByTipoVeiculoID(long tipoVeiculo_codigo)
        {
            ClassificacaoVeiculo objRetorno = null;
            try
            {
                objClassificacao = new TELRERA.VEICULO.Classificacao();
                objRetorno = objClassificacao.GetClassificacaoByTipoVeiculoID(tipoVeiculo_codigo);
            }
            catch (Exception e)
            {
                // Any partial result is discarded, and an error object takes its place.
                objRetorno = new ClassificacaoVeiculo();
                objRetorno.codigoResultado = -1;
                objRetorno.descricaoResultado = e.Message;
            }

            return JsonConvert.SerializeObject(objRetorno);
        }

    }
}
