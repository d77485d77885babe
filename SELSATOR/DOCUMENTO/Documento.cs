/*
 * Exposes document operations for companies and for vistoriadores as methods that take and return
 * JSON, over TELRERA.DOCUMENTOS.Documentos. Each method creates a new Documentos and parses any
 * JSON input as LANREDOR.Documentos. It then calls the TELRERA method of the same name and
 * serializes the result. On an exception the method logs it with its own name and this namespace,
 * and the caller receives an empty string instead of a serialized result.
 */
using System;

namespace SELSATOR.DOCUMENTO
{
    public class Documento
    {
        /// <summary>
        /// Reassigned at the start of every method, so no call relies on an instance left by
        /// another.
        /// </summary>
        private TELRERA.DOCUMENTOS.Documentos objDocumentos;

        // salvar documento da empresa (json de LANREDOR.Documentos)
        public string SalvarDocumento(string json)
        {
            string retorno = "";
            try
            {
                // The json is parsed into LANREDOR.Documentos before the save. If parsing or
                // saving throws, the catch logs it and the method returns an empty string.
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.SalvarDocumento(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Documentos>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // desativar documento da empresa
        public string DesativarDocumento(long documento_id)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // Only the id is passed on, and whatever the deactivation returns is serialized as
                // it comes back.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.DesativarDocumento(documento_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // documentos ativos da empresa
        public string GetAllDOcumentoByEmpresaId(long empresa_id)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // The filtering by empresa_id happens in TELRERA; this layer only serializes the
                // list.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.GetAllDOcumentoByEmpresaId(empresa_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // salvar documento do vistoriador (json de LANREDOR.Documentos)
        public string SalvarDocumentoVistoriador(string json)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // Takes the same input type as SalvarDocumento, but is routed to the vistoriador
                // save in TELRERA.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.SalvarDocumentoVistoriador(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Documentos>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // desativar documento do vistoriador
        public string DesativarDocumentoVistoriador(long documento_id)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.DesativarDocumentoVistoriador(documento_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // documentos ativos do vistoriador
        public string GetAllDOcumentoByVistoriadorId(long usuario_id)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // The usuario_id argument identifies the vistoriador whose documents are listed.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.GetAllDOcumentoByVistoriadorId(usuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // vistoriadores com a quantidade de documentos
        public string GetAllVistoriadoresBYFiltro(long empresa_id, long vistoriador_id, string uf)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // All three filters are passed through unchanged. How a zero id or an empty uf is
                // handled is decided in TELRERA.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.GetAllVistoriadoresBYFiltro(empresa_id, vistoriador_id, uf));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }

        // ECVs do projeto com a quantidade de documentos
        public string GetAllECVsByProjeto(string uf)
        {
            string retorno = "";
            try
            {
                objDocumentos = new TELRERA.DOCUMENTOS.Documentos();
                // Only the uf selects the project here, and no company id is passed.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objDocumentos.GetAllECVsByProjeto(uf));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Documento).Namespace); }
            return retorno;
        }
    }
}
