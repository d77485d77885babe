/*
 * Exposes payment-method operations over TELRERA.FINANCEIRO.FormaPagamento. It saves, deletes and
 * reads by id or company, summarizes over a list of service-order ids, and gives a text of the
 * methods used by one order. Each call makes a new TELRERA instance and serializes the result to
 * JSON, except for the per-order text. Exceptions are logged with the method name and namespace
 * and leave the caller an empty string.
 */
using System;
using System.Collections.Generic;

namespace SELSATOR.FINANCEIRO
{
    public class FormaPagamento
    {
        /// <summary>
        /// Replaced at the start of each method, so calls share nothing through it.
        /// </summary>
        private TELRERA.FINANCEIRO.FormaPagamento objFormaPagamento;

        // salvar forma de pagamento da empresa
        public string SalvarFormaPagamento(string json)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                // The input is parsed as LANREDOR.FormaPagamento before it reaches TELRERA.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objFormaPagamento.SalvarFormaPagamento(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.FormaPagamento>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }

        // excluir forma de pagamento
        public string DeleteFormaPagamento(long formaPagamento_id)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                // Deletes by id only, and no company check is made at this layer.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objFormaPagamento.DeleteFormaPagamento(formaPagamento_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }

        // forma de pagamento por id
        public string GetFormaPagamentoById(long formaPagamento_id)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objFormaPagamento.GetFormaPagamentoById(formaPagamento_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }

        // formas de pagamento da empresa
        public string GetAllFormaPagamentoByEmpresaID(long empresa_id)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objFormaPagamento.GetAllFormaPagamentoByEmpresaID(empresa_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }

        // resumo por forma de pagamento das ordens de servico (json: lista de ids)
        public string GetResumoPagamento(long empresa_id, string json)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                // The json is read as List<long>, so it is expected as an array of order ids such
                // as [10, 11, 12]. It is passed with empresa_id, and the summary itself is built
                // in TELRERA.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objFormaPagamento.GetResumoPagamento(empresa_id, ECVMAXWS_UTIL.JSON.Convert.toObject<List<long>>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }

        // descricao das formas de pagamento da ordem de servico
        public string GetFormasPagamentoByOrdemServicoID(long ordemServico_id)
        {
            string retorno = "";
            try
            {
                objFormaPagamento = new TELRERA.FINANCEIRO.FormaPagamento();
                // The TELRERA method already returns a string, so it is handed back as is without
                // JSON serialization.
                retorno = objFormaPagamento.GetFormasPagamentoByOrdemServicoID(ordemServico_id);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace); }
            return retorno;
        }
    }
}
