/*
 * Exposes the backend DETRAN image lookup for an inspection and photo type as JSON. The reply is a
 * serialized ImagemVistoria, either the backend result or, on exception, one carrying an error
 * code.
 */
using TELRERA.IMAGEM;
using LANREDOR;
using Newtonsoft.Json;
using System;

namespace SELSATOR.IMAGEM
{
    public class ImagemDetran
    {
        private TELRERA.IMAGEM.Imagem objImagem = null;

        public string GetImagemDetran(long vistoria_id, string imagemVistoria_tipo)
        {
            ImagemVistoria retorno = null;
            try
            {
                objImagem = new TELRERA.IMAGEM.Imagem();
                retorno = objImagem.GetImagemDetran(vistoria_id, imagemVistoria_tipo);
            }
            catch (Exception err)
            {
                // The backend call is the only assignment to retorno, so after a throw it is still
                // null and a fresh object is built. codigoResultado -1 plus the exception message
                // mark the failure.
                if (retorno == null) retorno = new ImagemVistoria();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = err.Message;
            }
            return JsonConvert.SerializeObject(retorno);
        }
    }
}
