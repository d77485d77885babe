/*
 * Data shapes for looking up an inspection report, reporting one, and reading a vehicle record.
 * All three derive from Resultado and contain only properties, with no validation and no defaults
 * beyond the language's own.
 */
using System;
using System.Web.Services;

namespace LANREDOR.DETRANTO
{
    /// <summary>
    /// Sucesso is a string rather than a bool, so callers must compare text to tell success from
    /// failure.
    /// </summary>
    public class ConsultaLaudo : Resultado
    {

        public string Sucesso { get; set; }
        public string Mensagem { get; set; }
        public string DescricaoVeiculo { get; set; }
        public string Placa { get; set; }
        public string Renavam { get; set; }
        public string Chassi { get; set; }
        public string ResultadoLaudo { get; set; }
        public string TipoVistoria { get; set; }

    }
    
    [Serializable]
    public class InformarLaudo : Resultado
    {
        
        /// <summary>
        /// Year and number are ints here but strings in Veiculo, so copying a report id from a
        /// vehicle record needs parsing.
        /// </summary>
        public int AnoLaudo { get; set; }
        public int NumLaudo { get; set; }
        /// <summary>
        /// Inside this class's expressions, the bare name Resultado binds to this string property
        /// rather than to the base type, because member lookup finds the property first.
        /// </summary>
        public string Resultado { get; set; }
        /// <summary>
        /// RemarcarChassi through MotorNaoVisualizado are strings, and the class fixes no allowed
        /// values for them.
        /// </summary>
        public string RemarcarChassi { get; set; }
        public string RemarcarMotor { get; set; }
        public string NumeroMotor { get; set; }
        public string Observacao { get; set; }
        public string CriticaMotor { get; set; }
        public string MudarPlaca { get; set; }
        public string BaixarVeiculo { get; set; }
        public string MotorNaoVisualizado { get; set; }
        public string CNPJEmpresaVistoriadora { get; set; }
        public string OrientacaoNovoProcesso { get; set; }
        public string TipoPlacaInutilizada { get; set; }
        public string SerialPlaca01 { get; set; }
        public string SerialPlaca02 { get; set; }
        /// <summary>
        /// An int caps the reading at 2,147,483,647 and defaults to 0, so an odometer that was
        /// never set looks the same as a zero reading.
        /// </summary>
        public int Hodometro { get; set; }
        
    }

    /// <summary>
    /// Every field is a string, including years, capacities and counts. Numeric use needs parsing,
    /// and a missing value is null rather than 0.
    /// </summary>
    [Serializable]
    public class Veiculo : Resultado
    {
        public string Erro { get; set; }
        public string Renavam { get; set; }
        public string Chassi { get; set; }
        public string Placa { get; set; }
        /// <summary>
        /// Codes and their descriptions come in pairs, such as Marca/DsMarca and Cor/DsCor. Each
        /// half is set on its own, and nothing keeps the two consistent.
        /// </summary>
        public string Marca { get; set; }
        public string DsMarca { get; set; }
        public string Cor { get; set; }
        public string DsCor { get; set; }
        public string TipoVeiculo { get; set; }
        public string DsTipoVeiculo { get; set; }
        public string Especie { get; set; }
        public string DsEspecie { get; set; }
        public string Categoria { get; set; }
        public string DsCategoria { get; set; }
        public string Carroceria { get; set; }
        public string DsTipoCarroceria { get; set; }
        public string Combustivel { get; set; }
        public string DsCombustivel { get; set; }
        public string AnoFabricacao { get; set; }
        public string AnoModelo { get; set; }
        public string Potencia { get; set; }
        public string Cilindrada { get; set; }
        public string CapacidadeCarga { get; set; }
        public string CapacidadePassageiros { get; set; }
        public string CMT { get; set; }
        public string PBT { get; set; }
        public string QuantidadeEixos { get; set; }
        public string IdentMotor { get; set; }
        public string IdentMotorBIN { get; set; }
        public string PlacaUF { get; set; }
        public string CodLocal { get; set; }
        public string NomeLocal { get; set; }
        public string NomeProprietario { get; set; }
        public string DocumentoProprietario { get; set; }
        public string Nomelogradouro { get; set; }
        public string NumeroLogradouro { get; set; }
        public string ComplementoLogradouro { get; set; }
        public string CepLogradouro { get; set; }
        public string UFLogradouro { get; set; }
        /// <summary>
        /// Restrictions occupy four fixed slots with no collection, so a fifth cannot be stored.
        /// </summary>
        public string NomeRestricao1 { get; set; }
        public string NomeRestricao2 { get; set; }
        public string NomeRestricao3 { get; set; }
        public string NomeRestricao4 { get; set; }
        public string RouboFurtoNacional { get; set; }
        public string RouboFurtoLocal { get; set; }
        public string AnoLaudo { get; set; }
        public string NumLaudo { get; set; }
        public string ResultadoOriginal { get; set; }
        public string TipoVistoria { get; set; }
        public string NumProcesso { get; set; }
        public string AnoProcesso { get; set; }
        public string ObservacaoVistoria { get; set; }
    }

}
