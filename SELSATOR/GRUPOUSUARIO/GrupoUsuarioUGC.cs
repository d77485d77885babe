/*
 * Exposes user-group management over TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB in two parallel
 * sets. The methods ending in ECV take the same inputs as the plain ones but call the ECV-named
 * TELRERA methods. Groups are inserted or updated from JSON parsed as LANREDOR.GrupoUsuarioWeb,
 * listed by company and read by id. Their functionalities are read as available for a group or
 * saved from a JSON list of LANREDOR.GrupoUsuarioItemWeb. Each method makes a new TELRERA
 * instance, serializes the result to JSON, and on an exception logs it and returns an empty
 * string.
 */
using System;
using System.Collections.Generic;

namespace SELSATOR.GRUPOUSUARIO
{
    public class GrupoUsuarioUGC
    {
        /// <summary>
        /// Reassigned at the start of every method, so no method reads an instance left by another.
        /// </summary>
        private TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB objGrupoUsuario;

        /// <summary>
        /// Insert and Update both take one GrupoUsuarioWeb, and which of them runs depends only on
        /// the method the caller picks.
        /// </summary>
        public string InsertGrupoUsuario(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                // If parsing or the insert throws, the catch logs it and the caller gets an empty
                // string, not a serialized error.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.InsertGrupoUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.GrupoUsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        public string UpdateGrupoUsuario(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.UpdateGrupoUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.GrupoUsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Lists the groups for empresa_id; GetAllGrupoUsuarioByEmpresaIDECV makes the same call on
        /// the ECV side.
        /// </summary>
        public string GetAllGrupoUsuarioByEmpresaID(long empresa_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetAllGrupoUsuarioByEmpresaID(empresa_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Reads one group by id, and GetGrupoUsuarioByIDECV is its ECV variant.
        /// </summary>
        public string GetGrupoUsuarioByID(long grupoUsuario_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetGrupoUsuarioByID(grupoUsuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// Takes a group id and serializes what TELRERA reports as the functionalities available to
        /// that group.
        /// </summary>
        public string GetGrupoFuncionalidadeDisponivel(long grupoUsuario_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetGrupoFuncionalidadeDisponivel(grupoUsuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// The json is read as a list of LANREDOR.GrupoUsuarioItemWeb, so it is expected as a JSON
        /// array. The whole list goes to TELRERA in one call.
        /// </summary>
        public string SaveFuncionalidadesGrupoUsuario(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.SaveFuncionalidadesGrupoUsuario(ECVMAXWS_UTIL.JSON.Convert.toObject<List<LANREDOR.GrupoUsuarioItemWeb>>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of InsertGrupoUsuario, with the same input type but a different TELRERA
        /// method.
        /// </summary>
        public string InsertGrupoUsuarioECV(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.InsertGrupoUsuarioECV(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.GrupoUsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of UpdateGrupoUsuario, with the same GrupoUsuarioWeb input.
        /// </summary>
        public string UpdateGrupoUsuarioECV(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.UpdateGrupoUsuarioECV(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.GrupoUsuarioWeb>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of GetAllGrupoUsuarioByEmpresaID; empresa_id is passed unchanged.
        /// </summary>
        public string GetAllGrupoUsuarioByEmpresaIDECV(long empresa_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetAllGrupoUsuarioByEmpresaIDECV(empresa_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of GetGrupoUsuarioByID; the id is passed unchanged.
        /// </summary>
        public string GetGrupoUsuarioByIDECV(long grupoUsuario_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetGrupoUsuarioByIDECV(grupoUsuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of GetGrupoFuncionalidadeDisponivel, taking the same group id.
        /// </summary>
        public string GetGrupoFuncionalidadeDisponivelECV(long grupoUsuario_id)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.GetGrupoFuncionalidadeDisponivelECV(grupoUsuario_id));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }

        /// <summary>
        /// ECV counterpart of SaveFuncionalidadesGrupoUsuario; the json is again read as a list of
        /// GrupoUsuarioItemWeb and sent in one call.
        /// </summary>
        public string SaveFuncionalidadesGrupoUsuarioECV(string json)
        {
            string retorno = "";
            try
            {
                objGrupoUsuario = new TELRERA.WEB.GRUPO_USUARIO.GrupoUsuarioWEB();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objGrupoUsuario.SaveFuncionalidadesGrupoUsuarioECV(ECVMAXWS_UTIL.JSON.Convert.toObject<List<LANREDOR.GrupoUsuarioItemWeb>>(json)));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioUGC).Namespace); }
            return retorno;
        }
    }
}
