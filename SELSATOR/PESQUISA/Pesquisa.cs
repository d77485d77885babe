/*
 * Exposes a quick search that passes its four filters straight to TELRERA.PESQUISA.Pesquisa and
 * returns the DataSet, with no JSON conversion or exception handling.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Data;

namespace SELSATOR.PESQUISA {
    public class Pesquisa {
        private TELRERA.PESQUISA.Pesquisa objPesquisa;

        public DataSet GetPesquisaRapida(Int64 empresa_id, Int64 laudo_os, String placa, String proprietario) {
            objPesquisa = new TELRERA.PESQUISA.Pesquisa();
            return objPesquisa.GetPesquisaRapida(empresa_id, laudo_os, placa, proprietario);
        }
    }
}
