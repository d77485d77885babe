/*
 * Bridges Prodesp checklist operations to TELRERA.PRODESP.CheckList and returns Newtonsoft.Json
 * strings. The checklist methods report failure inside the returned CheckListProdesp, with
 * codigoResultado -1 and the exception message, while GetAllModalidadesVistoria serializes null on
 * failure.
 */
using LANREDOR.PRODESP;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELSATOR.PRODESP.CHECKLIST {
    public class CheckList {
        /// <summary>
        /// Each method assigns a new delegate here before calling it.
        /// </summary>
        private TELRERA.PRODESP.CheckList objCheckList = null;

        /// <summary>
        ///  @parameters String json
        ///  @return String
        ///  Metodo para Sincronizar o CheckList Prodesp
        /// </summary>
        public String SyncronizaCheckListProdeSP(string json) {
            CheckListProdesp checkList = null;
            try {
                checkList = JsonConvert.DeserializeObject<CheckListProdesp>(json);
                objCheckList = new TELRERA.PRODESP.CheckList();
                // If this call throws, the deserialized request is kept and returned with the
                // error fields set; only unreadable JSON leads to a new empty CheckListProdesp.
                checkList = objCheckList.SyncronizaCheckListProdeSP(checkList);
            }
            catch (Exception e) {
                if (checkList == null) checkList = new CheckListProdesp();
                checkList.codigoResultado = -1;
                checkList.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(checkList);
        }


        public string GetCheckListSP(Int64 tipoVeiculo_codigo, Int64 modalidadeVistoria_codigo) {
            CheckListProdesp checkList = null;
            try {
                objCheckList = new TELRERA.PRODESP.CheckList();
                checkList = objCheckList.GetCheckListSP(tipoVeiculo_codigo, modalidadeVistoria_codigo);
            }
            catch (Exception e) {
                if (checkList == null) checkList = new CheckListProdesp();
                checkList.codigoResultado = -1;
                checkList.descricaoResultado = e.Message;
                // GetCheckListSP is the only method in this class that passes the exception to
                // Err.LogError; the other two report it only through their return value.
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(CheckList).Namespace);
            }
            return JsonConvert.SerializeObject(checkList);
        }

        public string GetAllModalidadesVistoria() {
            List<ModalidadesVistoria> modalidades = null;
            try {
                objCheckList = new TELRERA.PRODESP.CheckList();
                modalidades = objCheckList.GetAllModalidadesVistoria();
            }
            catch (Exception) {
                // Failure serializes as "null" with no message, so it cannot be told apart from a
                // null list returned by the delegate.
                modalidades = null;
            }
            return JsonConvert.SerializeObject(modalidades);
        }
    }
}
