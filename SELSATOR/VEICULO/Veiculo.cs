/*
 * Passes vehicle operations between JSON callers and the vehicle data layer: saving vehicle data,
 * looking a vehicle up by plate, chassis and RENAVAM, resolving characteristics from eight codes,
 * and updating the BIN query code. The save and lookup log errors and return an empty string. The
 * characteristics and BIN calls instead return a serialized object whose codigoResultado and
 * descricaoResultado carry the error.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;

namespace SELSATOR.VEICULO
{
    public class Veiculo
    {
        private TELRERA.VEICULO.Veiculo objVeiculo;

        //salvar dados do veiculo
        public string salvarDadosVeiculo(string json)
        {
            // Empty string is returned when parsing, saving or serialization throws.
            string retorno = "";
            try
            {
                objVeiculo = new TELRERA.VEICULO.Veiculo();
                // The incoming JSON is parsed into LANREDOR.Veiculo, saved, and the object
                // returned by the data layer is serialized back. Any values the data layer fills
                // in therefore reach the caller.
                LANREDOR.Veiculo rethVeiculo = objVeiculo.salvarDadosVeiculo(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.Veiculo>(json));
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(rethVeiculo);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace); }
            return retorno;
        }

        //lista dados do veiculo por placa, chassi e renavam
        public string getVeiculoByPlacaChassiRenavam(string placa, string chassi, long renavam)
        {
            string retorno = "";
            try
            {                
                objVeiculo = new TELRERA.VEICULO.Veiculo();
                // All three identifiers are forwarded together; how they combine in the search is
                // decided by the data layer.
                LANREDOR.Veiculo retornoVeiculo = objVeiculo.getVeiculoByPlacaChassiRenavam(placa, chassi, renavam);
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(retornoVeiculo);
            }
            catch (Exception e) { ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace); }
            return retorno;
        }

        public string GetCaracteristicaVeiculo(long marcaModelo_codigo,
                                               long especie_codigo,
                                               long tipoVeiculo_codigo,
                                               long combustivel_codigo,
                                               long cor_codigo,
                                               long categoria_codigo,
                                               long classificacaoVeiculo_codigo,
                                               long carroceria_codigo)
        {
            CaracteristicaVeiculo objRetorno = null;
            
            try
            {
                objVeiculo = new TELRERA.VEICULO.Veiculo();
                // The eight codes are passed in the same order as the parameters; reordering them
                // here would silently mismatch the data layer's arguments.
                objRetorno = objVeiculo.GetCaracteristicaVeiculo(marcaModelo_codigo, 
                                                                 especie_codigo, 
                                                                 tipoVeiculo_codigo, 
                                                                 combustivel_codigo, 
                                                                 cor_codigo, 
                                                                 categoria_codigo, 
                                                                 classificacaoVeiculo_codigo,
                                                                 carroceria_codigo);
            } catch (Exception e)
            {
                // objRetorno is assigned only when the call returns, so on an exception it is
                // still null and a new error object is built.
                if (objRetorno == null)
                    objRetorno = new CaracteristicaVeiculo();

                // Errors here use -1 and are not logged, unlike UpdateCodigoConsultaBIN.
                objRetorno.codigoResultado = -1;
                objRetorno.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(objRetorno);
        }

        public string UpdateCodigoConsultaBIN(string json)
        {

            LANREDOR.Veiculo veiculo = null;
            try
            {
                // The JSON must describe a LANREDOR.Veiculo; the data layer returns the updated
                // object, which replaces the parsed one.
                veiculo = JsonConvert.DeserializeObject<LANREDOR.Veiculo>(json);

                objVeiculo = new TELRERA.VEICULO.Veiculo();
                veiculo = objVeiculo.UpdateCodigoConsultaBIN(veiculo);

            }
            catch (Exception e) { veiculo = new LANREDOR.Veiculo(); veiculo.codigoResultado = -6000; veiculo.descricaoResultado = e.Message; ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace); }
            // On failure a new, otherwise empty Veiculo with codigoResultado -6000 and the
            // exception message is serialized, and the error is logged.
            return JsonConvert.SerializeObject(veiculo);
        }
    }
}
