/*
 * Serves vehicle make/model data as JSON: filtered by name, by code, all of them, and by a report
 * filter, plus an update that takes JSON. The name, code and full-list reads log errors and return
 * an empty string. The update returns false on error. GetAllMarcaModeloByFiltro does not log; it
 * returns the JSON text null on any failure.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SELSATOR.VEICULO
{
    public class MarcaModelo
    {
        private TELRERA.VEICULO.MarcaModelo objMarcaModelo;

        //lista todas marcas e modelos de um veiculo com filtro no nome
        public string getAllMarcaModeloByNome(string nome)
        {
            string retorno = "";
            try
            {
                objMarcaModelo = new TELRERA.VEICULO.MarcaModelo();
                // nome is passed through as given; any matching rule belongs to the data layer.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objMarcaModelo.getAllMarcaModeloByNome(nome));
            }
            catch (Exception e) { retorno = ""; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace); }
            return retorno;
        }


        public string getMarcaModeloByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                objMarcaModelo = new TELRERA.VEICULO.MarcaModelo();
                // Same conversion path as the name search, for a single record selected by code.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objMarcaModelo.getMarcaModeloByCodigo(codigo));
            }
            catch (Exception e) { retorno = ""; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace); }
            return retorno;
        }


        public string getAllMarcaModelo()
        {
            string retorno = "";
            try
            {
                objMarcaModelo = new TELRERA.VEICULO.MarcaModelo();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objMarcaModelo.getAllMarcaModelo());
            }
            catch (Exception e) { retorno = ""; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace); }
            return retorno;
        }

        public bool updateMarcaModelo(string json)
        {
            bool retorno = true;
            try
            {
                objMarcaModelo = new TELRERA.VEICULO.MarcaModelo();
                // The update's result is forwarded as is; false comes either from the data layer
                // or from an exception here.
                retorno = objMarcaModelo.updateMarcaModelo(json);
            }
            catch (Exception e) { retorno = false; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(MarcaModelo).Namespace); }
            return retorno;
        }

        public string GetAllMarcaModeloByFiltro(string json)
        {
            LANREDOR.FiltroLaudosEmitidosWeb objFiltros = null;
            List<LANREDOR.RelatorioMarcaModelo> pLstDados = null;
            try
            {
                // The json must describe a FiltroLaudosEmitidosWeb; malformed text throws here and
                // falls to the catch.
                objFiltros = JsonConvert.DeserializeObject<LANREDOR.FiltroLaudosEmitidosWeb>(json);
                objMarcaModelo = new TELRERA.VEICULO.MarcaModelo();
                pLstDados = objMarcaModelo.GetAllMarcaModeloByFiltro(objFiltros);
            }
            catch (Exception)
            {
                // Any failure, including a bad filter, yields null. SerializeObject writes that as
                // null, which the caller cannot tell apart from a null data-layer result.
                pLstDados = null;
            }

            return JsonConvert.SerializeObject(pLstDados);
        }
    }
}
