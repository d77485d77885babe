/*
 * Result of a posto listing: an Erro, a List of Posto and several bool flags.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
namespace LANREDOR.PRODESP
{
    public class PostoResult
    {
        public bool maxTentativasEnvioErroSpecified { get; set; }

        public bool retificacaoSpecified { get; set; }

        public bool bloqueadoAutomaticamenteSpecified { get; set; }

        public bool Sucess { get; set; }

        public bool SucessoSpecifie { get; set; }

        public Erro Erro { get; set; }

        /// <summary>
        /// Null until a caller assigns it, so a missing list and an empty one are different states.
        /// </summary>
        public List<Posto> Postos { get; set; }
    }
}
