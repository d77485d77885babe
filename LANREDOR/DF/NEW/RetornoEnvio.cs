/*
 * Shapes of a submission reply and the inspection record it returns. RetornoEnvio pairs a Status
 * (HTTP code, description, guidance for the user) with a Vistoria. StatusEnvio instead nests a
 * Tr921Response, which carries the plate, the Renavam, a Retorno and its own Status. Status is
 * shared by both paths, so a change to it affects each reply shape. Vistoria holds the inspection
 * itself, almost entirely as strings.
 */
namespace LANREDOR.DF.NEW
{
    public class RetornoEnvio : Resultado
    {

        /// <summary>
        /// This class and the Vistoria it holds both derive from Resultado, so the base members
        /// exist at two levels and may be set on either one.
        /// </summary>
        public Status status { get; set; }
        public Vistoria vistoria { get; set; }

    }

    public class Status
    {

        /// <summary>
        /// The HTTP code is text, so it must be parsed before any numeric comparison; for example,
        /// "200" becomes 200.
        /// </summary>
        public string codigoHttp { get; set; }
        public string descricao { get; set; }
        public string orientacoesAoUsuario { get; set; }

    }

    public class StatusEnvio
    {

        public string codigo { get; set; }
        public string descricao { get; set; }
        /// <summary>
        /// This nested reply stays null unless the caller or a deserializer fills it.
        /// </summary>
        public Tr921Response tr921Response { get; set; }

    }

    public class Tr921Response
    {

        public string placa { get; set; }
        public string renavam { get; set; }
        public Retorno retorno { get; set; }
        public Status status { get; set; }

    }

    /// <summary>
    /// Dates and times are split into separate strings (data/hora,
    /// dataCancelamento/horaCancelamento, logData/logHora), so a full timestamp needs both halves
    /// combined.
    /// </summary>
    public class Vistoria : Resultado
	{

        public string anoFabricacao { get; set; }
        public string anoModelo { get; set; }
        public string capacidadeCarga { get; set; }
        public string capacidadePassageiros { get; set; }
        public string chassi { get; set; }
        /// <summary>
        /// chassiPosterior sits beside chassi and chassiRegravado as a separate string, and none of
        /// them is computed from another.
        /// </summary>
        public string chassiPosterior { get; set; }
        public string chassiRegravado { get; set; }
        public string cilindradas { get; set; }
        public string cmtVeiculo { get; set; }
        public string cnpjVistoriadora { get; set; }
        public string codCategoria { get; set; }
        public string codCombustivel { get; set; }
        public string codCor { get; set; }
        public string codEspecie { get; set; }
        public string codMarcaModelo { get; set; }
        public string codMunicEmplacamento { get; set; }
        public string codTipo { get; set; }
        public string codTipoCarroceria { get; set; }
        public string codigoOrgao { get; set; }
        /// <summary>
        /// codigoRenavam and renavam are separate properties. Setting one leaves the other
        /// unchanged, so readers must know which one a given source fills.
        /// </summary>
        public string codigoRenavam { get; set; }
        /// <summary>
        /// This is likewise independent of codTipoCarroceria above.
        /// </summary>
        public string codigoTipoCarroceria { get; set; }
        /// <summary>
        /// This is the only nested object in the record. It is null when absent, so code must check
        /// it before dereferencing.
        /// </summary>
        public DadosComplementares dadosComplementares { get; set; }
        public string data { get; set; }
        public string dataCancelamento { get; set; }
        public string dataMarcacao { get; set; }
        public string documentos { get; set; }
        public string encaminharUniv { get; set; }
        public string enderecoRequerente { get; set; }
        public string equipamentos { get; set; }
        public string estadoConservacao { get; set; }
        public string etiGrav { get; set; }
        public string hora { get; set; }
        public string horaAgendamento { get; set; }
        public string horaCancelamento { get; set; }
        public string idVistoria { get; set; }
        public string identidadeRequerente { get; set; }
        public string lacreDanificado { get; set; }
        public string lacreNumero { get; set; }
        public string logData { get; set; }
        public string logEstacao { get; set; }
        public string logFuncao { get; set; }
        public string logHora { get; set; }
        public string logOperador { get; set; }
        public string matricVistoriador { get; set; }
        public string matriculaCancelamento { get; set; }
        public string matriculaOperador { get; set; }
        /// <summary>
        /// This is distinct from matricVistoriador above, and the two are not linked.
        /// </summary>
        public string matriculaVistoriador { get; set; }
        public string motivo { get; set; }
        public string motorRegravado { get; set; }
        public string nomeProprietario { get; set; }
        public string nomeRequerente { get; set; }
        public string nomeRequerenteCancela { get; set; }
        public string nomeVistoriador { get; set; }
        public string numAtendimento { get; set; }
        public string numLaudo { get; set; }
        /// <summary>
        /// numVis and seqNumVis are independent strings, and nothing here derives one from the
        /// other.
        /// </summary>
        public string numVis { get; set; }
        public string numeroBox { get; set; }
        public string numeroCaixaCambio { get; set; }
        public string numeroCarroceria { get; set; }
        public string numeroEixoAuxiliar { get; set; }
        public string numeroEixoTraseiro { get; set; }
        public string numeroEixos { get; set; }
        public string numeroIdentProp { get; set; }
        public string numeroIdentRequerente { get; set; }
        public string numeroMotor { get; set; }
        /// <summary>
        /// Notes occupy nine fixed slots, observacao1 to observacao9, rather than a list.
        /// </summary>
        public string observacao1 { get; set; }
        public string observacao2 { get; set; }
        public string observacao3 { get; set; }
        public string observacao4 { get; set; }
        public string observacao5 { get; set; }
        public string observacao6 { get; set; }
        public string observacao7 { get; set; }
        public string observacao8 { get; set; }
        public string observacao9 { get; set; }
        public string outrasPendencias { get; set; }
        public string pbtVeiculo { get; set; }
        public string pendenciaRoufur { get; set; }
        public string placa { get; set; }
        public string placaAnterior { get; set; }
        public string potenciaVeiculo { get; set; }
        public string ramalRequerente { get; set; }
        public string renavam { get; set; }
        public string resultadoVistoria { get; set; }
        public string seqNumVis { get; set; }
        public string sistemaEletrico { get; set; }
        public string situacao { get; set; }
        public string situacaoDrfv { get; set; }
        public string telefoneRequerente { get; set; }
        public string tipoRemarcacaoCambio { get; set; }
        public string tipoRemarcacaoChassi { get; set; }
        public string tipoRemarcacaoMotor { get; set; }
        public string trocaPlaca { get; set; }
        public string ufJurisdicao { get; set; }

    }

}
