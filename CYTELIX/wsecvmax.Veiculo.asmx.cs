/*
 * Serves vehicle reference data (brand/model, colour, type, species, fuel, category, body,
 * classification) and vehicle records as SOAP web methods, each one a thin gate in front of a
 * domain object. Every method takes the same path: it rejects a missing _SoapHeader, checks it
 * with a new SoapHeader validator against the request's User-Agent, creates the matching domain
 * object, and returns that object's result unchanged. Any exception, including rejected
 * credentials, is caught in the same method and becomes a fallback value. Two methods return null
 * and skip logging; all others return "" or false and log through Err.LogError.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LANREDOR;
using SELSATOR.VEICULO;
using ECVMAXWS_UTIL.ERROR;

using System.Reflection;
using SELSATOR.SOLICITACAO_ACESSO;
using SoapHeaderAttribute = System.Web.Services.Protocols.SoapHeaderAttribute;
using SoapHeaderDirection = System.Web.Services.Protocols.SoapHeaderDirection;


namespace CYTELIX
{
    /// <summary>
    /// Summary description for wsecvmax
    /// </summary>
    public partial class wsecvmax : System.Web.Services.WebService
    {

        #region SERVIÇOS MARCAMODELO
        /// <summary>
        /// The SoapHeader attribute binds the incoming SOAP header into _SoapHeader before the body
        /// runs. Because it is InOut, the field's value is also written back into the response
        /// header. The same pair of attributes repeats on every method below, so a method without
        /// it would always see a null header and always fail.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR MARCA/MODELO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllMarcaModelo()
        {
            // Starts as ""; both the try path and the catch overwrite it, so the initial value is
            // never returned on its own.
            string retorno = "";
            try
            {

                // _SoapHeader is null when the request carried no matching header. Throwing here,
                // before validation, gives the log its own message for this case. The caller still
                // gets the same empty string as for any other failure.
                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                // The validator is created fresh on each call and kept in a field. ASMX builds a
                // new service instance per request, so objValidarSoapHeader and the domain-object
                // fields hold only the current call's objects. The attribute above reaches the
                // framework class through the SoapHeaderAttribute alias, so plain SoapHeader here
                // names the type that has ValidarSoapHeader.
                this.objValidarSoapHeader = new SoapHeader();
                // Validation receives the header plus the User-Agent string, which is null if the
                // client sent none. A false result throws into the catch, so no domain object is
                // created for rejected credentials.
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // The domain object is built only after both credential checks pass; it is stored
                // in the objMarcaModelo field and replaced on each call.
                objMarcaModelo = new SELSATOR.VEICULO.MarcaModelo();
                // Whatever string MarcaModelo returns goes back to the caller as is; nothing here
                // parses or checks it.
                retorno = objMarcaModelo.getAllMarcaModelo();

            }
            catch (Exception e)
            {

                // A missing header, a rejected header, and an exception from MarcaModelo all end
                // here. A caller sees "" in every case and needs the log to tell them apart.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            // Returns either the domain result or the "" set in the catch.
            return retorno;
        }

        /// <summary>
        /// Same credential gate as getAllMarcaModelo, but with a bool result that is true only when
        /// MarcaModelo.updateMarcaModelo itself returns true.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR MARCA/MODELO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateMarcaModelo(string json)
        {
            // Left unassigned on purpose: the try path and the catch both assign it, which
            // satisfies definite assignment. For example, a null header throws, the catch sets
            // false and logs, and false is returned.
            bool retorno;
            try
            {
        
                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objMarcaModelo = new SELSATOR.VEICULO.MarcaModelo();
                // json is passed on unread. Its format and any parse errors belong to
                // MarcaModelo.updateMarcaModelo, and an exception thrown there comes back to the
                // caller as false.
                retorno = objMarcaModelo.updateMarcaModelo(json);

            }
            catch (Exception ex)
            {
                // false covers missing credentials, rejected credentials and any failure inside
                // the update. The caller cannot tell from the result whether anything was written
                // before the exception.
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Reads all colours through Cor. The gate and fallback are the same as for
        /// getAllMarcaModelo, and the Cor instance is kept in objCor.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR COR DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllCores()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // A new Cor is created per call after the credentials pass.
                objCor = new SELSATOR.VEICULO.Cor();
                retorno = objCor.getAllCores();

            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// codigo is bound by the framework from the SOAP request. A value that is not a valid long
        /// fails during that binding, before this body runs, so neither this fallback nor the log
        /// applies to it.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR COR DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCorByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCor = new SELSATOR.VEICULO.Cor();
                // The codigo value reaches Cor.getCorByCodigo unchanged; what a code with no match
                // returns is up to Cor.
                retorno = objCor.getCorByCodigo(codigo);

            }
            catch (Exception e)
            {

                // Any failure yields "", the same value getAllCores uses, so callers of both read
                // "" as "no result".
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }


        /// <summary>
        /// Updates colours from a json string. For example, with a valid header and updateCor
        /// returning true, the caller gets true. With an unvalidated header, the second check
        /// throws, the catch logs, and the caller gets false.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR AS CORES DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateCor(string json)
        {
            // Assigned on both the try and catch paths, like the other update methods.
            bool retorno;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objCor = new SELSATOR.VEICULO.Cor();
                // The json payload goes straight to Cor.updateCor; this method adds no validation
                // of its content.
                retorno = objCor.updateCor(json);

            }
            catch (Exception ex)
            {
                // The fallback false is also what a failed credential check produces.
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Lists vehicle types through Tipo, which is stored in objTipoVeiculo.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR TIPO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllTipoVeiculo()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // Tipo is used without the namespace prefix the other domain types carry here.
                objTipoVeiculo = new Tipo();
                // The domain method is getAllTiposVeiculo, plural, while the web method is named
                // getAllTipoVeiculo. The web method's name is the one clients call.
                retorno = objTipoVeiculo.getAllTiposVeiculo();

            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// The web method name is spelled as it stands and is the published SOAP operation name.
        /// Renaming it changes the contract that clients bind to.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR TIPO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getTipoVeiucloByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objTipoVeiculo = new Tipo();
                // Forwards to Tipo.getTipoVeiculoBycodigo, spelled as it stands there. The codigo
                // arrives already bound as a long.
                retorno = objTipoVeiculo.getTipoVeiculoBycodigo(codigo);

            }
            catch (Exception e)
            {

                // On any failure this returns "" and logs under the method name
                // getTipoVeiucloByCodigo.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Updates vehicle types from a json string with the same gate. The result is false on any
        /// exception.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR OS TIPO NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateTipo(string json)
        {
            bool retorno;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");


                objTipoVeiculo = new Tipo();
                // Tipo.updateTipo decides both how json is read and the true/false outcome.
                retorno = objTipoVeiculo.updateTipo(json);

            }
            catch (Exception ex)
            {
                // The exception itself is not returned; it is only passed to Err.LogError.
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Lists vehicle species through Especie, stored in objEspecie.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR ESPECIE VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllEspecieVeiculo()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEspecie = new SELSATOR.VEICULO.Especie();
                // Forwards to Especie.getAllEspecies and returns its string unchanged.
                retorno = objEspecie.getAllEspecies();

            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// As with getTipoVeiucloByCodigo, this operation name is part of the public contract as
        /// spelled.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR ESPECIE VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getEspecieVeiucloByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEspecie = new SELSATOR.VEICULO.Especie();
                // Looks up one species by codigo; the web layer adds no range or existence check.
                retorno = objEspecie.getEspecieByCodigo(codigo);

            }
            catch (Exception e)
            {

                // Any exception gives "" and a log entry, not a SOAP fault.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }


        /// <summary>
        /// Updates species from json. true comes only from Especie.updateEspecie.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR ESPÉCIE NO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateEspecie(string json)
        {
            bool retorno;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objEspecie = new SELSATOR.VEICULO.Especie();
                // The whole json string is forwarded; partial failures inside Especie are not
                // visible here beyond the returned bool.
                retorno = objEspecie.updateEspecie(json);

            }
            catch (Exception ex)
            {
                // false for missing or rejected credentials as well as for update errors.
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Lists fuel types through Combustivel, stored in objCombustivel.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR COMBUSTIVEL VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllCombustiveis()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCombustivel = new SELSATOR.VEICULO.Combustivel();
                // The string from Combustivel.getAllCombustiveis is returned without change.
                retorno = objCombustivel.getAllCombustiveis();



            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Looks up one fuel type by codigo; it follows the same gate and "" fallback as the other
        /// lookups.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR COMBUSTIVEL VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCombustivelByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCombustivel = new SELSATOR.VEICULO.Combustivel();
                // codigo reaches Combustivel unchanged.
                retorno = objCombustivel.getCombustivelByCodigo(codigo);



            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Updates fuel types from json and returns false on any exception.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR COMBUSTIVEIS DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateCombustivel(string json)
        {
            bool retorno;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCombustivel = new SELSATOR.VEICULO.Combustivel();
                // Combustivel.updateCombustivel owns parsing and the success result.
                retorno = objCombustivel.updateCombustivel(json);

            }
            catch (Exception ex)
            {
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Lists vehicle categories through Categoria, stored in objCategoria.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CATEGORIA VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllCategorias()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCategoria = new SELSATOR.VEICULO.Categoria();
                // Returns Categoria's string as is.
                retorno = objCategoria.getAllCategorias();


            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Looks up one category by codigo with the same gate and "" fallback.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CATEGORIA VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCategoriaByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCategoria = new SELSATOR.VEICULO.Categoria();
                // The lookup and its not-found behaviour live in Categoria.getCategoriaByCodigo.
                retorno = objCategoria.getCategoriaByCodigo(codigo);


            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Lists body types through Carroceria, stored in objCarroceria.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CARROCERIA VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllCarrocerias()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCarroceria = new SELSATOR.VEICULO.Carroceria();
                // Forwards to Carroceria.getAllCarrocerias.
                retorno = objCarroceria.getAllCarrocerias();

            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Looks up one body type by codigo with the same gate and "" fallback.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CARROCERIA VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getCarroceriaByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCarroceria = new SELSATOR.VEICULO.Carroceria();
                // codigo passes to Carroceria unchanged.
                retorno = objCarroceria.getCarroceriaByCodigo(codigo);

            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Updates body types from json. The web method is updateCarroceria, but the domain call it
        /// makes has a different name.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM ATUALIZAR CARROCERIA DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public bool updateCarroceria(string json)
        {
            bool retorno;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objCarroceria = new SELSATOR.VEICULO.Carroceria();
                // Calls Carroceria.updateobjCarroceria, named as it stands. Its bool is the
                // method's result when no exception occurs.
                retorno = objCarroceria.updateobjCarroceria(json);
            }
            catch (Exception ex)
            {
                // false on any exception, including credential failures.
                retorno = false;

                // Registra a mensagem de log
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, this.GetType().Name);

            }

            return retorno;
        }

        /// <summary>
        /// Saves vehicle data from a json string. Unlike the reference-data updates, it returns a
        /// string rather than a bool.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM SALVAR VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string salvarDadosVeiculo(string json)
        {
            // "" doubles as the failure value, so callers must treat "" as a failed save.
            string retorno = "";
            try
            {
              
                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();

                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVeiculo = new SELSATOR.VEICULO.Veiculo();
                // The returned string comes from Veiculo.salvarDadosVeiculo and is passed back
                // unchanged.
                retorno = objVeiculo.salvarDadosVeiculo(json);

            }
            catch (Exception e)
            {

                // Missing credentials, rejected credentials, or a save error all become "" with a
                // log entry.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Finds a vehicle by plate, chassis and renavam. The two strings may arrive null, and
        /// renavam must bind as a long before the body runs.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getVeiculoByPlacaChassiRenavam(string placa, string chassi, long renavam)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVeiculo = new SELSATOR.VEICULO.Veiculo();
                // All three values are forwarded as given. How they are combined, and which may be
                // left empty, is decided in Veiculo.getVeiculoByPlacaChassiRenavam.
                retorno = objVeiculo.getVeiculoByPlacaChassiRenavam(placa, chassi, renavam);

            }
            catch (Exception e)
            {

                // Any failure returns "" and is logged.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Passes a json string to Veiculo.UpdateCodigoConsultaBIN behind the same gate. Failures
        /// are reported differently from the methods above.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string UpdateCodigoConsultaBIN(string json)
        {
            // Starts as null rather than "", and null is also the failure value.
            string retorno = null;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objVeiculo = new SELSATOR.VEICULO.Veiculo();
                // Veiculo's returned string goes back unchanged on success.
                retorno = objVeiculo.UpdateCodigoConsultaBIN(json);

            }
            catch (Exception)
            {

                // This catch neither logs nor keeps the exception. A missing header, a rejected
                // header or an error in Veiculo leaves no entry in Err's log, and the caller only
                // gets a null string.
                retorno = null;
                
            }

            return retorno;
        }

        /// <summary>
        /// Filters brand/model entries with a json filter through MarcaModelo. It uses the null
        /// fallback, and no log entry, as UpdateCodigoConsultaBIN does.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM BUSCAR VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string GetAllMarcaModeloByFiltro(string json)
        {
            // null on failure, unlike getAllMarcaModelo, which returns "" for the same kinds of
            // failure.
            string retorno = null;
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objMarcaModelo = new SELSATOR.VEICULO.MarcaModelo();
                // The filter json is read only by MarcaModelo.GetAllMarcaModeloByFiltro; this
                // method forwards it unparsed.
                retorno = objMarcaModelo.GetAllMarcaModeloByFiltro(json);
            }
            catch (Exception)
            {

                // Rejected credentials and filter errors both end as null with nothing logged.
                retorno = null;

            }

            return retorno;
        }


        /// <summary>
        /// Lists vehicle classifications through Classificacao, which is used unqualified and
        /// stored in objClassificacao.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CLASSIFICACAO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllClassificacoes()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                // A new Classificacao is created per call, only after both credential checks pass.
                objClassificacao = new Classificacao();
                retorno = objClassificacao.getAllClassificacoes();



            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Looks up one classification by codigo with the same gate and "" fallback.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CLASSIFICACAO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getClassificacaoByCodigo(long codigo)
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objClassificacao = new Classificacao();
                // codigo is forwarded unchanged; not-found handling is left to Classificacao.
                retorno = objClassificacao.getClassificacaoByCodigo(codigo);



            }
            catch (Exception e)
            {

                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            return retorno;
        }

        /// <summary>
        /// Returns a separate list from Classificacao.getAllClassificacoesAplicaveis. Which entries
        /// it includes compared with getAllClassificacoes is decided there, not in this layer.
        /// </summary>
        [WebMethod(Description = "METODO RESPONSAVEL EM RETONAR CLASSIFICACAO VEICULO DO DATA CENTER")]
        [SoapHeader("_SoapHeader", Direction = SoapHeaderDirection.InOut)]
        public string getAllClassificacoesAplicaveis()
        {
            string retorno = "";
            try
            {

                if (this._SoapHeader == null)
                    throw new Exception("Credenciais não informadas.");

                this.objValidarSoapHeader = new SoapHeader();
                if (!this.objValidarSoapHeader.ValidarSoapHeader(this._SoapHeader, HttpContext.Current.Request.UserAgent))
                    throw new Exception("Credenciais informadas não foram validadas.");

                objClassificacao = new Classificacao();
                // The same Classificacao type serves all three classification methods; each call
                // gets its own instance.
                retorno = objClassificacao.getAllClassificacoesAplicaveis();



            }
            catch (Exception e)
            {

                // Any failure returns "" and is logged under getAllClassificacoesAplicaveis.
                retorno = "";
                // Registra a mensagem de log
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, this.GetType().Name);
            }

            // Returns the domain string, or "" after a logged failure.
            return retorno;
        }

        #endregion  


    }
}
