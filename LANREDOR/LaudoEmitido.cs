/*
 * Both classes wrap a finished laudo: the LaudoBanco row plus owner initials, vehicle, images,
 * dadosColetados, ResultadoVistoria, service order and video fields. LaudoEmitido takes
 * ImagemVistoria images and a tempo value. LaudoEmitidoMobile takes ImagemVistoriaMobile images, a
 * VideoMobile list, a string start time and a duration in minutes. Every nested object and list
 * stays null until it is assigned.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public class LaudoEmitido : Resultado
    {
        public IniciaisProprietario inicialProprietario { get; set; }
        public Veiculo veiculo { get; set; }
        public List<ImagemVistoria> imagens { get; set; }
        public DadosColetados dadosColetados { get; set; }
        public ResultadoVistoria resultado { get; set; }
        public string numeroLaudoWithDigito { get; set; }
        public LaudoBanco laudo { get; set; }
        public long idEmpresa { get; set; }
        public long idUsuario { get; set; }
        /// <summary>
        /// vistoria_video, videoVistoria and videoVistoria_id are three separate properties, and
        /// nothing here keeps them in step.
        /// </summary>
        public string vistoria_video { get; set; }
        public string videoVistoria { get; set; }
        public string tipo { get; set; }
        public long localPermitido_id { get; set; }
        public long videoVistoria_id { get; set; }
        public string vistoriador_nome { get; set; }
        public long tempo { get; set; }
        public OrdemServicoEmitida ordemServico { get; set; }
    }
    /// <summary>
    /// It repeats the LaudoEmitido fields instead of sharing a base class, so any change to a
    /// shared field has to be made in both classes.
    /// </summary>
    public class LaudoEmitidoMobile : Resultado
    {
        public IniciaisProprietario inicialProprietario { get; set; }
        public Veiculo veiculo { get; set; }
        public List<ImagemVistoriaMobile> imagens { get; set; }
        public DadosColetados dadosColetados { get; set; }
        public ResultadoVistoria resultado { get; set; }
        public string numeroLaudoWithDigito { get; set; }
        public LaudoBanco laudo { get; set; }
        public long idEmpresa { get; set; }
        public long idUsuario { get; set; }
        public string vistoria_video { get; set; }
        public string videoVistoria { get; set; }
        public string tipo { get; set; }
        public long localPermitido_id { get; set; }
        public long videoVistoria_id { get; set; }
        public string vistoriador_nome { get; set; }
        public List<VideoMobile> videosMobileVistoria { get; set; }
        public OrdemServicoEmitida ordemServico { get; set; }

        public string dataHora_inicio_vistoria { get; set; }
        public long duracao_vistoria_minutos { get; set; }
    }
}
