/*
 * A serializable set of string fields for one laudo. It holds the vehicle years, the
 * cd...BaseNacional codes, chassi, placa, numeroMotor, owner name, laudo number with its
 * digitoVerificador, the result and status, origin and vehicle uf values, the UGC fields, login
 * and senha, and codRetorno. Every field is a string, including the numbers, dates and years, so
 * callers format values before setting them and parse codRetorno after reading it.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class PostPA
    {
        public string anofabricacao { get; set; }
        public string anomodelo { get; set; }
        public string cdCategoriaVeiculoBaseNacional { get; set; }
        public string cdCombustivelBaseNacional { get; set; }

        public string cdCorBaseNacional { get; set; }
        public string cdEspecieVeiculoBaseNacional { get; set; }
        public string cdMarcaModeloBaseNacional { get; set; }
        public string cdTipoVeiculoBaseNacional { get; set; }
        public string chassi { get; set; }
        public string cnpjCredenciada { get; set; }
        public string codECV { get; set; }
        public string codUGC { get; set; }
        public string cobugccob { get; set; }
        public string senhaUGC { get; set; }
        public string dataHoraEmissao { get; set; }
        public string numeroLaudo { get; set; }
        public string digitoVerificador { get; set; }
        public string nmproprietario { get; set; }
        public string numeroMotor { get; set; }
        public string placa { get; set; }
        public string resultadovistoria { get; set; }
        public string login { get; set; }
        public string senha { get; set; }
        public string status { get; set; }
        public string tipoVistoria { get; set; }
        public string uforigemvistoria { get; set; }
        public string ufveiculo { get; set; }
        public string codRetorno { get; set; }

    }
}
