/*
 * A serializable bundle of one OrdemServico with its Proprietario, Veiculo and ServicoOs list; the
 * list stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    [System.Serializable]
    public class OrdemServicoEmitida:Resultado
    {
        public OrdemServico ordemServico  { get; set; }
        public Proprietario proprietario { get; set; }
        public Veiculo veiculo { get; set; }
        public List<ServicoOs> servicos { get; set; }
    }
}
