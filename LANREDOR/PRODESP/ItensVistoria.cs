/*
 * The middle checklist level: an item under a group that holds its condition entries and the
 * ModalidadesVistoria, which in turn list TiposVeiculos.
 */
using System.Collections.Generic;

namespace LANREDOR.PRODESP
{
    public class ItensVistoria : Resultado
    {
        public long Codigo { get; set; }

        public long grupo_codigo { get; set; }

        public string Descricao { get; set; }

        public List<CondicoesItensVistoria> CondicoesItensVistoria { get; set; }

        public List<ModalidadesVistoria> ModalidadesVistoria { get; set; }
    }
}
