/*
 * Plain data holders for inspection boxes, the panoramic and OCR cameras registered to a company,
 * links between boxes and cameras, panoramic photos from an inspection, and streaming requests.
 * Nearly every record carries empresa_id to tie it to a company. Ids are longs and registration
 * dates are strings, so no date format is enforced here. The classes have no logic: callers fill
 * and read the properties.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR.CAMERAS
{
    public class BoxVistoria
    {

        public long boxVistoria_id { get; set; }
        public long empresa_id { get; set; }
        public string boxVistoria_name { get; set; }
        public string boxVistoria_dataCadastro { get; set; }

    }
    
    /// <summary>
    /// Groups one box with its cameras as objects; the list starts null, so code that adds cameras
    /// must create it first.
    /// </summary>
    public class BoxVistoriaCameras
    {

        public BoxVistoria box { get; set; }
        public List<CamerasPanoramicas> cameras { get; set; }

    }

    /// <summary>
    /// The camera id here is a string, while CamerasPanoramicas and CamerasBox use long, so
    /// matching a remote entry to a camera needs a conversion.
    /// </summary>
    public class CameraPanoramicaRemota
    {

        public long empresa_id { get; set; }
        public long empresa_cnpj { get; set; }
        public string empresa_razao { get; set; }
        public string empresa_nomeFantasia { get; set; }
        public string cameraPanoramica_id { get; set; }

    }

    /// <summary>
    /// One row per box–camera pair: a box with three cameras is three rows that share the same
    /// boxVistoria_id.
    /// </summary>
    public class CamerasBox
    {
        public long empresa_id { get; set; }
        public long camerasBox_id { get; set; }
        public long boxVistoria_id { get; set; }
        public long cameraPanoramica_id { get; set; }
    }

    public class CamerasOCR
    {
        public long cameraOcr_id { get; set; }
        public long empresa_id { get; set; }
        public string cameraOcr_ip { get; set; }
        public long cameraOcr_port { get; set; }
        public string cameraOcr_user { get; set; }
        public string cameraOcr_pwd { get; set; }
        public string cameraOcr_name { get; set; }
        public string cameraOcr_dataCadastro { get; set; }
    }

    /// <summary>
    /// Only this class and FotoPanoramicaVistoria carry the attribute; BoxVistoriaCameras, which
    /// holds a list of these, does not.
    /// </summary>
    [Serializable]
    public class CamerasPanoramicas
    {
        public long cameraPanoramica_id { get; set; }
        public long empresa_id { get; set; }
        public long cameraPanoramica_tipo { get; set; }
        public string cameraPanoramica_ip { get; set; }
        public long cameraPanoramica_port { get; set; }
        public long cameraPanoramica_portRemota { get; set; }
        public string cameraPanoramica_user { get; set; }
        public string cameraPanoramica_pwd { get; set; }
        public string cameraPanoramica_name { get; set; }
        public string cameraPanoramica_dataCadastro { get; set; }
        public string cameraPanoramica_iframe { get; set; }
        public string cameraPanoramica_identificacaoPC { get; set; }
        public bool cameraPanoramica_isVLC { get; set; }
        public long cameraPanoramica_videosSimultaneos { get; set; }
        public bool cameraPanoramica_remota { get; set; }
    }

    [Serializable]
    public class FotoPanoramicaVistoria : Resultado
    {

        public long fotoPanoramicaVistoria_id { get; set; }
        public long videoVistoria_id { get; set; }
        public long empresa_id { get; set; }
        public long cameraPanoramica_id { get; set; }
        public string fotoPanoramicaVistoria_image { get; set; }
        public string fotoPanoramicaVistoria_dataCadastro { get; set; }

    }

    /// <summary>
    /// Status is free text, and nothing here restricts its values.
    /// </summary>
    public class SolicitacaoStreaming : Resultado
    {
            public long solicitacaoStreaming_id { get; set; }
            public long empresa_id { get; set; }
            public long cameraPanoramica_id { get; set; }
            public string solicitacaoStreaming_status { get; set; }
            public string solicitacaoStreaming_dataCadastro { get; set; }
    }

   

}
