/*
 * VistoriaBox extends Resultado, and VitoriaWithImages pairs one such record with its list of
 * ImagemVistoriaBox.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    public class VistoriaBox : Resultado
    {
        public long vistoriaBox_id { get; set; }
        public long empresa_id { get; set; }
        public long vistoriaBox_numero { get; set; }
        public string vistoriaBox_placa { get; set; }
        public bool vistoriaBox_utilizada { get; set; }
        /// <summary>
        /// A DateTime, unlike the string date fields of the other records in this namespace.
        /// </summary>
        public DateTime vistoriaBox_dataCadastro { get; set; }
    }

    public class VitoriaWithImages
    {
        public VistoriaBox vistoria { get; set; }
        /// <summary>
        /// Null until set, so an instance can exist with no image list at all.
        /// </summary>
        public List<ImagemVistoriaBox> imagens { get; set; }
    }
}
