using System;
using System.Threading.Tasks;

namespace SELSATOR.RPA
{
    public class StiaucaoPlaca
    {
        private TELRERA.TIPOPLACA.TipoPlaca objTipoPlaca;

        // teste do servidor: le a tabela de situacoes de placa (tipos de placa inutilizada) do banco
        public Task<string> GetTableData()
        {
            // Runs on the thread pool. The exception is caught inside, so a failure completes the
            // task with an empty string rather than faulting it.
            return Task.Run(() =>
            {
                string retorno = "";
                try
                {
                    objTipoPlaca = new TELRERA.TIPOPLACA.TipoPlaca();
                    retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objTipoPlaca.GetAllTipoPlacaInutilizada());
                }
                catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(StiaucaoPlaca).Namespace); }
                return retorno;
            });
        }
    }
}
