/*
 * Forwards service-order operations to TELRERA.ORDEMSERVICO.OrdemServico, creating a new delegate
 * instance in the shared field for every call. Most methods serialize the delegate's result with
 * Newtonsoft.Json and return "" on any exception without logging. The last four differ.
 * GetDescricaoServicosByOrdemServicoID returns the delegate's string unserialized.
 * GetAllOrdemServicoWithoutLaudo and SetNotaFiscalOrdemServico log failures and serialize null or
 * false. UpdateDadosProcessoOrdemServico returns a plain bool rather than JSON.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELSATOR.ORDEMSERVICO {
    public class OrdemServico {
        /// <summary>
        /// Holds the delegate from the most recent call; each method assigns a new one before using
        /// it.
        /// </summary>
        private TELRERA.ORDEMSERVICO.OrdemServico objOrdemServico = null;

        public string SalvarOrdemServico(LANREDOR.OrdemServicoEmitida ordemServico) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // Whatever the delegate returns is serialized as is, so a null becomes the text
                // "null" while a thrown exception becomes ""; callers must handle both.
                result = JsonConvert.SerializeObject(objOrdemServico.SalvarOrdemServico(ordemServico));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string AtualizarOrdemServico(LANREDOR.OrdemServicoEmitida ordemServico) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = JsonConvert.SerializeObject(objOrdemServico.AtualizarOrdemServico(ordemServico));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string DesativarOrdemServico(Int64 ordemServico_id) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = JsonConvert.SerializeObject(objOrdemServico.DesativarOrdemServico(ordemServico_id));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetOrdemServicoById(Int64 ordemServico_id) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = JsonConvert.SerializeObject(objOrdemServico.GetOrdemServicoById(ordemServico_id));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetOrdemServicoByEmpresaCodigo(Int64 empresa_id, Int64 ordemServico_codigo) {
            String result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // Looks up by the pair of empresa_id and order code, not by ordemServico_id; both
                // are passed through unchanged.
                result = JsonConvert.SerializeObject(objOrdemServico.GetOrdemServicoByEmpresaCodigo(empresa_id, ordemServico_codigo));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetAllOrdemServicoByFiltro(LANREDOR.Filtros filtros) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = JsonConvert.SerializeObject(objOrdemServico.GetAllOrdemServicoByFiltro(filtros));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }
        
        public string GetAllOrdemServicoByFiltroWeb(LANREDOR.FiltrosWeb filtros) {
            string result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // Takes FiltrosWeb instead of Filtros but otherwise matches
                // GetAllOrdemServicoByFiltro, including the unlogged "" on failure.
                result = JsonConvert.SerializeObject(objOrdemServico.GetAllOrdemServicoByFiltroWeb(filtros));
            } catch (Exception) {
                result = "";
            }

            return result;
        }

        public string GetOrdemServicoByEmpresaCodigoPlaca(Int64 empresa_id, String veiculo_placa) {
            String result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = JsonConvert.SerializeObject(objOrdemServico.GetOrdemServicoByEmpresaCodigoPlaca(empresa_id, veiculo_placa));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }


        public string GetDescricaoServicosByOrdemServicoID(Int64 ordemServico_id) {
            String result = "";
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // The delegate already returns a string, so it is passed back directly without
                // JSON serialization; a null from the delegate is returned as null, not "".
                result = objOrdemServico.GetDescricaoServicosByOrdemServicoID(ordemServico_id);
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetAllOrdemServicoWithoutLaudo(Int64 ecv_id) {
            List<RelatorioOrdeServico> result = null;
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = objOrdemServico.GetAllOrdemServicoWithoutLaudo(ecv_id);
            }
            catch (Exception e) {
                // On failure the result is null, so a logged failure yields the text "null", the
                // same as a null return from the delegate, while an empty list yields "[]".
                result = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            return JsonConvert.SerializeObject(result);
        }
        
        public string SetNotaFiscalOrdemServico(Int64 emmpresa_id, Int64 ordemServico_codigo, string ordemServico_dataEmissao, string ordemServico_numeroNF) {
            // The initial true is always overwritten: by the delegate's result, or by false after
            // logging.
            bool result = true;
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                // The issue date and invoice number are passed as strings exactly as received; no
                // parsing or validation happens here.
                result = objOrdemServico.SetNotaFiscalOrdemServico(emmpresa_id, ordemServico_codigo, ordemServico_dataEmissao, ordemServico_numeroNF);
            }
            catch (Exception e) {
                result = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            // The reply is the JSON boolean "true" or "false".
            return JsonConvert.SerializeObject(result);

        }
        /// <summary>
        /// Returns a bool directly rather than a JSON string, unlike the rest of this class; false
        /// covers both a false result from the delegate and a logged exception.
        /// </summary>
        public bool UpdateDadosProcessoOrdemServico(Int64 ordemServico_id, Int64 ordemServico_numeroLaudo, Int64 ordemServico_anoProcesso) {
            bool result = true;
            try {
                objOrdemServico = new TELRERA.ORDEMSERVICO.OrdemServico();
                result = objOrdemServico.UpdateDadosProcessoOrdemServico(ordemServico_id, ordemServico_numeroLaudo, ordemServico_anoProcesso);
            }
            catch (Exception e) {
                result = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(OrdemServico).Namespace);
            }
            return result;
        }
    }
}
