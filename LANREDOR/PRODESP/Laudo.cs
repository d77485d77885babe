/*
 * Adds Numero, Status, Tentativas with its Specified flag, and Arquivo bytes to the fields
 * inherited from Erro.
 */
using System.Xml.Serialization;

namespace LANREDOR.PRODESP
{
    public class Laudo : Erro
    {
        public string Numero { get; set; }

        public string Status { get; set; }

        public int Tentativas { get; set; }

        public bool TentativasSpecified { get; set; }

        public byte[] Arquivo { get; set; }
    }
}
