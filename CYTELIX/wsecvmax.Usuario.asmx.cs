/*
 * Exposes user operations as ASMX SOAP web methods: string encryption helpers, login checks,
 * lookups and saves of users, user groups and feature groups, and storage of face biometrics and
 * signatures. Most methods follow one path. They read the _SoapHeader filled from the incoming
 * SOAP header and reject a missing one. They build a fresh SELSATOR.SOLICITACAO_ACESSO.SoapHeader
 * validator and check that header against the request's User-Agent. Then they create a SELSATOR
 * business object and return its string result unchanged. The header check has to come before the
 * business call, because the business methods are called without any credentials. Most failures
 * are caught, logged through ECVMAXWS_UTIL.ERROR.Err.LogError and turned into an empty string, but
 * some methods return the exception text or null instead, or let the exception reach the client.
 */
using System;
using System.Web.Services;

namespace CYTELIX {

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class wsecvmax : WebService {

        private SELSATOR.ERRODENATRAN.CodigoErroDENATRAN objErro;

        /// <summary>
        /// Returns Cryptography.Encrypt applied to a fixed service address, so the caller gets the
        /// encrypted form rather than the address itself. No header check runs, so every call gets
        /// the same output from Encrypt.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string HelloWorld() {

            return ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt("http://203.0.113.10/conecta_hom/ws/wsecvmax.asmx");
        }

        /// <summary>
        /// Decrypts str only after the header passes validation. Any failure ends up in the catch
        /// below: a missing header, rejected credentials or an exception from Decrypt. The
        /// exception's message then replaces the plaintext, so the return type alone cannot tell an
        /// error from a decrypted value, and nothing is logged.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string DecriptString(string str) {
            string result = "";

            try {
                // In ASMX a SoapHeader member stays null when the request carries no such header,
                // so this test is what catches a client that sent no credentials.
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                // A new validator is made on every call. It receives the deserialized header and
                // the User-Agent of the current HTTP request, so the outcome can depend on the
                // client's User-Agent as well as on the header.
                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                result = ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(str);
            } catch (Exception ex) {
                // The message text becomes the method's return value. For example, a call with no
                // header returns "Credenciais não informadas." instead of plaintext.
                result = ex.Message.ToString();
            }

            return result;
        }

        /// <summary>
        /// Uses the same validation as DecriptString but has no try/catch. A missing or rejected
        /// header, or an exception from Encrypt, leaves the method, and ASP.NET returns it to the
        /// client as a SOAP fault rather than a string. Adding a catch here would change what
        /// clients receive on failure.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string EncriptString(string str) {

            if (_SoapHeader == null)
                throw new Exception("Credenciais não informadas.");

            // This runs only when a header is present, because the null test above throws first.
            // Reversing the two checks would hand a null header to ValidarSoapHeader.
            objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
            if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                throw new Exception("Credenciais informadas não foram validadas.");

            return ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(str);
        }

        /// <summary>
        /// Behaves like DecriptString: validate the header, decrypt, and on any exception return
        /// the exception's message as the result. Each WebMethod name is its own SOAP operation, so
        /// the two can diverge, and a client is bound to the name it calls.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string DecriptString_suporte(string str) {
            string result = "";

            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                result = ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(str);
            } catch (Exception ex) {
                result = ex.Message.ToString();
            }

            return result;
        }

        /// <summary>
        /// Encrypts str directly with Cryptography.Encrypt. It has no SoapHeader attribute and no
        /// credential check, and an exception from Encrypt becomes a SOAP fault.
        /// </summary>
        [WebMethod]
        public string EncriptString_suporte(string str) {

            return ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(str);
        }


        /// <summary>
        /// Checks login and pwd through Usuario.ValidarUsuario and returns that string as is. Here
        /// pwd is passed through untouched, while ValidarLoginUsuarioWeb decrypts its password
        /// first. On any exception the error is logged and the empty string is returned. An empty
        /// result can therefore mean a rejected header or a failure inside the business call.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM VALIDAR USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string ValidarUsuario(string login, string pwd) {
            // The empty string is the failure value. result is overwritten only once the business
            // call returns, so any earlier throw leaves it empty.
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");
                // objUsuario is created anew in each method. ASMX builds a new service instance
                // per request, so the field carries no state from one call to the next.
                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.ValidarUsuario(login, pwd);
            } catch (Exception e) {
                // LogError receives the exception, the current method's name from reflection (here
                // "ValidarUsuario") and the namespace of wsecvmax ("CYTELIX"), which ties each log
                // entry to the web method that failed. The exception is not rethrown, so the
                // client sees only the empty result.
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Same flow as ValidarUsuario, but it calls Usuario.ValidarUsuarioMobile, so any
        /// difference between the two logins lies in that class. A failure is logged and yields an
        /// empty string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM VALIDAR USUARIO MOBILE")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string ValidarUsuarioMobile(string login, string pwd) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.ValidarUsuarioMobile(login, pwd);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Checks a web login by CPF number and password through SELSATOR.USUARIO.UsuarioWeb.
        /// Because usuario_cpf is a long, leading zeros are lost: 01234567890 arrives as
        /// 1234567890. usuario_senha must arrive in the form Cryptography.Encrypt produces, since
        /// it is decrypted before the check.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string ValidarLoginUsuarioWeb(long usuario_cpf, string usuario_senha) {
            // This method starts from null rather than an empty string, so null is the value
            // callers see when the login could not be checked.
            string result = null;

            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // UsuarioWeb is a separate business class from Usuario, and only this method uses
                // objUsuarioWeb.
                objUsuarioWeb = new SELSATOR.USUARIO.UsuarioWeb();
                // Decrypt runs first as an argument expression, so a password that fails to
                // decrypt throws before ValidarLoginUsuario is reached.
                result = objUsuarioWeb.ValidarLoginUsuario(usuario_cpf, ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(usuario_senha));
            } catch (Exception) {
                // Every failure is swallowed and reported only as null, with no logging: a missing
                // header, rejected credentials, a failed decrypt or a business error. Nothing in
                // the response tells these cases apart.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns the user types as the string Usuario.getAllTipoUsuario builds, after header
        /// validation. An error is logged and yields an empty string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR TIPOS DE USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllTipoUsuario() {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                // The string is returned exactly as produced, so its format is whatever
                // Usuario.getAllTipoUsuario defines. Clients parse it without this layer's help.
                result = objUsuario.getAllTipoUsuario();
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Lists feature groups through Usuario.getAllGrupoFuncionalidade, with the same header
        /// checks and the same empty-string result on error.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR GRUPO DE FUNCIONALIDADE")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllGrupoFuncionalidade() {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllGrupoFuncionalidade();
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Passes idGrupo straight to Usuario.getFuncionalidadeByIdGrupo. No range check happens
        /// here, so zero or negative ids reach the business layer as sent.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR ITEM DE GRUPO DE FUNCIONALIDADE")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getFuncionalidadeByIdGrupo(long idGrupo) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getFuncionalidadeByIdGrupo(idGrupo);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Lists user groups through Usuario.getAllGrupoUsuario, after the usual header validation.
        /// An error is logged and returns an empty string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR GRUPO DE USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllGrupoUsuario() {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllGrupoUsuario();
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Returns the group-to-feature item list from Usuario.getAllGrupoItemFuncionalidade. It
        /// takes no filter, so the result is whatever that method returns for all groups.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR GRUPO ITENS FUNCIONALIDADE")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllGrupoItemFuncionalidade() {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllGrupoItemFuncionalidade();
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Forwards the raw json text to Usuario.salvarGrupoUsuario. Nothing here parses or checks
        /// the JSON, so a null or malformed payload is handled by the business class, and any
        /// exception it throws is logged here and answered with an empty string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM CADASTRAR GRUPO USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string salvarGrupoUsuario(string json) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.salvarGrupoUsuario(json);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// The operation name differs from the business method it calls,
        /// Usuario.salvarItemFuncionalidadeGrupoUsurio, spelled as it stands. Renaming the web
        /// method changes what clients call, while the inner call must keep matching Usuario's
        /// member name exactly.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM CADASTRAR ITENS GRUPO USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string salvarItensFuncionalidadeGrupoUsuario(string json) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.salvarItemFuncionalidadeGrupoUsurio(json);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Calls Usuario.getAllItensFuncionalidadeByIdGrupo, whose name lacks the GrupoUsuario part
        /// of this operation's name. idgrupo is passed unchecked.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR TODOS ITENS DE FUNCIONALIDADE DO GRUPO USUARIO")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllItensFuncionalidadeGrupoUsuarioByIdGrupo(long idgrupo) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllItensFuncionalidadeByIdGrupo(idgrupo);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Sends the json payload to Usuario.salvarDadosUsuario for creating user data. Its
        /// companion atualizarDadosUsuario below takes the same kind of payload for updates.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string salvarDadosUsuario(string json) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.salvarDadosUsuario(json);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Sends the json payload to Usuario.atualizarDadosUsuario. The insert-or-update choice is
        /// made by which operation the client calls, not by anything in the payload here.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string atualizarDadosUsuario(string json) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.atualizarDadosUsuario(json);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Looks up one user by internal id through Usuario.getUsuarioById. An empty return can
        /// mean an error as well as whatever the business layer returns for an unknown id.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getUsuarioByIdUsuario(long idUsuario) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getUsuarioById(idUsuario);

            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Looks up a user by CPF through Usuario.getUsuarioByCPF. As in ValidarLoginUsuarioWeb,
        /// the CPF travels as a long, so the business layer receives it without leading zeros.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getUsuarioByCpf(long CPFUsuario) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getUsuarioByCPF(CPFUsuario);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Returns the users tied to idEmpresa from Usuario.getAllUsuarioByIdEmpresa. The id is
        /// forwarded as sent.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllUsuarioByIdEmpresa(long idEmpresa) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllUsuarioByIdEmpresa(idEmpresa);


            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// The operation name is plural while the business method is
        /// Usuario.getAllVistoriadorByIdEmpresa. This method returns only that method's result for
        /// the given idEmpresa.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR VISTORIADORES NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllVistoriadoresByIdEmpresa(long idEmpresa) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllVistoriadorByIdEmpresa(idEmpresa);


            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }


        /// <summary>
        /// Returns every user from Usuario.getAllUsuarios, with no company or other filter in this
        /// layer.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string getAllUsuarios() {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.getAllUsuarios();


            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Passes face to Usuario.SalvarBaiometriaFacialUsuario (spelled as it stands) as the raw
        /// string. CadastrarBiometriaFacial below decodes its face argument first, so the two
        /// operations expect the same data through different calls.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM CADASTRAR BIOMETRIA FACIAL DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string SalvarBiometriaFacialUsuario(long usuario_id, string face) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.SalvarBaiometriaFacialUsuario(usuario_id, face);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Registers a face for usuario_id through Usuario.CadastrarFace, which receives bytes
        /// rather than text. The base64 decoding happens here, inside the try.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM CADASTRAR BIOMETRIA FACIAL DO USUÁRIO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string CadastrarBiometriaFacial(long usuario_id, string face) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                // Convert.FromBase64String throws FormatException on text that is not valid base64
                // and ArgumentNullException on null. Both are caught and logged, and the result
                // stays empty. For example, "AAEC" decodes to the three bytes 0, 1 and 2 before
                // CadastrarFace sees them.
                result = objUsuario.CadastrarFace(usuario_id, Convert.FromBase64String(face));
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Records usuario_id as the logged-in user through Usuario.SalvarUsuarioLogado. The method
        /// returns void, so the client cannot see from the response whether the header check or the
        /// save succeeded; failures reach only the error log.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM INFORMAR O USUÁRIO LOGADO NO DATA CENTER")]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public void SalvarUsuarioLogado(long usuario_id) {
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                objUsuario.SalvarUsuarioLogado(usuario_id);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }
        }

        
        /// <summary>
        /// Checks a face against the company given by empresa_id through a third business class,
        /// SELSATOR.BIOMETRIA.Biometria. Unlike CadastrarBiometriaFacial, base64 is forwarded as
        /// text, not decoded here.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string ValidarBiometriaFacial(long empresa_id, string base64) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBiometria = new SELSATOR.BIOMETRIA.Biometria();
                result = objBiometria.ValidarBiometriaFacial(empresa_id, base64);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                // Sets result to empty so this method's error value is stated outright and matches
                // the other methods.
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Stores the signature text sign for usuario_id through Usuario.SalvarAssinaturaUsuario,
        /// unchanged. Its format is set by that class and by whatever GetAssinaturaUsuario returns
        /// later.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string SalvarAssinaturaUsuario(long usuario_id, string sign) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.SalvarAssinaturaUsuario(usuario_id, sign);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Reads back the stored signature for usuario_id through Usuario.GetAssinaturaUsuario.
        /// After header validation it returns that string, and an empty string on any logged
        /// failure.
        /// </summary>
        [WebMethod]
        [System.Web.Services.Protocols.SoapHeader("_SoapHeader", Direction = System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        public string GetAssinaturaUsuario(long usuario_id) {
            string result = "";
            try {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SELSATOR.SOLICITACAO_ACESSO.SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, System.Web.HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.GetAssinaturaUsuario(usuario_id);
            } catch (Exception e) {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                result = "";
            }

            return result;
        }
    }
}
