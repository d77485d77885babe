/*
 * Collects server information through MonitorSystemSISECV and returns it as indented JSON. On
 * exception it returns a new InfoServidor with codigoResultado -1 and the error message.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using Newtonsoft.Json;
using System;

namespace SELSATOR.INFOSERVER
{
    public class InfoServer
    {
        public string GetInfoServidor()
        {
            InfoServidor retorno = null;
            try
            {
                MonitorSystemSISECV info = new MonitorSystemSISECV();
                retorno = info.GetAllInfo();

            }
            catch (Exception err)
            {
                if (retorno == null) retorno = new InfoServidor();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = err.Message;
            }
            return JsonConvert.SerializeObject(retorno, Formatting.Indented);
        }
    }
}
