/*
 * The leaf of the checklist tree, carrying the group, item and modality codes alongside its own
 * Codigo.
 */
namespace LANREDOR.PRODESP
{
    public class TiposVeiculos : Resultado
    {
        public long Codigo { get; set; }

        public long grupo_codigo { get; set; }

        public long item_codigo { get; set; }

        public long modalidade_codigo { get; set; }

        public string Descricao { get; set; }
    }
}
