/*
 * Wraps each wsprodesp operation in a method that passes its arguments through unchanged and
 * returns the service's string reply, or null when the call throws. Every method inherits the
 * proxy built by the ProdespHelper constructor. The vehicle query, the three transfer submissions,
 * the rectification and the Listar lookups first replace that shared field with a new proxy. The
 * remaining methods reuse whatever instance the field holds at that moment. Exceptions are
 * swallowed, so callers must treat null as failure and cannot learn its cause; only
 * MovelConsultarVeiculo records the error.
 */
using TELROZO.PRODESP;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;
using System;

namespace TELROZO
{
    public class ProdespMetodos : ProdespHelper
    {
        #region METODOS ..............................................................
        public string ConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        {
            // The empty-string start value never reaches the caller. It is overwritten either by
            // the service reply or by null in the catch.
            string ret = "";
            try
            {
                // The new proxy replaces the inherited one in the shared field. The shown code
                // does not give it the 60000 ms Timeout or the settings URL that the ProdespHelper
                // constructor assigned, so it runs with whatever its own constructor sets. Any
                // later method that reuses service calls through this instance.
                service = new wsprodesp();
                ret = service.ConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);                
            }
            catch (Exception )
            {
                // Any exception, whether a network error, a timeout or an error raised by the
                // service, collapses to null. Callers cannot tell this apart from a null reply.
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// These transfer submissions take the token first and the JSON second.
        /// EnviarVistoriaComercio and the other submissions further down take the JSON first. Both
        /// parameters are strings, so passing them in the wrong order still compiles and only fails
        /// at the service.
        /// </summary>
        public string EnviarVistoriaTransferenciaEstadual(string empresa_token, string json)
        {
            string ret = "";
            try
            {
                // A fresh proxy is built here as well, with the same effect on the shared field as
                // in ConsultarVeiculo.
                service = new wsprodesp();
                ret = service.EnviarVistoriaTransferenciaEstadual(empresa_token, json);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Same token-then-JSON order and null-on-failure rule as the state transfer above.
        /// </summary>
        public string EnviarVistoriaTransferenciaInterestadual(string empresa_token, string json)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.EnviarVistoriaTransferenciaInterestadual(empresa_token, json);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Same shape as the other transfer submissions. AutorizarVistoriaTransferenciaMera further
        /// down authorizes this kind of inspection but runs on the reused proxy instead of a new
        /// one.
        /// </summary>
        public string EnviarVistoriaTransferenciaMera(string empresa_token, string json)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.EnviarVistoriaTransferenciaMera(empresa_token, json);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Takes the same token-then-JSON arguments as the transfer submissions and replaces the
        /// shared proxy before the call.
        /// </summary>
        public string EnviarRetificacaoVistoria(string empresa_token, string json)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.EnviarRetificacaoVistoria(empresa_token, json);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }
        /// <summary>
        /// Each Listar method takes only the company token and returns the service's reply as one
        /// string, with no parsing. Each one builds its own proxy first, as ConsultarVeiculo does.
        /// </summary>
        public string ListarCarroceria(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarCarroceria(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string ListarCategoria(string empresa_token)
        {
            string ret = "";
            try
            {
                // The blank line between building the proxy and calling it has no effect; the
                // sequence matches the other Listar methods.
                service = new wsprodesp();

                ret = service.ListarCategoria(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string ListarCombustivel(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarCombustivel(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        public string ListarCor(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarCor(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string ListarEspecie(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarEspecie(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        public string ListarItensVistoria(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarItensVistoria(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        public string ListarMarcaModelo(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarMarcaModelo(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        public string ListarMunicipio(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarMunicipio(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// This is the last method that replaces the shared proxy before calling. Every method
        /// after it depends on service already holding an instance.
        /// </summary>
        public string ListarTipoVeiculo(string empresa_token)
        {
            string ret = "";
            try
            {
                service = new wsprodesp();
                ret = service.ListarTipoVeiculo(empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// This method takes the same arguments as ConsultarVeiculo but does not create a new
        /// proxy. It calls through whichever instance service currently holds: the one from the
        /// constructor, or the last one stored by a method that rebuilds it.
        /// </summary>
        public string MovelConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        {
            string ret = null;
            try
            {
                // Before the call, the endpoint URL is logged by wrapping it as the message of a
                // new Exception. The method name, MovelConsultarVeiculo, and the namespace,
                // TELROZO, go with it as context.
                Err.LogError(new Exception(service.Url), MethodBase.GetCurrentMethod().Name, typeof(ProdespMetodos).Namespace);

                ret = service.MovelConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);                
            }
            catch (Exception ex)
            {
                // On failure the actual exception is logged with the same method name and
                // namespace before null is returned.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ProdespMetodos).Namespace);

                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// From here on, ret starts at null and the proxy is never recreated. These methods rely on
        /// the base constructor having set service.
        /// </summary>
        public string ValidarPatioPrivado(Int64 NumeroPosto, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.ValidarPatioPrivado(NumeroPosto, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// The coordinates, both CNPJs, the CPF, the consulta number and the token go through in
        /// the order the proxy method declares them. The doubles are passed without rounding or
        /// range checks.
        /// </summary>
        public string AutorizarVistoriaTransferenciaPatioPrivado(double latitude,
                                                                    double longitude,
                                                                    string cnpjAutorizada,
                                                                    string cnpjPosto,
                                                                    string cpfPosto,
                                                                    Int64 consulta,
                                                                    string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaTransferenciaPatioPrivado(latitude, longitude, cnpjAutorizada, cnpjPosto, cpfPosto, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// The public-patio authorization needs only the posto CNPJ, unlike the private-patio
        /// variant, which also sends the authorized company's CNPJ and a CPF.
        /// </summary>
        public string AutorizarVistoriaTransferenciaPatioPublico(double latitude,
                                                               double longitude,
                                                               string cnpjPosto,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaTransferenciaPatioPublico(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// This variant sends no CNPJ at all, only the coordinates, the consulta number and the
        /// token.
        /// </summary>
        public string AutorizarVistoriaTransferenciaVeiculoPesado(double latitude,
                                                               double longitude,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaTransferenciaVeiculoPesado(latitude, longitude, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Here cnpjPosto comes before cnpjAutorizada, which is the reverse of
        /// AutorizarVistoriaTransferenciaPatioPrivado. Both are strings, so mixing up the order
        /// compiles silently.
        /// </summary>
        public string AutorizarVistoriaTransferenciaMera(double latitude,
                                                               double longitude,
                                                               string cnpjPosto,
                                                               string cnpjAutorizada,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaTransferenciaMera(latitude, longitude, cnpjPosto, cnpjAutorizada, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string AutorizarVistoriaPreparacaoLeilao(double latitude,
                                                               double longitude,
                                                               string cnpjPosto,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaPreparacaoLeilao(latitude, longitude, cnpjPosto, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Takes the same parameters as the heavy-vehicle authorization and is forwarded unchanged
        /// to its own service operation.
        /// </summary>
        public string AutorizarVistoriaProcedimentoAdministrativo(double latitude,
                                                               double longitude,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaProcedimentoAdministrativo(latitude, longitude, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// municipio and consulta are both Int64. Swapping them still compiles, so the positional
        /// order must match the service.
        /// </summary>
        public string AutorizarVistoriaMunicipioSemECV(double latitude,
                                                               double longitude,
                                                               Int64 municipio,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaMunicipioSemECV(latitude, longitude, municipio, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Takes the same parameters as the public-patio and auction-preparation authorizations,
        /// but calls the commerce operation.
        /// </summary>
        public string AutorizarVistoriaTransferenciaComercio(double latitude,
                                                               double longitude,
                                                               string cnpjPosto,
                                                               Int64 consulta,
                                                               string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.AutorizarVistoriaTransferenciaComercio(latitude, longitude, cnpjPosto, consulta, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// The submissions from here take the JSON first and the token second, the reverse of the
        /// transfer submissions near the top.
        /// </summary>
        public string EnviarVistoriaComercio(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaComercio(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Sends the private-patio inspection JSON with the JSON-then-token order used by the
        /// submissions in this part of the file.
        /// </summary>
        public string EnviarVistoriaPatioPrivado(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaPatioPrivado(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string EnviarVistoriaPatioPublico(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaPatioPublico(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Note the plural VeiculosPesados here, against the singular VeiculoPesado in the matching
        /// authorization. Each name matches its own proxy operation.
        /// </summary>
        public string EnviarVistoriaVeiculosPesados(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaVeiculosPesados(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string EnviarVistoriaMeraIdentificacao(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaMeraIdentificacao(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// This is the only submission that also sends the posto's latitude and longitude, placed
        /// after the token.
        /// </summary>
        public string EnviarVistoriaPreparacaoLeilao(string json, string empresa_token, double latitude_posto, double longitude_posto)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaPreparacaoLeilao(json, empresa_token, latitude_posto, longitude_posto);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Like every other wrapper, this returns the reply unchanged and gives no hint of failure
        /// beyond a null result.
        /// </summary>
        public string EnviarVistoriaProcedimentosAdministrativos(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaProcedimentosAdministrativos(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        public string EnviarVistoriaMunicipioSemECV(string json, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarVistoriaMunicipioSemECV(json, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// All four arguments are strings, so their order (laudo number, inspector CPF, token,
        /// signUser) must be kept exactly as the proxy expects.
        /// </summary>
        public string EmitirLaudoVistoriaMovel(string numeroLaudo, string cpfVistoriador, string empresa_token, string signUser)
        {
            string ret = null;
            try
            {
                ret = service.EmitirLaudoVistoriaMovel(numeroLaudo, cpfVistoriador, empresa_token, signUser);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// The reissue is identified only by the placa and the token.
        /// </summary>
        public string EnviarReemissaoLaudo(string placa, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.EnviarReemissaoLaudo(placa, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// The posto can be passed as a CNPJ, a CPF and a number together. All three are forwarded
        /// as given, with no check that any one of them is filled.
        /// </summary>
        public string ConsultarPosto(string cnpjPosto, string cpfPosto, Int64 NumeroPosto, string empresa_token)
        {
            string ret = null;
            try
            {
                ret = service.ConsultarPosto(cnpjPosto, cpfPosto, NumeroPosto, empresa_token);                
            }
            catch (Exception )
            {
                ret = null;
            }

            return ret;
        }
        #endregion
    }
}
