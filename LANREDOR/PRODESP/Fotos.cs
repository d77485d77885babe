/*
 * A photo set for one submission. Six entries carry both a byte[] and a string Md5 field, and the
 * other nineteen have only an Md5 string. The class does no hashing or checking, so every pairing
 * is kept by the code that fills it.
 */
namespace LANREDOR.PRODESP
{
    public class Fotos
    {
        /// <summary>
        /// Nothing here computes or checks TraseiraMd5, so whoever changes Traseira must set it
        /// too, and likewise for the other five byte arrays.
        /// </summary>
        public byte[] Traseira { get; set; }

        public string TraseiraMd5 { get; set; }

        public byte[] Hodometro { get; set; }

        public string HodometroMd5 { get; set; }

        public byte[] Chassi { get; set; }

        public string ChassiMd5 { get; set; }

        public byte[] Motor { get; set; }

        public string MotorMd5 { get; set; }

        public byte[] Dianteira { get; set; }

        public string DianteiraMd5 { get; set; }

        public byte[] Lacre { get; set; }

        public string LacreMd5 { get; set; }

        /// <summary>
        /// From here on only Md5 strings exist, so these entries hold no image bytes in this
        /// object.
        /// </summary>
        public string CNHMd5 { get; set; }

        public string PanoramicaMd5 { get; set; }

        public string DocumentoMd5 { get; set; }

        public string EtiquetaMd5 { get; set; }

        /// <summary>
        /// Fifteen numbered extras, Extra01Md5 to Extra15Md5, with no list behind them, so a
        /// sixteenth would need a new property.
        /// </summary>
        public string Extra01Md5 { get; set; }

        public string Extra02Md5 { get; set; }

        public string Extra03Md5 { get; set; }

        public string Extra04Md5 { get; set; }

        public string Extra05Md5 { get; set; }

        public string Extra06Md5 { get; set; }

        public string Extra07Md5 { get; set; }

        public string Extra08Md5 { get; set; }

        public string Extra09Md5 { get; set; }

        public string Extra10Md5 { get; set; }

        public string Extra11Md5 { get; set; }

        public string Extra12Md5 { get; set; }

        public string Extra13Md5 { get; set; }

        public string Extra14Md5 { get; set; }

        public string Extra15Md5 { get; set; }
    }
}
