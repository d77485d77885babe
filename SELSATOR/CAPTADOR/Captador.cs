/*
 * Exposes TELRERA.CAPTADOR.Captador operations as JSON strings, building a new instance into the
 * shared field for each call. Insert, update and single lookup answer with a serialized
 * LANREDOR.Captador. That is the lower layer's result or, on any exception, a new one with
 * codigoResultado -1 and the exception message. The company listing serializes null on failure,
 * and no failure in this class is logged.
 */
using System;
using System.Collections.Generic;
using LANREDOR;
using Newtonsoft.Json;

namespace SELSATOR.CAPTADOR
{
    public class Captador
    {
        TELRERA.CAPTADOR.Captador objCaptador = null;

        public string InsertCaptador(string json)
        {
            LANREDOR.Captador retorno = null;
            try
            {
                // Deserialization is inside the try, so invalid JSON returns an error Captador
                // rather than throwing to the caller.
                LANREDOR.Captador entrada = JsonConvert.DeserializeObject<LANREDOR.Captador> (json);

                this.objCaptador = new TELRERA.CAPTADOR.Captador();
                retorno = this.objCaptador.InsertCaptador(entrada);
            }
            catch (System.Exception ex)
            {
                // retorno is still null whenever the lower-layer call threw, so this branch builds
                // the error object.
                if (retorno == null)
                    retorno = new LANREDOR.Captador();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string UpdateCaptador(string json)
        {
            LANREDOR.Captador retorno = null;
            try
            {
                LANREDOR.Captador entrada = JsonConvert.DeserializeObject<LANREDOR.Captador> (json);

                this.objCaptador = new TELRERA.CAPTADOR.Captador();
                retorno = this.objCaptador.UpdateCaptador(entrada);
            }
            catch (System.Exception ex)
            {
                if (retorno == null)
                    retorno = new LANREDOR.Captador();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetCaptadorByID(Int64 captador_id)
        {
            LANREDOR.Captador retorno = null;
            try
            {
                this.objCaptador = new TELRERA.CAPTADOR.Captador();
                retorno = this.objCaptador.GetCaptadorByID(captador_id);
            }
            catch (System.Exception ex)
            {
                if (retorno == null)
                    retorno = new LANREDOR.Captador();

                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetAllCaptadorByEmpresaID(Int64 empresa_id)
        {
            List<LANREDOR.Captador> retorno = null;
            try
            {
                this.objCaptador = new TELRERA.CAPTADOR.Captador();
                retorno = this.objCaptador.GetAllCaptadorByEmpresaID(empresa_id);
            }
            catch (System.Exception)
            {
                // A failed listing serializes null, which reads the same as a null list from the
                // lower layer.
                retorno = null;
            }

            return JsonConvert.SerializeObject(retorno);
        }
    }
}
