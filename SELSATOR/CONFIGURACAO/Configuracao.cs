/*
 * Wraps TELRERA.CONFIGURACAO.Configuracao for saving and reading a company's general settings,
 * returning each result serialized as JSON. A new TELRERA object is built for every call. Failures
 * are logged and turn into an empty string.
 */
using System;
using System.Collections.Generic;

namespace SELSATOR.CONFIGURACAO
{
    public class Configuracao
    {
        private TELRERA.CONFIGURACAO.Configuracao objConfiguracao;

        // salvar as configuracoes gerais da empresa
        public string SalvarConfiguracoesGerais(List<LANREDOR.ConfiguracaoGeral> configuracoes)
        {
            string retorno = "";
            try
            {
                objConfiguracao = new TELRERA.CONFIGURACAO.Configuracao();
                // The list is handed over unchanged, so an empty or null list goes straight to
                // TELRERA, and whatever it returns is serialized.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objConfiguracao.SalvarConfiguracoesGerais(configuracoes));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace); }
            return retorno;
        }

        // configuracoes gerais da empresa
        public string GetAllConfiguracaoGeralByEmpresaId(long empresa_id)
        {
            string retorno = "";
            try
            {
                objConfiguracao = new TELRERA.CONFIGURACAO.Configuracao();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objConfiguracao.GetAllConfiguracaoGeralByEmpresaId(empresa_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Configuracao).Namespace); }
            return retorno;
        }
    }
}
