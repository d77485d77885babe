/*
 * Records a finished analysis on top of Resultado: who did it, for which company and laudo,
 * whether it was approved, a note, its date as text, and six per-section bool flags.
 */
using System;

namespace LANREDOR
{
    /// <summary>
    /// Marks the type for .NET runtime serialization, which works on its fields.
    /// </summary>
    [Serializable]
    public class AnaliseRealizada : Resultado
    {
        public long analiseRealizada_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public long laudo_id { get; set; }
        public bool analiseRealizada_aprovada { get; set; }
        public string analiseRealizada_observacao { get; set; }
        public string analiseRealizada_dataCadastro { get; set; }

        public int tipoLaudo { get; set; }

        /// <summary>
        /// Each of these six flags starts as false, so an unset section cannot be told apart from
        /// one marked false.
        /// </summary>
        public bool analiseRealizada_proprietario { get; set; }

        public bool analiseRealizada_veiculo { get; set; }

        public bool analiseRealizada_vistoria { get; set; }

        public bool analiseRealizada_imagens { get; set; }

        public bool analiseRealizada_resultado { get; set; }

        public bool analiseRealizada_fotosvideos { get; set; }
    }
}
