/*
 * Mobile counterpart of ImagemVistoria without the Resultado base, carrying the picture as a
 * string rather than bytes. Also declares Coordenadas, the latitude/longitude string pair that
 * both image types use.
 */
namespace LANREDOR
{
    public class ImagemVistoriaMobile
    {
        public long imagemVistoria_id { get; set; }
        public long vistoriaSISCSV_id { get; set; }
        public string imagemVistoria_tipo { get; set; }
        public string imagemVistoria_md5 { get; set; }
        public string imagemVistoria_imagem { get; set; }
        public string imagemVistoria_latitude { get; set; }
        public string imagemVistoria_longitude { get; set; }
        public Coordenadas coordenadas { get; set; }
    }

    public class Coordenadas
    {
        public string latitude { get; set; }
        public string longitude { get; set; }
    }
}
