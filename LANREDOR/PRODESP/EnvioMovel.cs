/*
 * Has the fields of EnvioFixa without the Resultado base, InfracaoTransito, or the interstate and
 * Mera transfer slots.
 */
using System.Collections.Generic;

namespace LANREDOR.PRODESP
{
    public class EnvioMovel
    {
        public string NumeroLaudo { get; set; }

        public string Lacre { get; set; }

        public string BlankDianteiro { get; set; }

        public string BlankTraseiro { get; set; }

        public string BlankOpcional { get; set; }

        public Veiculo Veiculo { get; set; }

        public List<Condicao> Condicoes { get; set; }

        public Vistoria Vistoria { get; set; }

        /// <summary>
        /// Typed TransferenciaEstadual but named Transferencia, so code copying from EnvioFixa must
        /// map TransferenciaEstadual onto this name.
        /// </summary>
        public TransferenciaEstadual Transferencia { get; set; }

        public string AssinaturaDigital { get; set; }

        public Fotos Fotos { get; set; }

        public Acesso Acesso { get; set; }
    }
}
