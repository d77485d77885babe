/*
 * Exposes checklist lookups from TELRERA.CHECKLIST.CheckListSISCSV as JSON strings. Each method
 * builds a fresh TELRERA object, calls the matching method with its arguments unchanged, and
 * serializes the result; GetDescricaoGrupoItemCondicao returns its description string as is. Any
 * exception is logged with the method name and namespace, and the caller then gets an empty
 * string, so "" signals a failure rather than an empty result.
 */
using System;

namespace SELSATOR.CHECKLIST
{
    public class CheckListSISCSV
    {
        /// <summary>
        /// This field is reassigned at the start of every method, so it only ever holds the object
        /// from the latest call and carries nothing between calls.
        /// </summary>
        private TELRERA.CHECKLIST.CheckListSISCSV objCheckList;

        // checklist SISCSV pela classificacao do veiculo
        public string getCheckListSISCSVByClassificacaoCodigo(long codigo)
        {
            // The value starts as "" so that the catch path returns empty text rather than null.
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.getCheckListSISCSVByClassificacaoCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // checklist completo
        public string getAllCheckList()
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.getAllCheckList());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // condicoes do item do grupo
        public string getAllCondicoesItem(long idGrupo, long idItem)
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                // The public name differs from the TELRERA method it calls,
                // getCondicoesItemByIdGrupoIdItem. The parameters pass in the same order, group
                // first and then item.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.getCondicoesItemByIdGrupoIdItem(idGrupo, idItem));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // checklist SISCSV preenchido do laudo, para impressao
        public string GetCheckListSISCSVImpressaoByLaudoID(long idLaudo)
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                // idLaudo reaches TELRERA exactly as received, so an unknown id produces whatever
                // that layer returns.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.GetCheckListSISCSVImpressaoByLaudoID(idLaudo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // checklist TO preenchido do laudo, para impressao
        public string GetCheckListTOImpressaoByLaudoID(long idLaudo)
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                // This call has the same shape as the SISCSV print method but returns the TO
                // checklist for the same laudo id.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.GetCheckListTOImpressaoByLaudoID(idLaudo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // grupos, itens e condicoes para sincronizar offline
        public string GetCheckListSync()
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCheckList.GetCheckListSync());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }

        // descricao de grupo, item e condicao
        public string GetDescricaoGrupoItemCondicao(int grupo_codigo, int item_codigo, int condicao_codigo)
        {
            string retorno = "";
            try
            {
                objCheckList = new TELRERA.CHECKLIST.CheckListSISCSV();
                // There is no JSON conversion here: the plain description text is returned. On
                // failure the "" result cannot be told apart from an empty description.
                retorno = objCheckList.GetDescricaoGrupoItemCondicao(grupo_codigo, item_codigo, condicao_codigo);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace); }
            return retorno;
        }
    }
}
