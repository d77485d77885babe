/*
 * Wraps TELRERA.MESAANALISE.MesaAnalise calls and returns each result as a JSON string. Most
 * methods put a new delegate instance into the shared field, serialize its return value, and yield
 * "" on any exception without logging it. The two in-progress-analysis methods work differently.
 * They deserialize an AnaliseAndamento from JSON, and on failure they still return a serialized
 * object whose codigoResultado is -1 and whose descricaoResultado holds the exception message, so
 * callers read the error from the payload rather than from an empty string.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SELSATOR.MESAANALISE {
    public class MesaAnalise {
        /// <summary>
        /// Holds the delegate created by the most recent call; every method assigns a new instance
        /// before using it.
        /// </summary>
        private TELRERA.MESAANALISE.MesaAnalise objAnalise = null;
        public string GetAllListaAnaliseByFiltro(LANREDOR.Filtros filtros) {
            string result = "";
            try {
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.GetAllListaAnaliseByFiltro(filtros));

            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetAllListaAnaliseByWeb(String json){
            string result = "";
            try {
                // The JSON must be an array of UsuarioECVWeb; a single object or malformed text
                // throws and the method returns "", and a JSON null yields a null list that is
                // passed on unchanged.
                List<UsuarioECVWeb> usuarioEcvWeb = JsonConvert.DeserializeObject< List<UsuarioECVWeb>>(json);
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.GetAllListaAnaliseByWeb(usuarioEcvWeb));

            }
            catch (Exception) {
                result = "";
            }
            return result;
        }
        public string GetAllListaAnalisePRByUsuario(Int64 empresa_id, Int64 usuario_id) {
            string result = "";
            try {
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.GetAllListaAnalisePRByUsuario(empresa_id, usuario_id));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string SalvarAnaliseRealizada(LANREDOR.AnaliseRealizada analise) {
            string result = "";
            try {
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.SalvarAnaliseRealizada(analise));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string SalvarAnaliseRealizadaWeb(LANREDOR.AnaliseRealizada analise) {
            string result = "";
            try {
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.SalvarAnaliseRealizadaWeb(analise));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string GetVideoAnalise(Int64 laudo_id, Int64 projeto_id) {
            string result = "";
            try {
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                result = JsonConvert.SerializeObject(objAnalise.GetVideoAnalise(laudo_id, projeto_id));
            }
            catch (Exception) {
                result = "";
            }
            return result;
        }

        public string InsertAnaliseEmAndamento(string json) {
            AnaliseAndamento analiseAndamento = null;
            try {
                // If deserialization throws, analiseAndamento is still null and the catch builds
                // an empty AnaliseAndamento to carry the error; if the insert throws, the
                // deserialized input is kept, so the error reply echoes the caller's fields. A
                // null return from the insert is serialized as "null".
                analiseAndamento = JsonConvert.DeserializeObject<AnaliseAndamento>(json);
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                analiseAndamento = objAnalise.InsertAnaliseEmAndamento(analiseAndamento);
            }
            catch (Exception e) {
                if (analiseAndamento == null) analiseAndamento = new AnaliseAndamento();
                analiseAndamento.codigoResultado = -1;
                analiseAndamento.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(analiseAndamento);
        }

        public string UpdateAnaliseEmAndamento(string json) {
            AnaliseAndamento analiseAndamento = null;
            try {
                // Same error contract as the insert: codigoResultado -1 with the exception
                // message, on a fresh object when the JSON could not be read.
                analiseAndamento = JsonConvert.DeserializeObject<AnaliseAndamento>(json);
                objAnalise = new TELRERA.MESAANALISE.MesaAnalise();
                analiseAndamento = objAnalise.UpdateAnaliseEmAndamento(analiseAndamento);
            }
            catch (Exception e) {
                if (analiseAndamento == null) analiseAndamento = new AnaliseAndamento();
                analiseAndamento.codigoResultado = -1;
                analiseAndamento.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(analiseAndamento);
        }

    }
}
