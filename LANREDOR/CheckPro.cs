/*
 * Flat record of a vehicle lookup: identifiers such as chassis, plate and renavam, technical data,
 * owner names, outstanding debt amounts, dates and a list of restrictions. Every scalar is a
 * string, even years, counts and money values, so nothing is parsed or checked here. Numeric work
 * has to convert first, and the format of the text decides whether that succeeds.
 */
using System.Collections.Generic;

namespace LANREDOR
{
   public class CheckPro
    {
        public string Protocolo { get; set; }
        public string Chassi { get; set; }
        public string Placa { get; set; }
        public string NumCilindradas { get; set; }
        public string Renavam { get; set; }
        public string NumCarroceria { get; set; }
        public string NumCxCambio { get; set; }
        public string NumEixos { get; set; }
        public string NumEixoTras { get; set; }
        public string NumTerceiroEixo { get; set; }
        public string NumIdentProprietario { get; set; }
        public string NumMotor { get; set; }
        public string TipoDocProprietario { get; set; }
        public string TipoRemarcChassi { get; set; }
        public string TipoSituacaoVeiculo { get; set; }
        public string AnoFabricacao { get; set; }
        public string AnoModelo { get; set; }
        public string NomeCategoriaVeiculo { get; set; }
        public string NomeCor { get; set; }
        public string NomeCombustivel { get; set; }
        public string NomeEspecieVeiculo { get; set; }
        public string NomeMarcaModelo { get; set; }
        public string NomeTipoCarroceria { get; set; }
        public string NomeTipoVeiculo { get; set; }
        public string CmtVeiculo { get; set; }
        public string PbtVeiculo { get; set; }
        public string Potencia { get; set; }
        public string CapacidadeCarga { get; set; }
        public string NumLugares { get; set; }
        public string Procedencia { get; set; }
        public string NomeMunicipioEmplacamento { get; set; }
        public string NomeProprietario { get; set; }
        public string ValorDebitoIpva { get; set; }
        public string ValorDebitoLicenciamento { get; set; }
        public string ValorDebitoMultas { get; set; }
        public string ValorDebitoDpvat { get; set; }
        public string UfJurisdicao { get; set; }
        public string NomeProprietarioAnterior { get; set; }
        public string AnoLicenciamento { get; set; }
        public string EmissaoCRLV { get; set; }
        public string UltimaAtualizacao { get; set; }
        public string DataLimiteRestricaoTributaria { get; set; }
        /// <summary>
        /// Null until assigned, like any auto-property of a reference type, so readers must check
        /// it before iterating.
        /// </summary>
        public List<Restricoes> Restricoes { get; set; }
        public string DataProtocolo { get; set; }
    }

    /// <summary>
    /// Wraps a single restriction string, so each restriction becomes its own object in the list
    /// rather than a bare string.
    /// </summary>
    public class Restricoes
    {
        public string Restricao { get; set; }
    }
}
