/*
 * Exposes photo-type-per-state (TipoFotoUF) records as JSON: three list queries by state or by
 * state plus vehicle type, a lookup by id, and insert and update from a JSON body. Each method
 * creates a fresh backend Imagens object, calls it and serializes the result with Newtonsoft.
 * Failures are logged through Err.LogError with the method name and this class's namespace, but
 * the reply differs. List queries return the JSON literal null, while the lookup and write methods
 * return an entity carrying codigoResultado -1 and the exception message.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace SELSATOR.IMAGEM
{
    public class TipoFotoUF
    {
        /// <summary>
        /// Replaced with a new instance at the start of every call, so nothing carries over between
        /// requests through this field.
        /// </summary>
        private TELRERA.IMAGENS.Imagens objImagens = null;

        public string GetAllTipoFotoUF(string UF)
        {
            List<LANREDOR.TipoFotoUF> retorno = null;
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.GetAllTipoFotoUF(UF);
            }
            catch (Exception e)
            {
                // On failure the reply is the JSON text null rather than an empty array.
                retorno = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string GetAllTipoFotoByUF(string uf)
        {
            List<LANREDOR.TipoFotoUF> retorno = null;
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.GetAllTipoFotoByUF(uf);
            }
            catch (Exception e)
            {
                retorno = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }
            return JsonConvert.SerializeObject(retorno);
        }

        public string GetAllTipoFotoByUFTipoVeiculo(string uf, long tipoVeiculo_codigo)
        {
            List<LANREDOR.TipoFotoUF> retorno = null;
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.GetAllTipoFotoByUFTipoVeiculo(uf, tipoVeiculo_codigo);
            }
            catch (Exception e)
            {
                retorno = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }
            return JsonConvert.SerializeObject(retorno);
        }




        public string GetTipoFotoByID(long tipoFotoUF_id)
        {
            LANREDOR.TipoFotoUF retorno = null;
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.GetTipoFotoByID(tipoFotoUF_id);
            }
            catch (Exception e)
            {
                // Unlike the list methods, a failure here yields an object, so the client can read
                // codigoResultado -1 and descricaoResultado.
                retorno = new LANREDOR.TipoFotoUF();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public string InsertTipoFotoUF(string json)
        {
            // Deserialization sits outside the try, so malformed JSON throws to the caller instead
            // of producing an error object. On a backend failure, the input entity itself is
            // returned with its error fields set.
            LANREDOR.TipoFotoUF retorno = JsonConvert.DeserializeObject<LANREDOR.TipoFotoUF>(json);
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.InsertTipoFotoUF(retorno);
            }
            catch (Exception err)
            {
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = err.Message;
                // The logged exception carries the entity serialized after the error fields are
                // set, so the log shows both the failure message and the submitted data.
                Err.LogError(new Exception(err.Message + "\n" + JsonConvert.SerializeObject(retorno)), MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }
            return JsonConvert.SerializeObject(retorno);
        }

        public string UpdateTipoFotoUF(string json)
        {
            LANREDOR.TipoFotoUF retorno = JsonConvert.DeserializeObject<LANREDOR.TipoFotoUF>(json);
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                retorno = objImagens.UpdateTipoFotoUF(retorno);
            }
            catch (Exception err)
            {
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = err.Message;
                Err.LogError(new Exception(err.Message + "\n" + JsonConvert.SerializeObject(retorno)), MethodBase.GetCurrentMethod().Name, typeof(TipoFotoUF).Namespace);
            }
            return JsonConvert.SerializeObject(retorno);
        }

    }
}
