/*
 * A serializable record of one inspection video, holding the empresa_id, usuario_id,
 * ordemservico_id and camera ids, the placa, a file path, a status string, a thumbnail and a
 * string date.
 */
using System;
namespace LANREDOR
{
    [Serializable]
    public class VideoVistoria
    {
        public long videoVistoria_id { get; set; }
        public long empresa_id { get; set; }
        public long usuario_id { get; set; }
        public long ordemservico_id { get; set; }
        public long cameraPanoramica_id { get; set; }
        public string videoVistoria_placa { get; set; }
        public string videoVistoria_path { get; set; }
        /// <summary>
        /// A free string, so nothing here constrains which status values are valid.
        /// </summary>
        public string videoVistoria_status { get; set; }
        public string videoVistoria_dataCadastro { get; set; }
        public string videoVistoria_thumbnail { get; set; }
    }
}
