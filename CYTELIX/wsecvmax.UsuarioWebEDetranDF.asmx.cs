/*
 * Exposes SOAP web methods for UGC records, user groups and their functionalities, web users,
 * projects, vehicle queries and inspection submissions through DFIntegracao, inspection videos,
 * and captador records. Every operation takes the same path: it requires the _SoapHeader field
 * that ASP.NET fills from the request, then checks it together with the request's User-Agent
 * through a new SoapHeader validator. It then creates a new backend object, passes the arguments
 * on unchanged, and returns that object's string. The header is declared InOut, so the framework
 * also writes it back into the SOAP response. Any failure along the way becomes a null return,
 * except in GetUsuarioWebByID, which logs the exception and returns an empty string.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using SELSATOR.VIDEOVISTORIA;
using SELSATOR.UGC;
using SELSATOR.GRUPOUSUARIO;
using SELSATOR.USUARIO;
using LANREDOR;
using SELSATOR.PROJETO;
using SELSATOR.DF;
using SELSATOR.CAPTADOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using SoapHeader = SELSATOR.SOLICITACAO_ACESSO.SoapHeader;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region UGC


        #region GetDadosUGCById – Retorna os dados de uma UGC específica quando passado o ID da mesma;
        /// <summary>
        /// Returns the backend string for one UGC. The shared fields objValidarSoapHeader and
        /// objUGC are reassigned before use in each call, so nothing left in them by an earlier
        /// request is read here.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetDadosUGCById(long idEmpresa)
        {
            // Null is both the starting value and the failure value. A caller therefore cannot
            // tell a missing header, a rejected header or a backend exception apart: each one ends
            // with null.
            string retorno = null;
            try
            {
                // The field stays null when the request carries no SOAP header of this type. The
                // exception thrown here only jumps to the catch block below, which discards its
                // message, so the text never reaches the client.
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                // A new validator is built for every request instead of reusing one across calls.
                objValidarSoapHeader = new SoapHeader();
                // The credentials are checked together with the caller's User-Agent string. A
                // false result goes down the same discarded-exception path as a missing header.
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUGC = new SELSATOR.UGC.UGC();
                // idEmpresa is forwarded with no range check. A value such as 0 or -1 reaches the
                // backend as is, and whatever string the backend returns, null included, is passed
                // straight back.
                retorno = objUGC.GetDadosUGCById(idEmpresa);
            }
            catch (System.Exception)
            {
                // Catches every exception type, including those from the backend. None of them is
                // logged here.
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region GetAllDadosUGC – Retorna Todos os dados de todas as UGCs cadastradas
        /// <summary>
        /// Takes no arguments, so the validated header is the only thing that controls access to
        /// the full list of UGC data.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDadosUGC()
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUGC = new SELSATOR.UGC.UGC();
                // The result is returned exactly as the backend produced it. This method does no
                // paging or filtering.
                retorno = objUGC.GetAllDadosUGC();
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #endregion

        #region GRUPO USUARIO

        #region InsertGrupoUsuario - Método para inserir Grupo Usuários
        /// <summary>
        /// Creates a user group from a JSON payload. The method does not parse or validate the
        /// JSON. Its shape is defined by GrupoUsuarioUGC, and a malformed payload shows up here
        /// only as null, if the backend throws on it.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertGrupoUsuario(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Every group operation in this region shares the objGrupoUsuario field and
                // overwrites it with a new GrupoUsuarioUGC before calling it.
                objGrupoUsuario = new GrupoUsuarioUGC();
                retorno = objGrupoUsuario.InsertGrupoUsuario(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region UpdateGrupoUsuario - Método para atualizar Grupo Usuários
        /// <summary>
        /// Updates a user group using the same pass-through pattern as InsertGrupoUsuario. Which
        /// record changes is decided entirely by the backend from the JSON content, because no id
        /// is passed separately.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateGrupoUsuario(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // The backend's return string is the only outcome the client sees. If the backend
                // throws, the client gets null instead.
                retorno = objGrupoUsuario.UpdateGrupoUsuario(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetAllGrupoUsuarioByEmpresaID - Método para Retornar Todos Grupo de Usuários com base no ID da Empresa
        /// <summary>
        /// Lists the user groups for one company. empresa_id is passed to the backend unchanged,
        /// and the backend decides what an empty result looks like.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllGrupoUsuarioByEmpresaID(long empresa_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // An unknown or zero empresa_id is not rejected here. The result depends only on
                // how the backend treats it.
                retorno = objGrupoUsuario.GetAllGrupoUsuarioByEmpresaID(empresa_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetGrupoUsuarioByID - Método para Retornar Grupo de Usuário com base no ID do Módulo
        /// <summary>
        /// Looks up a single user group by grupoUsuario_id and returns the backend string
        /// unchanged.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetGrupoUsuarioByID(long grupoUsuario_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                retorno = objGrupoUsuario.GetGrupoUsuarioByID(grupoUsuario_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetGrupoFuncionalidadeDisponivel
        /// <summary>
        /// Returns the functionality data for a group, taking grupoUsuario_id and passing it to
        /// GetGrupoFuncionalidadeDisponivel on the backend.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetGrupoFuncionalidadeDisponivel(long grupoUsuario_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // Because the exception message is discarded, a lookup failure for a group id
                // looks the same to the client as a credential failure.
                retorno = objGrupoUsuario.GetGrupoFuncionalidadeDisponivel(grupoUsuario_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region SaveFuncionalidadesGrupoUsuario
        /// <summary>
        /// Saves a group's functionality assignments from a JSON string. Which group is affected,
        /// and whether the save replaces or appends, is defined only by the backend.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SaveFuncionalidadesGrupoUsuario(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // If the backend throws partway through the save, the client gets null. This layer
                // does not report how much of the save was applied.
                retorno = objGrupoUsuario.SaveFuncionalidadesGrupoUsuario(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region InsertGrupoUsuarioECV - Método para inserir Grupo Usuários
        /// <summary>
        /// ECV counterpart of InsertGrupoUsuario. It uses the same GrupoUsuarioUGC class but calls
        /// its ECV-suffixed method, so the two operations differ only in which backend method runs.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertGrupoUsuarioECV(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // The JSON is forwarded untouched to the ECV insert path.
                retorno = objGrupoUsuario.InsertGrupoUsuarioECV(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region UpdateGrupoUsuarioEVC - Método para atualizar Grupo Usuários
        /// <summary>
        /// Published under the operation name UpdateGrupoUsuarioEVC but calls the backend's
        /// UpdateGrupoUsuarioECV. Clients must call the EVC spelling, because the web method name
        /// is the SOAP operation name, and renaming it changes the contract existing callers depend
        /// on.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateGrupoUsuarioEVC(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // This is the only ECV group method whose published name and backend name differ
                // in spelling.
                retorno = objGrupoUsuario.UpdateGrupoUsuarioECV(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetAllGrupoUsuarioByEmpresaIDECV - Método para Retornar Todos Grupo de Usuários com base no ID da Empresa
        /// <summary>
        /// ECV counterpart of GetAllGrupoUsuarioByEmpresaID. It has the same parameter and flow and
        /// ends in the backend's ECV lookup.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllGrupoUsuarioByEmpresaIDECV(long empresa_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // empresa_id reaches the ECV backend method unchanged.
                retorno = objGrupoUsuario.GetAllGrupoUsuarioByEmpresaIDECV(empresa_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetGrupoUsuarioByIDECV - Método para Retornar Grupo de Usuário com base no ID do Módulo
        /// <summary>
        /// ECV counterpart of GetGrupoUsuarioByID. It fetches one group by grupoUsuario_id through
        /// the ECV backend method.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetGrupoUsuarioByIDECV(long grupoUsuario_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                retorno = objGrupoUsuario.GetGrupoUsuarioByIDECV(grupoUsuario_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region GetGrupoFuncionalidadeDisponivelECV
        /// <summary>
        /// ECV counterpart of GetGrupoFuncionalidadeDisponivel. It returns the functionality data
        /// for a group from the ECV backend method.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetGrupoFuncionalidadeDisponivelECV(long grupoUsuario_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                // Any exception from the ECV lookup is turned into null by the catch block below.
                retorno = objGrupoUsuario.GetGrupoFuncionalidadeDisponivelECV(grupoUsuario_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region SaveFuncionalidadesGrupoUsuarioECV
        /// <summary>
        /// ECV counterpart of SaveFuncionalidadesGrupoUsuario. The JSON payload goes to the ECV
        /// save method, and the result, or null on any failure, comes back as is.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SaveFuncionalidadesGrupoUsuarioECV(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objGrupoUsuario = new GrupoUsuarioUGC();
                retorno = objGrupoUsuario.SaveFuncionalidadesGrupoUsuarioECV(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #endregion

        #region USUARIO

        #region InsertUsuario – Método para inserir USUARIO
        /// <summary>
        /// Published as InsertUsuarioWeb but calls UsuarioWeb.InsertUsuario. The "Web" suffix
        /// exists only in the operation name, which lets it sit in this class under its own name.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertUsuarioWeb(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // All user operations in this region share the objUsuarioWeb field, and each call
                // assigns it a new UsuarioWeb before using it.
                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                // The JSON is passed through without parsing. Duplicate-user or missing-field
                // handling, if any, belongs to the backend and reaches the client only through its
                // return string or as null.
                retorno = objUsuarioWeb.InsertUsuario(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region UpdateUsuario – Método para Atualizar os dados de um Usuario
        /// <summary>
        /// Updates a user from JSON. Like the insert, it publishes the "Web" name and calls the
        /// backend's unsuffixed UpdateUsuario.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateUsuarioWeb(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                retorno = objUsuarioWeb.UpdateUsuario(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region GetUsuarioById – Método para retornar os Dados passando o ID do Usuario
        /// <summary>
        /// Returns one user's data by usuario_id through UsuarioWeb.GetUsuarioById. On failure it
        /// returns null.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetUsuarioByIdWeb(long usuario_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                retorno = objUsuarioWeb.GetUsuarioById(usuario_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region GetAllUsuariosByEmpresaID – Método para retornar os Usuarios com base no id da empresa
        /// <summary>
        /// Lists the users for a company. Both empresa_id and usuario_tipo are passed to the
        /// backend, which does all filtering. This method attaches no meaning to particular
        /// usuario_tipo values.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllUsuariosByEmpresaIDWeb(long empresa_id, long usuario_tipo)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                // An empresa_id or usuario_tipo of 0 goes straight to the backend, because nothing
                // here treats it as "all" or as invalid.
                retorno = objUsuarioWeb.GetAllUsuariosByEmpresaID(empresa_id, usuario_tipo);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region GetAllVistoriadoresByEmpresaID – Método para retornar os Vistoriadores com base no id da empresa
        /// <summary>
        /// Has the same signature as GetAllUsuariosByEmpresaIDWeb but calls
        /// GetAllVistoriadoresByEmpresaID. Which rows count as inspectors is decided in the
        /// backend, together with usuario_tipo.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllVistoriadoresByEmpresaIDWeb(long empresa_id, long usuario_tipo)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                retorno = objUsuarioWeb.GetAllVistoriadoresByEmpresaID(empresa_id, usuario_tipo);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region GetUsuarioWebByID NEW BACK END WEB

        /// <summary>
        /// The Description text shows up in the service's generated documentation. Unlike the other
        /// operations here, this one logs failures and returns an empty string rather than null, so
        /// callers must check for "" instead of null.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DO USUÁRIO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetUsuarioWebByID(long usuario_id)
        {
            // An empty string is the failure value. It stays "" whenever an exception happens
            // before the assignment below completes.
            var res = "";
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Uses a local UsuarioWeb instead of the shared objUsuarioWeb field, so this call
                // neither reads nor changes that field.
                SELSATOR.USUARIO.UsuarioWeb objUsuarioW = new SELSATOR.USUARIO.UsuarioWeb();

                res = objUsuarioW.GetUsuarioWebByID(usuario_id);
            }
            catch (Exception ex)
            {
                // Logs the exception with the current method's name, which resolves to
                // GetUsuarioWebByID, and the namespace of wsecvmax, which is CYTELIX. The
                // exception is not rethrown.
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
            return res;

        }
        #endregion
        #endregion

        #region PROJETO

        #region GetAllProjetos – Método para buscar Todos os Projetos
        /// <summary>
        /// Lists all projects. It takes no filter arguments, so the header check is the only gate.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllProjetos()
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // A new Projeto is assigned to the shared objProjeto field before each call.
                objProjeto = new SELSATOR.PROJETO.Projeto();
                retorno = objProjeto.GetAllProjetos();
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #endregion

        #region DADOS VEÍCULO DETRAN
        #region SISECVGetDadosVeiculo – Método para buscar Consultar dados do Veículo
        /// <summary>
        /// Queries vehicle data for a company by placa and renavam through DFIntegracao. Neither
        /// string is trimmed, upper-cased or checked for null before it is forwarded.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVGetDadosVeiculo(long empresa_id, string placa, string renavam)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Every method in this region assigns a new DFIntegracao to the shared
                // objDFIntegracao field before calling it.
                objDFIntegracao = new DFIntegracao();
                // Null or empty placa or renavam values reach GetDadosVeiculo as is. What they
                // produce depends only on DFIntegracao.
                retorno = objDFIntegracao.GetDadosVeiculo(empresa_id, placa, renavam);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVGetDebitosVeiculo – Método para buscar Consultar debitos do Veículo
        /// <summary>
        /// Has the same parameters and flow as SISECVGetDadosVeiculo but calls GetDebitosVeiculo.
        /// The backend's result string, or null on any exception, is what the client gets.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVGetDebitosVeiculo(long empresa_id, string placa, string renavam)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                retorno = objDFIntegracao.GetDebitosVeiculo(empresa_id, placa, renavam);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVSendLaudoVistoriaAsync – Método para enviar Laudo da vistoria
        /// <summary>
        /// Sends an inspection report for a company from a JSON string. The backend method returns
        /// a string, so this operation finishes only after that call returns. Nothing is scheduled
        /// or awaited here.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVSendLaudoVistoriaAsync(long empresa_id, string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                // empresa_id and json are forwarded unchanged. A failed send and a rejected header
                // both reach the client as null.
                retorno = objDFIntegracao.SendLaudoVistoriaAsync(empresa_id, json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVGetDadosVeiculoNew – Método para buscar Consultar dados do Veículo
        /// <summary>
        /// Extended vehicle query that adds chassi and ufJurisdicao to placa and renavam. All five
        /// arguments go to GetDadosVeiculoNew unchanged, so which ones may be empty is decided by
        /// the backend.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVGetDadosVeiculoNew(long empresa_id, string placa, string renavam, string chassi, string ufJurisdicao)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                // Any of placa, renavam, chassi or ufJurisdicao may arrive null from the SOAP
                // request. No default is substituted here.
                retorno = objDFIntegracao.GetDadosVeiculoNew(empresa_id, placa, renavam, chassi, ufJurisdicao);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVGetDadosVeiculoNewApi5 – Método para buscar Consultar dados do Veículo - API ECV VEISTORIA NOVA CHAMADA API 5
        /// <summary>
        /// Same query as SISECVGetDadosVeiculoNew plus cpfVistoriador, routed to
        /// GetDadosVeiculoNewApi5. The operation a client picks decides which backend path runs.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVGetDadosVeiculoNewApi5(long empresa_id, string placa, string renavam, string chassi, string ufJurisdicao, string cpfVistoriador)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                // cpfVistoriador is passed on without formatting or validation.
                retorno = objDFIntegracao.GetDadosVeiculoNewApi5(empresa_id, placa, renavam, chassi, ufJurisdicao, cpfVistoriador);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVEnvioVistoriaNew – Método para Enviar vistoria
        /// <summary>
        /// Sends an inspection from JSON for a company through EnvioVistoriaNew. As in the rest of
        /// this file, the payload is never inspected in this class.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVEnvioVistoriaNew(long empresa_id, string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                // A null return can mean a rejected header or an exception during the send,
                // because both are handled the same way.
                retorno = objDFIntegracao.EnvioVistoriaNew(empresa_id, json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #region SISECVEnvioVistoriaNewAPI5 – Método para Enviar vistoria - API ECV VEISTORIA NOVA CHAMADA API 5
        /// <summary>
        /// Same signature as SISECVEnvioVistoriaNew. The only difference is that it calls
        /// EnvioVistoriaNewApi5, so callers choose the backend route by the operation name.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVEnvioVistoriaNewAPI5(long empresa_id, string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objDFIntegracao = new DFIntegracao();
                // empresa_id and json reach the API5 send path unchanged.
                retorno = objDFIntegracao.EnvioVistoriaNewApi5(empresa_id, json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion
        #endregion

        #region VIDEO DETRAN

        #region SISECVGetAllVideoDetranByVistoriaID – Método para Retornar Todos os Videos Detran de uma Vistoria com base no ID da Vistoria
        /// <summary>
        /// Returns the Detran video records for one inspection by vistoria_id, using a new
        /// VideoDetran assigned to the shared objVideoDetran field.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string SISECVGetAllVideoDetranByVistoriaID(long vistoria_id)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVideoDetran = new SELSATOR.VIDEOVISTORIA.VideoDetran();
                // vistoria_id is not range-checked, so 0 or a negative id reaches the backend
                // unchanged.
                retorno = objVideoDetran.GetAllVideoDetranByVistoriaID(vistoria_id);
            }
            catch (System.Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        #endregion

        #endregion


        #region CAPTADOR
        #region InsertCaptador - Método para Cadastrar Captador
        /// <summary>
        /// Creates a captador record from a JSON string. The record's required fields are defined
        /// in Captador, not here.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string InsertCaptador(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // A new Captador is assigned to the shared objCaptador field for each call.
                objCaptador = new SELSATOR.CAPTADOR.Captador();
                retorno = objCaptador.InsertCaptador(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #region UpdateCaptador - Método para Atualizar Captador
        /// <summary>
        /// Updates a captador from JSON. Like the insert, it passes no separate id, so the backend
        /// finds the target record from the payload.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateCaptador(string json)
        {
            string retorno = null;
            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCaptador = new SELSATOR.CAPTADOR.Captador();
                // The backend's result string is returned unchanged. Any exception, from the
                // header checks or from the update, becomes null.
                retorno = objCaptador.UpdateCaptador(json);
            }
            catch (System.Exception)
            {
                retorno = null;
            }

            return retorno;
        }
        #endregion

        #endregion
    }
}
