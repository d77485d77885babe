/*
 * Exposes permitted-location operations as JSON strings by delegating to a new
 * TELRERA.LOCAISPERMITIDOS.LocaisPermitidos instance per call. Each method serializes the
 * delegate's result with Newtonsoft.Json. On any exception it passes the exception, the method
 * name and the namespace to Err.LogError and returns an empty string, so callers must read "" as
 * failure.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELSATOR.LOCAISPERMITIDOS {
    public class LocaisPermitidos {
        public string GetAllLocaisPermitidos() {
            string result = "";
            try {
                TELRERA.LOCAISPERMITIDOS.LocaisPermitidos objLocaisPermitidos = new TELRERA.LOCAISPERMITIDOS.LocaisPermitidos();
                List<LANREDOR.LocaisPermitidos> list = objLocaisPermitidos.GetAllLocaisPermitidos();
                // A null list is turned into an exception so it takes the logged empty-string path
                // instead of serializing to the text "null"; an empty list still serializes as
                // "[]".
                if (list == null) throw new Exception("NENHUM LOCAL ENCONTRADO.");
                result = JsonConvert.SerializeObject(list);
            }
            catch (Exception e) {
                result = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }
            return result;
        }
        public string SalvarLocalPermitido(string json) {
            string result = "";
            try {
                TELRERA.LOCAISPERMITIDOS.LocaisPermitidos objLocaisPermitidos = new TELRERA.LOCAISPERMITIDOS.LocaisPermitidos();
                // Malformed JSON throws here and is logged, while a JSON literal null deserializes
                // to null and is handed to the save call as is.
                LANREDOR.LocaisPermitidos localPermitido = JsonConvert.DeserializeObject< LANREDOR.LocaisPermitidos>(json);
                localPermitido = objLocaisPermitidos.SalvarLocalPermitido(localPermitido);
                if (localPermitido == null) throw new Exception("PROBLEMA AO SALVAR LOCAL PERMITIDO.");
                result = JsonConvert.SerializeObject(localPermitido);
            }
            catch (Exception e) {
                result = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }
            return result;
        }

        public string DesativarLocalPermitido(Int64 localPermitido_id) {
            string result = "";
            try {
                TELRERA.LOCAISPERMITIDOS.LocaisPermitidos objLocaisPermitidos = new TELRERA.LOCAISPERMITIDOS.LocaisPermitidos();
                // There is no null check here, so a null result from the delegate is returned as
                // the text "null" rather than "".
                result = JsonConvert.SerializeObject(objLocaisPermitidos.DesativarLocalPermitido(localPermitido_id));
            }
            catch (Exception e) {
                result = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }
            return result;
        }
    }
}
