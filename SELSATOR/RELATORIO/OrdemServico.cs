/*
 * Serves service-order reports as JSON. The list query deserializes a LANREDOR.Filtros from the
 * incoming string, while the single-order query takes the id directly. Both run through a new
 * TELRERA.ORDEMSERVICO.OrdemServico before the result is serialized. Failures are logged and
 * return an empty string.
 */
using System;

namespace SELSATOR.RELATORIO
{
    public class OrdemServico
    {
        private TELRERA.ORDEMSERVICO.OrdemServico objOrdemServico;

        // relatorio de ordens de servico pelos filtros (json de LANREDOR.Filtros)
        public string GetRelatorioOrdemServico(string filtros)
        {
            string retorno = "";
            try
            {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // The filtros argument holds JSON; text that does not parse as LANREDOR.Filtros
                // ends in the catch and gives an empty result.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objOrdemServico.GetAllOrdemServicoByFiltro(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Filtros>(filtros)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace); }
            return retorno;
        }

        // ordem de servico para impressao
        public string GetRelatorioOrdemServicoById(long ordemServico_id)
        {
            string retorno = "";
            try
            {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objOrdemServico.GetOrdemServicoById(ordemServico_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace); }
            return retorno;
        }
    }
}
