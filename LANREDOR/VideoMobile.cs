/*
 * Ties a video string to a laudo_id and an orordemservico_id, with an int type and a string
 * timestamp.
 */
namespace LANREDOR
{
    public class VideoMobile : Resultado
    {
        public long videomobile_id { get; set; }
        public long laudo_id { get; set; }
        public long orordemservico_id { get; set; }
        public int videomobile_tipo { get; set; }
        public string videomobile_video { get; set; }
        public string videomobile_datacadastro { get; set; }
    }
}
