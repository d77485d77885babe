/*
 * Wraps TELRERA.FINANCEIRO.Pagamento to save a service order's payment, read its active payment
 * and deactivate it. Each method makes a new TELRERA instance and serializes the result to JSON.
 * On an exception it logs and returns an empty string.
 */
using System;

namespace SELSATOR.FINANCEIRO
{
    public class Pagamento
    {
        private TELRERA.FINANCEIRO.Pagamento objPagamento;

        // salvar pagamento da ordem de servico com seus itens
        public string SalvarPagamento(string json)
        {
            string retorno = "";
            try
            {
                objPagamento = new TELRERA.FINANCEIRO.Pagamento();
                // The json is parsed as LANREDOR.PagamentoCompleto before the save.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objPagamento.SalvarPagamento(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.PagamentoCompleto>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Pagamento).Namespace); }
            return retorno;
        }

        // pagamento ativo da ordem de servico
        public string GetPagamentoAtivoByOrdemServico(long empresa_id, long ordemServico_id)
        {
            string retorno = "";
            try
            {
                objPagamento = new TELRERA.FINANCEIRO.Pagamento();
                // Both empresa_id and ordemServico_id are passed, and the lookup itself happens in
                // TELRERA.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objPagamento.GetPagamentoAtivoByOrdemServico(empresa_id, ordemServico_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Pagamento).Namespace); }
            return retorno;
        }

        // desativar pagamento da ordem de servico
        public string DesativarPagamentoByOrdemServicoID(long empresa_id, long ordemServico_id, long usuario_id)
        {
            string retorno = "";
            try
            {
                objPagamento = new TELRERA.FINANCEIRO.Pagamento();
                // usuario_id goes into the deactivation along with the company and order ids, and
                // this layer checks none of them.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objPagamento.DesativarPagamentoByOrdemServicoID(empresa_id, ordemServico_id, usuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Pagamento).Namespace); }
            return retorno;
        }
    }
}
