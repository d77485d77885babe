/*
 * Returns the project list as a JSON string: each call builds a new TELRERA project object, asks
 * it for every project, and serializes the list with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace SELSATOR
{
    namespace PROJETO
    {
        public class Projeto
        {
            private TELRERA.PROJETO.Projeto objProjeto = null;

            public string GetAllProjetos()
            {
                List<LANREDOR.Projeto> lstRetorno = null;
                try
                {
                    objProjeto = new TELRERA.PROJETO.Projeto();
                    lstRetorno = objProjeto.GetAllProjetos();
                }
                catch (Exception e)
                {
                    // On any exception the error is logged and null is serialized, so callers get
                    // the JSON text null instead of an array.
                    lstRetorno = null;
                    ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Projeto).Namespace);
                }

                return JsonConvert.SerializeObject(lstRetorno);
            }
        }
    }
}
