/*
 * Exposes SOAP web operations, each returning a string, for user feature groups and biometrics, UF
 * and municipality lookups (including a separate set of SP-suffixed lookups), address by postal
 * code, company records and vehicle make/model lookups. Every operation follows the same path:
 * reject a request whose header was not bound to _SoapHeader, build a new SoapHeader validator and
 * check the header together with the caller's User-Agent, then create a new domain object and
 * return its string result unchanged. The validator and the domain objects are stored in instance
 * fields of the partial class, and each call replaces the object left there by the previous call.
 * Every exception, including a failed credential check, is caught inside the method that raised
 * it. Most paths log it through Err.LogError and return an empty string, while the two
 * project-filtered company lookups return null and log nothing.
 */
using SELSATOR.BIOMETRIA;
using SELSATOR.CEP;
using SELSATOR.EMPRESA;
using SELSATOR.MUNICIPIO;
using SELSATOR.PRODESP;
using SELSATOR.SOLICITACAO_ACESSO;
using SELSATOR.USUARIO;
using SELSATOR.VEICULO;
using LANREDOR;
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using SoapHeader = SELSATOR.SOLICITACAO_ACESSO.SoapHeader;

namespace CYTELIX
{
    public partial class wsecvmax : System.Web.Services.WebService
    {
        #region USUARIO

        /// <summary>
        /// The SoapHeader attribute binds the incoming header to the _SoapHeader member. Because it
        /// is InOut, that member is also written back into the response. The group id goes to
        /// Usuario unchanged, with no range check, so zero or negative ids reach the lookup.
        /// </summary>
        [WebMethod]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllItensFuncionalidadeByGrupoId(long grupo_id)
        {
            // The empty default is what every failure path returns, including the two credential
            // checks, because they throw into this method's own catch.
            string result = "";

            try
            {
                // _SoapHeader stays null when the request carried no matching header. Throwing
                // here sends control to the catch below, so the client receives "" instead of a
                // SOAP fault and cannot tell missing credentials from an empty result.
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                // A new validator is created for each call and stored in the class field. The
                // request's User-Agent is passed alongside the header, so a client that sends no
                // User-Agent passes whatever value HttpRequest reports for it.
                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // This line is reached only after both checks pass. A new Usuario is created per
                // request rather than reused from the field.
                objUsuario = new SELSATOR.USUARIO.Usuario();
                result = objUsuario.GetAllItensFuncionalidadeByGrupoId(grupo_id);
            }
            catch (Exception ex)
            {
                // The method name comes from reflection, here
                // "GetAllItensFuncionalidadeByGrupoId", and the second argument is the namespace
                // of wsecvmax, "CYTELIX".
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
                // This keeps the empty-string result explicit. If the Usuario call threw, its
                // assignment never ran, so result already held "".
                result = "";
            }

            return result;
        }

        /// <summary>
        /// The count comes back as whatever string Biometria produces. It is not parsed or
        /// converted to a number here.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR QTD BIOMETRIA DO USUÁRIO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getQtdBiometriaByIdUsuario(long idUsuario)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // The Biometria member called is getCountBiometriaByidUsuario, whose name differs
                // from this web method's name.
                objBiometria = new Biometria();
                result = objBiometria.getCountBiometriaByidUsuario(idUsuario);
            }
            catch (Exception ex)
            {
                // This catch does not reassign result. It still holds the initial "" because a
                // throwing call leaves the assignment undone, and a credential failure throws
                // before it.
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// The JSON payload is forwarded as received. Any parsing and field validation happen
        /// inside Biometria, and a null or empty json reaches it unchanged.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR CONFIGURACAO DE BIOMETRIA NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarCOnfiguracaoBiometria(string json)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBiometria = new Biometria();
                // The string Biometria returns for the save is passed to the client as is. This
                // layer adds no success flag of its own.
                result = objBiometria.salvarConfiguracaoBiometria(json);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This lookup is keyed by company id, not by user id, even though it sits in the user
        /// region next to the per-user biometric calls.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR CONFIGURACAO DE BIOMETRIA NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string buscarConfiguracaoBiometria(long empresa_id)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBiometria = new Biometria();
                // The same objBiometria field used by the save calls is overwritten with a new
                // instance before the lookup.
                result = objBiometria.buscarConfiguracaoBiometria(empresa_id);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This write operation is gated by the same header check as the reads. On any exception
        /// the client gets "", the same value a read returns on failure.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR BIOMETRIA DO USUÁRIO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarBiometriaUsuario(string json)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBiometria = new Biometria();
                // The user's biometric data travels inside the json string. No size or content
                // limit is applied before it is passed on.
                result = objBiometria.salvarBiometriaUsuario(json);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This returns all fingerprint records for one user id as a single string produced by
        /// Biometria.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR BIOMETRIA DO USUÁRIO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDigitaisByIdUsuario(long usuario_id)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objBiometria = new Biometria();
                // This call follows the same order as the others: null check, header validation,
                // then a new Biometria instance. Skipping either check would let unauthenticated
                // callers reach it.
                result = objBiometria.GetAllDigitaisByIdUsuario(usuario_id);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        #endregion Usuario

        #region Municipio

        /// <summary>
        /// The method takes no parameters, so the SOAP header is the only input it checks.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR TODAS UFS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllUfs()
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // A new Municipio is assigned to the shared objMunicipio field. Every municipality
                // method in this file replaces that field the same way.
                result = objMunicipio.getAllUfs();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// uf is upper-cased before the lookup, so "sp" and "Sp" are both sent as "SP".
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR MUNICIPIO POR UF")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllMunicipioByUF(string uf)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // ToUpper uses the current culture. A null uf throws a NullReferenceException
                // here, which the catch logs and turns into "".
                result = objMunicipio.getAllMunicipioByUf(uf.ToUpper());
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// The numeric code is forwarded without validation. A zero or negative value reaches
        /// Municipio as it is.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR MUNICIPIO POR CODIGO")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getMunicipioByCodigo(long codigo)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // The result string is returned unchanged, and an unmatched code yields whatever
                // Municipio returns for it.
                result = objMunicipio.getMunicipioByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Unlike getAllMunicipioByUF, the name is passed without any case change or trimming.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR MUNICIPIO POR NOME")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getMunicipioByName(string name)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                result = objMunicipio.getMunicipioByName(name);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This method takes no parameters and returns the whole municipality list from Municipio
        /// as one string.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR MUNICIPIOS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllMunicipios()
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                result = objMunicipio.getAllMunicipios();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// The postal code is forwarded as received. Formatting such as a hyphen or spaces is left
        /// to Cep.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETORNAR ENDERECO POR CEP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getEnderecoByCep(string cep)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // This method uses Cep rather than Municipio and stores the instance in objCep.
                objCep = new Cep();
                result = objCep.getEnderecoByCep(cep);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        #endregion Municipio

        #region MUNICIPIO PRODESP

        /// <summary>
        /// The methods in this region call the SP-suffixed Municipio members, not the ones used
        /// above, although both sets share the objMunicipio field.
        /// </summary>
        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetMunicipioByCodigoSP(long codigo)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // GetMunicipioByCodigoSP takes the same long code type as getMunicipioByCodigo but
                // is a separate member.
                result = objMunicipio.GetMunicipioByCodigoSP(codigo);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetMunicipioByNameSP(string name)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // The name is forwarded without a case change, just as in getMunicipioByName.
                result = objMunicipio.GetMunicipioByNameSP(name);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This method takes no parameters and is gated only by the SOAP header.
        /// </summary>
        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllUfsSP()
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                result = objMunicipio.GetAllUfsSP();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// Unlike getAllMunicipioByUF, uf is not upper-cased, so "sp" reaches
        /// GetAllMunicipiosByUFSP as "sp".
        /// </summary>
        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllMunicipiosByUFSP(string uf)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // A null uf does not throw in this method itself, because no member of it is
                // accessed before the call.
                result = objMunicipio.GetAllMunicipiosByUFSP(uf);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllMunicipiosSp()
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // The whole SP municipality list is returned as a single string.
                result = objMunicipio.GetAllMunicipiosSp();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        /// <summary>
        /// This is a write operation in a region of reads. It takes a JSON payload and returns
        /// Municipio's result string, with the same credential gate as the lookups.
        /// </summary>
        [WebMethod(Description = "METODO MUNICIPIO PRODESP")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string AtualizarTableMunicipioSP(string json)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMunicipio = new SELSATOR.MUNICIPIO.Municipio();
                // Any interpretation of json, and what is updated, happens inside Municipio. This
                // method only forwards the payload and returns the answer.
                result = objMunicipio.AtualizarTableMunicipioSP(json);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Namespace);
            }

            return result;
        }

        #endregion MUNICIPIO PRODESP

        #region EMPRESA

        /// <summary>
        /// This is the first of the company operations. Their catches pass typeof(wsecvmax).Name,
        /// "wsecvmax", to the logger instead of the namespace.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR DADOS DA EMPRESA")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarDadosEmpresa(string json)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                // The JSON describing the company is passed unchanged to Empresa, and its result
                // string goes back to the client.
                result = objEmpresa.salvarDadosEmpresa(json);
            }
            catch (Exception ex)
            {
                // The reset to "" comes before logging, so result is empty even if LogError itself
                // throws.
                result = "";
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }

        /// <summary>
        /// The web method name starts with a lowercase a, but it calls
        /// Empresa.AtualizarDadosEmpresa with a capital A.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR DADOS DA EMPRESA")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string atualizarDadosEmpresa(string json)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                // Save and update both take a whole JSON document. Nothing in this layer tells
                // them apart apart from which Empresa member is called.
                result = objEmpresa.AtualizarDadosEmpresa(json);
            }
            catch (Exception ex)
            {
                result = "";
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }

        /// <summary>
        /// The company id goes to getDadosEmpresaById unchanged, with no check for zero or negative
        /// ids.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR DADOS DA EMPRESA POR ID")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string buscarDadosEmpresaById(long idEmpresa)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                // A new Empresa replaces the one left in objEmpresa by any earlier call.
                result = objEmpresa.getDadosEmpresaById(idEmpresa);
            }
            catch (Exception ex)
            {
                result = "";
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }

        /// <summary>
        /// This method takes no parameters and lists every company that getAllDadosEmpresa returns.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM LISTAR EMPRESAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string buscarAllDadosEmpresa()
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                result = objEmpresa.getAllDadosEmpresa();
            }
            catch (Exception ex)
            {
                result = "";
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }

        /// <summary>
        /// This method breaks the file's pattern: it starts from null and returns null on any
        /// failure. A caller must therefore treat both null and "" as possible results across these
        /// operations.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM LISTAR EMPRESAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDadosEmpresaByProjeto(string projeto_uf)
        {
            // The initial null, not "", is what a failed credential check returns here.
            String result = null;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                // projeto_uf is passed without upper-casing or trimming.
                result = objEmpresa.GetAllDadosEmpresaByProjeto(projeto_uf);
            }
            catch (Exception)
            {
                // The exception is discarded without logging, so failures here leave no entry
                // through Err.LogError.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// This method narrows the project listing by user id as well. Both values are forwarded
        /// unchanged.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM LISTAR EMPRESAS")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllDadosEmpresaByProjetoUsuario(string projeto_uf, long usuario_id)
        {
            String result = null;

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEmpresa = new SELSATOR.EMPRESA.Empresa();
                // usuario_id is not range-checked, so zero reaches Empresa as it is.
                result = objEmpresa.GetAllDadosEmpresaByProjetoUsuario(projeto_uf, usuario_id);
            }
            catch (Exception)
            {
                // The method returns null and logs nothing, the same as
                // GetAllDadosEmpresaByProjeto.
                result = null;
            }

            return result;
        }

        #endregion EMPRESA

        #region MARCA MODELO

        /// <summary>
        /// The name is forwarded unchanged to MarcaModelo from the VEICULO namespace, stored in
        /// objMarcaModelo.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR MARCA/MODELO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllMarcaModeloByNome(string nome)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMarcaModelo = new SELSATOR.VEICULO.MarcaModelo();
                // An empty or null nome is passed through, and what it matches is decided by
                // MarcaModelo.
                result = objMarcaModelo.getAllMarcaModeloByNome(nome);
            }
            catch (Exception ex)
            {
                result = "";
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }

        /// <summary>
        /// This method looks up a single make/model by numeric code with the same header gate as
        /// the name search.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR MARCA/MODELO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getMarcaModeloByCodigo(long codigo)
        {
            string result = "";

            try
            {
                if (_SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                objValidarSoapHeader = new SoapHeader();
                if (!objValidarSoapHeader.ValidarSoapHeader(_SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMarcaModelo = new SELSATOR.VEICULO.MarcaModelo();
                // The code is forwarded without validation, and the result string is returned
                // unchanged.
                result = objMarcaModelo.getMarcaModeloByCodigo(codigo);
            }
            catch (Exception ex)
            {
                result = "";
                // This catch logs with the class name "wsecvmax", like the company region, and the
                // result was already reset to "" on the line above.
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(wsecvmax).Name);
            }

            return result;
        }


        #endregion MARCA MODELO

    }
}
