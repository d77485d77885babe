/*
 * Exposes the vehicle category list and the lookup of a single category by code as JSON strings,
 * building a new data-layer object per call. On any exception the error is logged, and an empty
 * string is returned instead of JSON.
 */
using System;

namespace SELSATOR.VEICULO
{
    public class Categoria
    {
        private TELRERA.VEICULO.Categoria objCategoria;

        //listar TODAS Categorias
        public string getAllCategorias()
        {
            string retorno = "";
            try
            {
                // A fresh instance per call means a failure in one request leaves no state behind
                // for the next.
                objCategoria = new TELRERA.VEICULO.Categoria();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCategoria.getAllCategorias());
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Categoria).Namespace); }
            return retorno;
        }

        //lista Categoria por codigo
        public string getCategoriaByCodigo(long codigo)
        {
            string retorno = "";
            try
            {
                // codigo is forwarded unchanged; the string stays empty if construction or the
                // lookup throws.
                objCategoria = new TELRERA.VEICULO.Categoria();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objCategoria.getCategoriaByCodigo(codigo));
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Categoria).Namespace); }
            return retorno;
        }

    }
}
