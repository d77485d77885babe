/*
 * Pairs a long tipoVeiculoClassificacao_codigo with its text, kept in tipoVeiculoClassificacao_.
 */
namespace LANREDOR
{
    public class TipoVeiculoClassificacao
    {
        public long tipoVeiculoClassificacao_codigo { get; set; }
        public string tipoVeiculoClassificacao_ { get; set; }
    }
}
