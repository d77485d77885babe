// Stand-in for the Prodesp relay wsprodesp.asmx (DETRAN-SP): the SOAP operations TELROZO.PRODESP.wsprodesp calls.
using System.Web.Services;

namespace Stubs
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(Name = "wsprodespSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class wsprodesp : WebService
    {
        // Fixed-site inspections (vistoria fixa)
        [WebMethod] public string ConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        { return ProdespRelay.ConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token, 1); }

        [WebMethod] public string EnviarVistoriaTransferenciaEstadual(string empresa_token, string json)
        { return ProdespRelay.EnviarVistoria("TRANSFERENCIA ESTADUAL", json, empresa_token, false); }

        [WebMethod] public string EnviarVistoriaTransferenciaInterestadual(string empresa_token, string json)
        { return ProdespRelay.EnviarVistoria("TRANSFERENCIA INTERESTADUAL", json, empresa_token, false); }

        [WebMethod] public string EnviarVistoriaTransferenciaMera(string empresa_token, string json)
        { return ProdespRelay.EnviarVistoria("TRANSFERENCIA MERA IDENTIFICACAO", json, empresa_token, false); }

        [WebMethod] public string EnviarRetificacaoVistoria(string empresa_token, string json)
        { return ProdespRelay.EnviarRetificacao(json, empresa_token); }

        // Code tables
        [WebMethod] public string ListarCarroceria(string empresa_token) { return ProdespRelay.Listar("carrocerias", "Carrocerias", empresa_token); }
        [WebMethod] public string ListarCategoria(string empresa_token) { return ProdespRelay.Listar("categorias", "Categorias", empresa_token); }
        [WebMethod] public string ListarCombustivel(string empresa_token) { return ProdespRelay.Listar("combustiveis", "Combustiveis", empresa_token); }
        [WebMethod] public string ListarCor(string empresa_token) { return ProdespRelay.Listar("cores", "Cores", empresa_token); }
        [WebMethod] public string ListarEspecie(string empresa_token) { return ProdespRelay.Listar("especies", "Especies", empresa_token); }
        [WebMethod] public string ListarItensVistoria(string empresa_token) { return ProdespRelay.Listar("gruposItensVistoria", "GruposItensVistorias", empresa_token); }
        [WebMethod] public string ListarMarcaModelo(string empresa_token) { return ProdespRelay.Listar("marcasModelos", "MarcasModelos", empresa_token); }
        [WebMethod] public string ListarMunicipio(string empresa_token) { return ProdespRelay.Listar("municipios", "Municipios", empresa_token); }
        [WebMethod] public string ListarTipoVeiculo(string empresa_token) { return ProdespRelay.Listar("tiposVeiculos", "TiposVeiculos", empresa_token); }

        // Mobile inspections (vistoria movel)
        [WebMethod] public string MovelConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        { return ProdespRelay.ConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token, 2); }

        [WebMethod] public string ValidarPatioPrivado(long NumeroPosto, string empresa_token)
        { return ProdespRelay.ValidarPatioPrivado(NumeroPosto, empresa_token); }

        [WebMethod] public string ConsultarPosto(string cnpjPosto, string cpfPosto, long NumeroPosto, string empresa_token)
        { return ProdespRelay.ConsultarPosto(cnpjPosto, cpfPosto, NumeroPosto, empresa_token); }

        [WebMethod] public string AutorizarVistoriaTransferenciaPatioPrivado(double latitude, double longitude, string cnpjAutorizada, string cnpjPosto, string cpfPosto, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("PATIO PRIVADO", latitude, longitude, cnpjAutorizada, cnpjPosto, cpfPosto, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaTransferenciaPatioPublico(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("PATIO PUBLICO", latitude, longitude, null, cnpjPosto, null, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaTransferenciaVeiculoPesado(double latitude, double longitude, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("VEICULO PESADO", latitude, longitude, null, null, null, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaTransferenciaMera(double latitude, double longitude, string cnpjPosto, string cnpjAutorizada, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("MERA IDENTIFICACAO", latitude, longitude, cnpjAutorizada, cnpjPosto, null, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaPreparacaoLeilao(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("PREPARACAO LEILAO", latitude, longitude, null, cnpjPosto, null, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaProcedimentoAdministrativo(double latitude, double longitude, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("PROCEDIMENTO ADMINISTRATIVO", latitude, longitude, null, null, null, 0, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaMunicipioSemECV(double latitude, double longitude, long municipio, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("MUNICIPIO SEM ECV", latitude, longitude, null, null, null, municipio, consulta, empresa_token); }

        [WebMethod] public string AutorizarVistoriaTransferenciaComercio(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        { return ProdespRelay.Autorizar("COMERCIO", latitude, longitude, null, cnpjPosto, null, 0, consulta, empresa_token); }

        [WebMethod] public string EnviarVistoriaComercio(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("COMERCIO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaPatioPrivado(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("PATIO PRIVADO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaPatioPublico(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("PATIO PUBLICO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaVeiculosPesados(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("VEICULO PESADO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaMeraIdentificacao(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("MERA IDENTIFICACAO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaPreparacaoLeilao(string json, string empresa_token, double latitude_posto, double longitude_posto)
        { return ProdespRelay.EnviarVistoria("PREPARACAO LEILAO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaProcedimentosAdministrativos(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("PROCEDIMENTO ADMINISTRATIVO", json, empresa_token, true); }

        [WebMethod] public string EnviarVistoriaMunicipioSemECV(string json, string empresa_token)
        { return ProdespRelay.EnviarVistoria("MUNICIPIO SEM ECV", json, empresa_token, true); }

        [WebMethod] public string EmitirLaudoVistoriaMovel(string numeroLaudo, string cpfVistoriador, string empresa_token, string signUser)
        { return ProdespRelay.EmitirLaudo(numeroLaudo, cpfVistoriador, empresa_token, signUser); }

        [WebMethod] public string EnviarReemissaoLaudo(string placa, string empresa_token)
        { return ProdespRelay.Reemitir(placa, empresa_token); }
    }
}
