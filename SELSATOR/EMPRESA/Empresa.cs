/*
 * Wraps TELRERA.EMPRESA.Empresa for company data. It saves and updates from JSON parsed as
 * LANREDOR.Empresa, and reads by id, all at once, by project uf, or by project uf and user. Every
 * method makes a new TELRERA instance and serializes what it returns to JSON. On an exception it
 * logs the method name and namespace and returns an empty string.
 */
using System;

namespace SELSATOR.EMPRESA
{
    public class Empresa
    {
        private TELRERA.EMPRESA.Empresa objEmpresa;

        /// <summary>
        /// This is the insert path, while AtualizarDadosEmpresa takes the same input type for
        /// updates.
        /// </summary>
        public string salvarDadosEmpresa(string json)
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.salvarDadosEmpresa(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Empresa>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Parses the json the same way as salvarDadosEmpresa, but routes it to the update in
        /// TELRERA.
        /// </summary>
        public string AtualizarDadosEmpresa(string json)
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.AtualizarDadosEmpresa(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Empresa>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }

        public string getDadosEmpresaById(long idEmpresa)
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                // The id is passed unchanged, and whatever TELRERA returns for it is serialized.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.getDadosEmpresaById(idEmpresa));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }

        public string getAllDadosEmpresa()
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                // Applies no filter: whatever TELRERA returns for all companies is serialized into
                // one reply.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.getAllDadosEmpresa());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }

        public string GetAllDadosEmpresaByProjeto(string projeto_uf)
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                // projeto_uf selects the companies. GetAllDadosEmpresaByProjetoUsuario adds
                // usuario_id to the same kind of lookup.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.GetAllDadosEmpresaByProjeto(projeto_uf));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }

        public string GetAllDadosEmpresaByProjetoUsuario(string projeto_uf, long usuario_id)
        {
            string retorno = "";
            try
            {
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objEmpresa.GetAllDadosEmpresaByProjetoUsuario(projeto_uf, usuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Empresa).Namespace); }
            return retorno;
        }
    }
}
