/*
 * Exposes user operations as JSON strings. Each public method creates a fresh
 * TELRERA.WEB.USUARIO.Usuario, calls the method of the same name on it, and serializes the result
 * with ECVMAXWS_UTIL.JSON.Convert.toJson. Insert and update first turn the incoming JSON into a
 * LANREDOR.UsuarioWeb with toObject. Any exception is logged through Err.LogError with the method
 * name and namespace, and the caller then gets an empty string instead of an error.
 */
using System;

namespace SELSATOR.USUARIO
{
    public class UsuarioWeb
    {
        /// <summary>
        /// Replaced with a new instance at the start of every call and read only right after, so no
        /// state carries from one call to the next.
        /// </summary>
        private TELRERA.WEB.USUARIO.Usuario objUsuario;

        public string ValidarLoginUsuario(long usuario_cpf, string usuario_senha)
        {
            // Stays empty when the call or the serialization throws, so an empty string is the
            // failure signal for callers.
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.ValidarLoginUsuario(usuario_cpf, usuario_senha));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }

        public string InsertUsuario(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                // Deserialization happens inside the try, so malformed JSON is logged and yields
                // an empty string, the same as a failure further down.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.InsertUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.UsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }

        public string UpdateUsuario(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.UpdateUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.UsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }

        public string GetUsuarioById(long usuario_id)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.GetUsuarioById(usuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }

        public string GetUsuarioWebByID(long usuario_id)
        {
            // Alias of GetUsuarioById: the same id gives the same JSON.
            return GetUsuarioById(usuario_id);
        }

        public string GetAllUsuariosByEmpresaID(long empresa_id, long usuario_tipo)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.GetAllUsuariosByEmpresaID(empresa_id, usuario_tipo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }

        public string GetAllVistoriadoresByEmpresaID(long empresa_id, long usuario_tipo)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.WEB.USUARIO.Usuario();
                // Same pattern as GetAllUsuariosByEmpresaID, but it delegates to
                // GetAllVistoriadoresByEmpresaID on Usuario with the same two filters.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.GetAllVistoriadoresByEmpresaID(empresa_id, usuario_tipo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(UsuarioWeb).Namespace); }
            return retorno;
        }
    }
}
