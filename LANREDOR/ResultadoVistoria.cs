/*
 * A vistoria outcome: an aprovado flag and six action flags such as remarcarMotor and mudarPlaca,
 * plus observacao. The checklist is held both as a CheckList list and as the dsCheckList and
 * dsCheckListNC DataSets; all three stay null until assigned.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class ResultadoVistoria
    {
        public bool aprovado { get; set; }
        public bool remarcarMotor { get; set; }
        public bool remarcarChassi { get; set; }
        public bool criticarMotor { get; set; }
        public bool baixarVeiculo { get; set; }
        public bool mudarPlaca { get; set; }
        public bool motorNaoVisualizado { get; set; }
        public string observacao { get; set; }
        public List<CheckList> checkList { get; set; }
        public System.Data.DataSet dsCheckList { get; set; }
        public System.Data.DataSet dsCheckListNC { get; set; }
    }
}
