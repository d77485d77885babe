/*
 * Presents municipality and UF lookups and a bulk table update as JSON strings, delegating each to
 * a new TELRERA.MUNICIPIO.Municipio instance stored in the shared field. Two error styles are
 * used. The first five methods convert with ECVMAXWS_UTIL.JSON.Convert.toJson inside the try and
 * return "" after logging on failure. The methods ending in SP reset their value to null, log, and
 * then pass that value to toJson after the catch, so their failure output is whatever toJson
 * produces for null. AtualizarTableMunicipioSP reports failure as a converted false.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using ECVMAXWS_UTIL.JSON;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELSATOR.MUNICIPIO {
    public class Municipio {
        /// <summary>
        /// Replaced with a new instance at the start of each method, so it only holds the delegate
        /// of the latest call.
        /// </summary>
        private TELRERA.MUNICIPIO.Municipio objMunicipio;

        public string getAllUfs() {
            string json = "";
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                // Any exception from the delegate or from toJson is caught and logged here, unlike
                // in the SP methods below.
                json = ECVMAXWS_UTIL.JSON.Convert.toJson(objMunicipio.getAllUfs());
            }
            catch (Exception e) {
                json = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return json;
        }
        public string getAllMunicipioByUf(string uf) {
            string json = "";
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                // The uf string is forwarded as given, with no trimming, case change or validation
                // here.
                json = ECVMAXWS_UTIL.JSON.Convert.toJson(objMunicipio.getAllMunicipiosByUF(uf));
            }
            catch (Exception e) {
                json = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return json;
        }
        public string getMunicipioByCodigo(Int64 codigo) {
            string json = "";
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                json = ECVMAXWS_UTIL.JSON.Convert.toJson(objMunicipio.getMunicipioByCodigo(codigo));
            }
            catch (Exception e) {
                json = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return json;
        }

        public string getMunicipioByName(string name) {
            string json = "";
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                json = ECVMAXWS_UTIL.JSON.Convert.toJson(objMunicipio.getMunicipioByName(name));
            }
            catch (Exception e) {
                json = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return json;
        }

        public string getAllMunicipios() {
            string json = "";
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                json = ECVMAXWS_UTIL.JSON.Convert.toJson(objMunicipio.getAllMunicipios());
            }
            catch (Exception e) {
                json = "";
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return json;
        }

        public string GetMunicipioByCodigoSP(Int64 codigo) {
            LANREDOR.Municipio municipio = null;
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                municipio = objMunicipio.GetMunicipioByCodigoSP(codigo);
            }
            catch (Exception e) {
                // Guarantees that the value converted after the catch is null on every failure
                // path.
                municipio = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            // Conversion sits outside the try, so an exception thrown by toJson itself is not
            // caught or logged here.
            return ECVMAXWS_UTIL.JSON.Convert.toJson(municipio);
        }
        public string GetMunicipioByNameSP(string name) {
            LANREDOR.Municipio municipio = null;
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                municipio = objMunicipio.GetMunicipioByNameSP(name);
            }
            catch (Exception e) {
                municipio = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return ECVMAXWS_UTIL.JSON.Convert.toJson(municipio);
        }
        public string GetAllUfsSP() {
            List<string> lstUfs = null;
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                lstUfs = objMunicipio.GetAllUfsSP();
            }
            catch (Exception e) {
                lstUfs = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return ECVMAXWS_UTIL.JSON.Convert.toJson(lstUfs);
        }
        public string GetAllMunicipiosByUFSP(string uf) {
            // Despite the variable name, this holds the municipalities of the given UF, not UF
            // values.
            List<LANREDOR.Municipio> lstUfs = null;
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                lstUfs = objMunicipio.GetAllMunicipiosByUFSP(uf);
            }
            catch (Exception e) {
                lstUfs = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return ECVMAXWS_UTIL.JSON.Convert.toJson(lstUfs);
        }

        public string GetAllMunicipiosSp() {
            List<LANREDOR.Municipio> lstMunicipios = null;
            try {
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                lstMunicipios = objMunicipio.GetAllMunicipiosSp();
            }
            catch (Exception e) {
                lstMunicipios = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            return ECVMAXWS_UTIL.JSON.Convert.toJson(lstMunicipios);
        }

        public string AtualizarTableMunicipioSP(string json) {
            // Starts true, but every path overwrites it: with the delegate's result on success, or
            // with false after a logged exception.
            bool resultado = true;
            List<LANREDOR.Municipio> lstMunicipios = null;
            try {
                // The JSON must be an array of municipalities; unreadable input is logged and
                // returns converted false without the delegate being called.
                lstMunicipios = JsonConvert.DeserializeObject<List<LANREDOR.Municipio>>(json);
                objMunicipio = new TELRERA.MUNICIPIO.Municipio();
                resultado = objMunicipio.AtualizarTableMunicipioSP(lstMunicipios);
            }
            catch (Exception e) {
                resultado = false;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Municipio).Namespace);
            }
            // The caller receives a converted boolean, not the list, so it learns only whether the
            // update succeeded.
            return ECVMAXWS_UTIL.JSON.Convert.toJson(resultado);
        }
    }
}
