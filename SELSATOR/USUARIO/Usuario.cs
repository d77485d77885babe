/*
 * Gives callers JSON access to user accounts, user groups, functionality items, facial biometrics
 * and signatures. Most methods create a new TELRERA.USUARIO.Usuario, pass it the arguments or an
 * object deserialized from the incoming JSON, and serialize the backend's answer. The shared field
 * is reassigned at the start of each of those methods, so no backend state is kept between calls.
 * On failure the exception is logged under the running method's name and the namespace, and the
 * caller receives an empty string. SalvarUsuarioLogado returns nothing at all, and CadastrarFace
 * goes to GALLEBEX.BiometriaFacial instead of the user backend.
 */
using System;
using System.Collections.Generic;

namespace SELSATOR.USUARIO
{
    public class Usuario
    {
        private TELRERA.USUARIO.Usuario objUsuario;

        /// <summary>
        /// Login and password are passed to validarLoginUsuario as received, with no hashing or
        /// trimming in this layer.
        /// </summary>
        public string ValidarUsuario(string login, string pwd)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.validarLoginUsuario(login, pwd));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string ValidarUsuarioMobile(string login, string pwd)
        {
            // Delegates to ValidarUsuario, so both paths run the same check. Errors from the
            // mobile call are logged under the name ValidarUsuario, because that is the method
            // running when they are caught.
            return ValidarUsuario(login, pwd);
        }

        /// <summary>
        /// Returns void, so a failure is only logged and the caller cannot tell whether the record
        /// was saved.
        /// </summary>
        public void SalvarUsuarioLogado(long usuario_id)
        {
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                objUsuario.SalvarUsuarioLogado(usuario_id);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
        }

        /// <summary>
        /// getAllTipoUsuario, getAllGrupoFuncionalidade, getAllGrupoUsuario and
        /// getAllGrupoItemFuncionalidade take no arguments and differ only in the backend getter
        /// they call.
        /// </summary>
        public string getAllTipoUsuario()
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllTipoUsuario());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string getAllGrupoFuncionalidade()
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllGrupoFuncionalidade());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Calls the backend's getAllFuncionalidadeByIdGrupo and passes the group id unchecked.
        /// </summary>
        public string getFuncionalidadeByIdGrupo(long idGrupo)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllFuncionalidadeByIdGrupo(idGrupo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string getAllGrupoUsuario()
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllGrupoUsuario());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string getAllGrupoItemFuncionalidade()
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllGrupoItemFuncionalidade());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The JSON must read as LANREDOR.GrupoUsuario; anything else ends in the catch and returns
        /// an empty string.
        /// </summary>
        public string salvarGrupoUsuario(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.salvarGrupoUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.GrupoUsuario>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Expects a JSON array. The whole List&lt;LANREDOR.ItemFuncionalidadeGrupoUsuario&gt; goes
        /// to SalvarItensGrupoUsuario in one call, so if the array fails to parse, none of its
        /// items are passed on.
        /// </summary>
        public string salvarItemFuncionalidadeGrupoUsurio(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.SalvarItensGrupoUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<List<LANREDOR.ItemFuncionalidadeGrupoUsuario>>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// This method and GetAllItensFuncionalidadeByGrupoId call two different backend methods,
        /// getAllItensFuncionalidadeByIdGrupo and GetAllItensFuncionalidadeByGrupoId. Changing one
        /// does not change the other.
        /// </summary>
        public string getAllItensFuncionalidadeByIdGrupo(long idGrupo)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllItensFuncionalidadeByIdGrupo(idGrupo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string GetAllItensFuncionalidadeByGrupoId(long grupo_id)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.GetAllItensFuncionalidadeByGrupoId(grupo_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Reads a LANREDOR.Usuario from the JSON and hands it to salvarDadosUsuario.
        /// atualizarDadosUsuario takes the same shape but calls AtualizarDadosUsuario.
        /// </summary>
        public string salvarDadosUsuario(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.salvarDadosUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Usuario>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string atualizarDadosUsuario(string json)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.AtualizarDadosUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Usuario>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The id is forwarded unchecked, so zero or negative values reach the backend as given.
        /// </summary>
        public string getUsuarioById(long idUsuario)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getUsuarioById(idUsuario));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The CPF arrives as a long, so any leading zeros are already gone: 00012345678 reaches
        /// the backend as 12345678.
        /// </summary>
        public string getUsuarioByCPF(long cpfUsuario)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getUsuarioByCPF(cpfUsuario));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Calls getAllUsuariosByIdEmpresa. getAllVistoriadorByIdEmpresa below calls
        /// getAllVistoriadoresByIdEmpresa with the same kind of company id.
        /// </summary>
        public string getAllUsuarioByIdEmpresa(long idEmpresa)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllUsuariosByIdEmpresa(idEmpresa));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string getAllVistoriadorByIdEmpresa(long idEmpresa)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllVistoriadoresByIdEmpresa(idEmpresa));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// No filter is passed; whatever getAllUsuarios returns is serialized into a single string.
        /// </summary>
        public string getAllUsuarios()
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.getAllUsuarios());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string SalvarBaiometriaFacialUsuario(long usuario_id, string face)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                // The face arrives as Base64 text and is decoded before the backend call; for
                // example, "AQID" becomes the bytes 1, 2, 3. A null or malformed string makes
                // FromBase64String throw, which is logged and returns an empty string.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.salvarBiometriaFacialUsuario(usuario_id, System.Convert.FromBase64String(face)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Takes raw image bytes rather than Base64 and calls GALLEBEX.BiometriaFacial directly,
        /// without the user backend or the objUsuario field.
        /// </summary>
        public string CadastrarFace(long usuario_id, byte[] bitmap)
        {
            string retorno = "";
            try
            {
                // The string from CadastrarFace is returned as it is, not passed through toJson
                // like the other results here.
                retorno = new GALLEBEX.BiometriaFacial().CadastrarFace(usuario_id, bitmap);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string SalvarAssinaturaUsuario(long usuario_id, string sign)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                // The signature text is passed on unchanged, without the Base64 decoding that
                // SalvarBaiometriaFacialUsuario applies to faces.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.SalvarAssinaturaUsuario(usuario_id, sign));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }

        public string GetAssinaturaUsuario(long usuario_id)
        {
            string retorno = "";
            try
            {
                objUsuario = new TELRERA.USUARIO.Usuario();
                // Returns the backend's stored-signature answer for the user serialized as JSON,
                // with the id passed unchecked.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objUsuario.GetAssinaturaUsuario(usuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace); }
            return retorno;
        }
    }
}
