/*
 * Wraps one backend image query in JSON. The comparison-image result for a brand/model, photo type
 * and inspection id is serialized with Newtonsoft, and any exception reduces the reply to an empty
 * string.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using Newtonsoft.Json;

namespace SELSATOR.IMAGEM
{
    public class Imagem
    {
        private TELRERA.IMAGENS.Imagens objImagem;

        public string GetImagensComparacaoByMarcaModeloId(long marcamodelo_codigo, string tipoFoto, long vistoria_id)
        {
            string retorno = "";
            try
            {
                objImagem = new TELRERA.IMAGENS.Imagens();
                retorno = JsonConvert.SerializeObject(objImagem.GetImagensComparacaoByMarcaModeloId(marcamodelo_codigo, tipoFoto, vistoria_id));
            }
            catch(Exception err)
            {
                // The exception is neither logged nor passed on, so callers must read an empty
                // string as failure.
                retorno = "";
            }
            return retorno;
        }
    }
}
