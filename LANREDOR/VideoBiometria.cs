/*
 * Links a stored video string to a usuario_id, with an int tipo and a string date.
 */
using System;

namespace LANREDOR
{
    [Serializable]
    public class VideoBiometria : Resultado
    {
        public long videoBiometria_id { get; set; }
        public long usuario_id { get; set; }
        public string videoBiometria_video { get; set; }
        /// <summary>
        /// A plain int, so nothing here limits which values are valid.
        /// </summary>
        public int videoBiometria_tipo { get; set; }
        public string videoBiometria_DataCadastro { get; set; }
    }
}
