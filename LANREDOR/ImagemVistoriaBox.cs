/*
 * Image for a box inspection, with the picture held as a string, MD5 and type as text, and a
 * DateTime registration date.
 */
using System;

namespace LANREDOR
{
    public class ImagemVistoriaBox
    {
        public Int64 imagemVistoriaBox_id { get; set; }
        public Int64 vistoriaBox_id { get; set; }
        public String imagemVistoriaBox_image { get; set; }
        public String imagemVistoriaBox_md5 { get; set; }
        public String imagemVistoriaBox_tipo { get; set; }
        public DateTime imagemVistoriaBox_dataCadastro { get; set; }
    }
}
