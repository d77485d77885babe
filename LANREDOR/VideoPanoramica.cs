/*
 * A serializable row linking a panoramic video to a videoVistoria_id, empresa_id, usuario_id and
 * veiculo_placa, with local and remote path strings.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class VideoPanoramica
    {
        public long videoPanoramica_id { get; set; }
        public long videoVistoria_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public string veiculo_placa { get; set; }
        public string videoPanoramica_pathLocal { get; set; }
        /// <summary>
        /// Stored beside pathLocal, and nothing here keeps the two paths in step.
        /// </summary>
        public string videoPanoramica_pathRemoto { get; set; }
        public string videoPanoramica_dataCadastro { get; set; }
    }
}
