/*
 * Vehicle classification on top of Resultado, with a row id, a separate code and a description.
 */
namespace LANREDOR
{
    public class ClassificacaoVeiculo : Resultado
    {
        public long classificacaoVeiculo_id { get; set; }
        public long classificacaoVeiculo_codigo { get; set; }
        public string classificacaoVeiculo_descricao { get; set; }
    }
}
