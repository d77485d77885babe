/*
 * Extends Resultado with two string video fields, video360 and videoPanoramica.
 */
using System;
namespace LANREDOR
{
    [Serializable]
    public class VideoAnalise : Resultado
    {
        /* RESPOSTA DO VIDEO */
        public string video360 { get; set; }
        public string videoPanoramica { get; set; }
    }
}
