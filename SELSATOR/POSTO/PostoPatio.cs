/*
 * Handles PostoPatio records as JSON through a new TELRERA.POSTO.PostoPatio delegate per call. On
 * an exception, the single-record methods mark the PostoPatio they return with codigoResultado -1
 * and the exception message, building an empty one when none exists yet. The list methods instead
 * serialize null on failure, giving the text "null". No method here logs its errors.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SELSATOR.POSTO {
    public class PostoPatio {
        /// <summary>
        /// Holds only the delegate of the latest call; every method replaces it before use.
        /// </summary>
        private TELRERA.POSTO.PostoPatio objPostoPatio = null;

        public string InsertPostoPatio(string json) {  
            LANREDOR.PostoPatio postoPatio= null;
            try {
                postoPatio = JsonConvert.DeserializeObject<LANREDOR.PostoPatio>(json);
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                // When this throws, postoPatio still references the deserialized input, so the
                // error reply carries the caller's own fields plus the error code.
                postoPatio = objPostoPatio.InsertPostoPatio(postoPatio);
            }
            catch (Exception e) {
                if (postoPatio == null) postoPatio = new LANREDOR.PostoPatio();
                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }

        public string UpdatePostoPatio(string json) {
            LANREDOR.PostoPatio postoPatio = null;
            try {
                postoPatio = JsonConvert.DeserializeObject<LANREDOR.PostoPatio>(json);
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                postoPatio = objPostoPatio.UpdatePostoPatio(postoPatio);
            }
            catch (Exception e) {
                if (postoPatio == null) postoPatio = new LANREDOR.PostoPatio();
                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }

        public String GetPostoPatioByID(Int64 postoPatio_id) {
            LANREDOR.PostoPatio postoPatio = null;
            try {
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                // No input object exists here, so a lookup that throws always returns a new empty
                // PostoPatio carrying -1 and the message, while a null return from the lookup is
                // serialized as "null".
                postoPatio = objPostoPatio.GetPostoPatioByID(postoPatio_id);
            }
            catch (Exception e) {
                if (postoPatio == null) postoPatio = new LANREDOR.PostoPatio();
                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }

        public String GetAllPostoPatio() {
            List<LANREDOR.PostoPatio> postoPatio = null;
            try {
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                postoPatio = objPostoPatio.GetAllPostoPatio();
            }
            catch (Exception) {
                // Unlike the single-record methods, failure here gives the caller no error code or
                // message.
                postoPatio = null;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }

        public string GetAllPostoPatioUtlizados() {
            List<LANREDOR.PostoPatio> postoPatio = null;
            try {
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                postoPatio = objPostoPatio.GetAllPostoPatioUtlizados();
            }
            catch (Exception) {
                postoPatio = null;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }

        public string GetAllPostoPatioByProjetoID(Int64 projeto_id) {
            List<LANREDOR.PostoPatio> postoPatio = null;
            try {
                objPostoPatio = new TELRERA.POSTO.PostoPatio();
                // projeto_id is forwarded unchanged; zero or negative ids are not rejected here.
                postoPatio = objPostoPatio.GetAllPostoPatioByProjetoID(projeto_id);
            }
            catch (Exception) {
                postoPatio = null;
            }
            return JsonConvert.SerializeObject(postoPatio);
        }
    }
}
