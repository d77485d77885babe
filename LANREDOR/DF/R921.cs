/*
 * Holds a Resultado subclass with seventy-seven string properties and no logic of its own.
 * codRetorno and msgRetorno come first, followed by a block that repeats LANREDOR.DF.NEW.Retorno
 * field for field, except for two shorter names.
 */
using System.Web;

namespace LANREDOR.DF
{
    /// <summary>
    /// The class name differs from the file name R921. Because it derives from Resultado, it can be
    /// passed wherever a Resultado is expected.
    /// </summary>
    public class R921Veiculo:Resultado
    {
        /// <summary>
        /// Comparisons on codRetorno must match the exact text: "0" and "00" are unequal strings,
        /// although both parse to 0.
        /// </summary>
        public string codRetorno { get; set; }
        public string msgRetorno { get; set; }
        public string renavam { get; set; }
        public string placa { get; set; }
        public string codIdentVeic { get; set; }
        /// <summary>
        /// codMarcaMod here; the matching property in LANREDOR.DF.NEW.Retorno is codMarcaModelo.
        /// </summary>
        public string codMarcaMod { get; set; }
        public string marcaModelo { get; set; }
        /// <summary>
        /// Four fixed slots rather than a list; test all four when looking for a code, and expect
        /// null in any slot left unset.
        /// </summary>
        public string codRestricao1 { get; set; }
        public string codRestricao2 { get; set; }
        public string codRestricao3 { get; set; }
        public string codRestricao4 { get; set; }
        public string dtLimiteRestTribt { get; set; }
        public string tipoRemarcChassi { get; set; }
        public string ufJuridicaoVeiculo { get; set; }
        /// <summary>
        /// codMunicEmplacamento here versus codMunicipioEmplacamento in LANREDOR.DF.NEW.Retorno.
        /// </summary>
        public string codMunicEmplacamento { get; set; }
        public string municipioEmplacamento { get; set; }
        public string tipoDocProp { get; set; }
        public string numIdentProp { get; set; }
        public string dtUltimaAtualizacao { get; set; }
        public string codUltimaTransacao { get; set; }
        public string origemDadosAmpliados { get; set; }
        public string ufAtualizaDadosAmpliados { get; set; }
        public string dtAtualizacaoDadosAmpliados { get; set; }
        public string horaAtualizacaoDadosAmpliados { get; set; }
        public string indicadorDiagnosticoBatimento { get; set; }
        public string motivoEmissaoCrv { get; set; }
        public string correcaoChassiRenavamCrv { get; set; }
        public string numVia { get; set; }
        /// <summary>
        /// Numeric-looking fields from here on are text: "2" ranks above "10" ordinally, so parse
        /// them before range checks.
        /// </summary>
        public string anoFabricacao { get; set; }
        public string anoModelo { get; set; }
        public string codCor { get; set; }
        public string cor { get; set; }
        public string codCombustivel { get; set; }
        public string combustivel { get; set; }
        public string codTipoVeiculo { get; set; }
        public string tipoVeiculo { get; set; }
        public string codEspecieVeic { get; set; }
        public string especie { get; set; }
        public string codCategoriaVeic { get; set; }
        public string descricaoCategoriaVeic { get; set; }
        public string potenciaVeic { get; set; }
        public string cilindradas { get; set; }
        public string numMotor { get; set; }
        public string codTipoCarroceria { get; set; }
        public string tipoCarroceria { get; set; }
        public string cmtVeic { get; set; }
        public string pbtVeic { get; set; }
        public string capacidadeCarga { get; set; }
        public string capacidadePassageiro { get; set; }
        public string numEixo { get; set; }
        public string procedenciaVeic { get; set; }
        /// <summary>
        /// outrasAuteracoes and numIdentDetententor share their exact spelling with
        /// LANREDOR.DF.NEW.Retorno, so a name-based copy keeps them aligned.
        /// </summary>
        public string outrasAuteracoes { get; set; }
        public string indicadorDetentorVeic { get; set; }
        public string tipoDocDetentor { get; set; }
        public string numIdentDetententor { get; set; }
        public string nomeDetentor { get; set; }
        public string origemEndereco { get; set; }
        public string dtAtualizacaoEndereco { get; set; }
        public string nomeLogradouroDetentor { get; set; }
        public string numImovelDetentor { get; set; }
        public string complementoImovelDetentor { get; set; }
        public string bairroImovelDetentor { get; set; }
        public string codMunicImovelDetentor { get; set; }
        public string municipioImovelDetentor { get; set; }
        public string ufImovelDetentor { get; set; }
        public string cepImovelDetentor { get; set; }
        public string indicadorComunicadoVenda { get; set; }
        public string dtRegistroComunicadoVenda { get; set; }
        public string indicadorPendenciaEmissao { get; set; }
        public string motivoPendenciaEmissao { get; set; }
        public string dtPendenciaEmissao { get; set; }
        public string indicadorPendenciaEmplacamento { get; set; }
        public string numeroCrv { get; set; }
        public string indicadorCrve { get; set; }
        public string indicadorCrlve { get; set; }
        public string codIntencaoVenda { get; set; }
        public string estadoIntencaoVenda { get; set; }
    }
}
