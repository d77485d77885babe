/*
 * Provides JSON access to inspection report types and DF inspection reasons. Every method follows
 * one path: build a new TELRERA.TIPO_LAUDO.TipoLaudo, pass it either the plain arguments or a
 * LANREDOR.TipoVistoriaTO read from the incoming JSON, and serialize the result. The field is
 * replaced at the start of each method, so calls do not share backend state. Any exception,
 * whether from deserializing, the backend call or serializing, is logged with the method name and
 * namespace. The method then returns an empty string, so callers must treat an empty result as a
 * failure signal rather than as an empty list.
 */
using System;

namespace SELSATOR.TIPO_LAUDO
{
    public class TipoLaudo
    {
        private TELRERA.TIPO_LAUDO.TipoLaudo objTipoLaudo;

        // tipo de laudo TO por id
        public string GetTipoLaudoTOById(long tipoVistoriaTO_id)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // The id is forwarded without checks; a zero or unknown id gets whatever the
                // backend returns, serialized as is.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetTipoLaudoTOById(tipoVistoriaTO_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // tipo de laudo TO por nome
        public string GetTipoLaudoTOByName(string tipoVistoriaTO_name)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // The name is passed exactly as received, with no trimming or case change in this
                // layer.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetTipoLaudoTOByName(tipoVistoriaTO_name));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // tipos de laudo do projeto, com ou sem DENATRAN
        public string GetAllTipoLaudoByProjeto(long projeto_id, bool denatran)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // The denatran flag is passed straight through; GetAllTipoLaudoByProjetoAll takes
                // no such flag.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetAllTipoLaudoByProjeto(projeto_id, denatran));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // todos os tipos de laudo do projeto
        public string GetAllTipoLaudoByProjetoAll(long projeto_id)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // Only the project id reaches the backend, through a separate method from the
                // flagged variant.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetAllTipoLaudoByProjetoAll(projeto_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // motivos de vistoria DF
        public string GetAllMotivoVistoriaDF()
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // Takes no project argument, unlike the report-type listings above.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetAllMotivoVistoriaDF());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // motivo de vistoria DF por id
        public string GetMotivoVistoriaDFByMovitoId(long motivoVistoria_id)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // The id is forwarded unchecked to the backend lookup of a single DF reason.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetMotivoVistoriaDFByMovitoId(motivoVistoria_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // salvar tipo de laudo TO
        public string SalvarTipoLaudoTO(string json)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // A JSON body that cannot be read as LANREDOR.TipoVistoriaTO throws inside the
                // try, so the caller gets an empty string rather than an error object.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.SalvarTipoLaudoTO(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.TipoVistoriaTO>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // atualizar tipo de laudo TO
        public string AtualizarTipoLaudoTO(string json)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // Reads the same TipoVistoriaTO shape as SalvarTipoLaudoTO; only the backend
                // method differs.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.AtualizarTipoLaudoTO(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.TipoVistoriaTO>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // tipos de laudo TO do projeto
        public string GetAllTipoLaudoTO(long projeto_id)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // Takes only the project id; GetAllTipoLaudoTOByStatus adds a status flag.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetAllTipoLaudoTO(projeto_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }

        // tipos de laudo TO do projeto ativos / inativos
        public string GetAllTipoLaudoTOByStatus(bool status, long projeto_id)
        {
            string retorno = "";
            try
            {
                objTipoLaudo = new TELRERA.TIPO_LAUDO.TipoLaudo();
                // The status flag comes before projeto_id here, while GetAllTipoLaudoByProjeto
                // takes its flag second. Because the two arguments have different types, a swapped
                // call fails to compile instead of silently passing wrong values.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoLaudo.GetAllTipoLaudoTOByStatus(status, projeto_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoLaudo).Namespace); }
            return retorno;
        }
    }
}
