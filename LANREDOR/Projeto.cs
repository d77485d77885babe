/*
 * The id, description and uf of a Projeto; many records here carry a matching projeto_id.
 */
namespace LANREDOR
{
    public class Projeto : Resultado
    {
        public long projeto_id { get; set; }
        public string projeto_descricao { get; set; }
        public string projeto_uf { get; set; }
    }
}
