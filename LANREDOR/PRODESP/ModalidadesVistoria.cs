/*
 * One modality under a group and an item, carrying both parent codes and a list of TiposVeiculos
 * beneath it.
 */
using System.Collections.Generic;

namespace LANREDOR.PRODESP
{
    public class ModalidadesVistoria : Resultado
    {
        public long Codigo { get; set; }

        public long grupo_codigo { get; set; }

        public long item_codigo { get; set; }

        public string Descricao { get; set; }

        public List<TiposVeiculos> TiposVeiculos { get; set; }
    }
}
