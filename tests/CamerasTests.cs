/*
 * Drives the camera web methods end to end, each test on a company of its own. A test inserts the
 * company row with raw SQL and calls a fresh service instance. Requests are JSON built from
 * anonymous objects through Json, and answers are read back into the library's types through De.
 * Each check follows the answer form of the method it calls: "true" or "false" for list saves, a
 * codigoResultado that is 0 after a good update and negative for an id that does not exist, and
 * the literal "null" when a list query finds nothing.
 */
using System.Collections.Generic;
using System.Linq;
using LANREDOR;
using LANREDOR.CAMERAS;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Bay capture, cameras and streaming requests, panoramic video and photo of an inspection,
    // through the web methods, each test on a company of its own
    public class CamerasTests
    {
        /// <summary>
        /// Inserts a company and returns its generated id. The project code is appended to
        /// empresa_nomeFantasia and stored as empresa_projeto, so a test that queries by project
        /// passes a code of its own. The CNPJ is the same on every call, so tests are kept apart
        /// only by the returned id.
        /// </summary>
        private static long Empresa(string projeto = "CM")
        {
            // The project value is spliced straight into the statement text, so callers pass only
            // short alphanumeric codes.
            return TestDatabase.Inserir("INSERT INTO tblECVMAX_Empresa (empresa_cnpj, empresa_razao, empresa_nomeFantasia, empresa_projeto, empresa_ativa) VALUES (44555666000177, 'ECV CAMERAS', 'ECV CAMERAS " + projeto + "', '" + projeto + "', 1)");
        }

        /// <summary>
        /// Json.NET turns the literal "null" into null for reference types, so a caller can test a
        /// list for null instead of comparing the raw text.
        /// </summary>
        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        /// <summary>
        /// The property names of the anonymous objects are the field names the service reads back.
        /// </summary>
        private static string Json(object objeto) { return JsonConvert.SerializeObject(objeto); }

        // written under tblDORROVO_, listed from tblECVMAX_ (one table through the schema's synonyms);
        // a bay inspection is available once it has images
        [Fact]
        public void VistoriaBoxGravadaEListadaComImagens()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            // The new inspection id comes back as text. The bay number 2 given here is the value
            // later read back as vistoriaBox_numero.
            long vistoria = long.Parse(ws.RequisitaIdVistoriaBox(empresa, 2));
            // Before any image is saved, the available list is the empty JSON array "[]" rather
            // than "null".
            Assert.Equal("[]", ws.getAllVistoriaDisponiveis(empresa));

            // Updating the plate of an existing inspection answers codigoResultado 0.
            Assert.Equal(0, De<VistoriaBox>(ws.AtualizarVistoriaBox(Json(new { vistoriaBox_id = vistoria, vistoriaBox_placa = "BOX1A23" }))).codigoResultado);
            // Images go as a JSON array, and each element names its inspection by vistoriaBox_id.
            // The image text and its md5 travel as plain strings.
            Assert.Equal("true", ws.SalvarImagensVistoriaBox(Json(new[] { new { vistoriaBox_id = vistoria, imagemVistoriaBox_image = "iVBORw0KGgo=", imagemVistoriaBox_md5 = "md5-box", imagemVistoriaBox_tipo = "FR" } })));
            // With one image saved, the inspection is listed exactly once, with the record under
            // vistoria and its images under imagens.
            var disponivel = Assert.Single(De<List<VitoriaWithImages>>(ws.getAllVistoriaDisponiveis(empresa)));
            Assert.Equal("BOX1A23", disponivel.vistoria.vistoriaBox_placa);
            Assert.Equal(2, disponivel.vistoria.vistoriaBox_numero);
            Assert.Equal("iVBORw0KGgo=", Assert.Single(disponivel.imagens).imagemVistoriaBox_image);
            // Negating the id gives an inspection that cannot exist, and the update answers -4000
            // instead of 0.
            Assert.Equal(-4000, De<VistoriaBox>(ws.AtualizarVistoriaBox(Json(new { vistoriaBox_id = -vistoria, vistoriaBox_placa = "X" }))).codigoResultado);
        }

        // a PC's panoramic cameras are replaced by its next list; the remote ones are listed per project
        [Fact]
        public void CamerasOcrPanoramicasEBoxesDaEmpresa()
        {
            // The project code is "C" plus six hex digits of a new GUID, for example C3f9a1b. The
            // remote-camera query filters by project rather than by company, so this keeps it from
            // seeing the cameras of other tests.
            string projeto = "C" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            long empresa = Empresa(projeto);
            var ws = TestService.Novo();
            Assert.Equal("true", ws.InsertCameraOcr(Json(new[] { new { empresa_id = empresa, cameraOcr_ip = "192.168.0.20", cameraOcr_port = 554, cameraOcr_name = "OCR ENTRADA" } })));
            Assert.Equal("OCR ENTRADA", Assert.Single(De<List<CamerasOCR>>(ws.GetAllCamerasOCRByEmpresaID(empresa))).cameraOcr_name);

            // The first list for PC-01 holds only ANTIGA. The second list for the same PC replaces
            // it, so ANTIGA must be absent afterwards.
            Assert.Equal("true", ws.InsertCameraPanoramica(Json(new[] { new { empresa_id = empresa, cameraPanoramica_ip = "192.168.0.30", cameraPanoramica_name = "ANTIGA", cameraPanoramica_identificacaoPC = "PC-01" } })));
            Assert.Equal("true", ws.InsertCameraPanoramica(Json(new[]
            {
                new { empresa_id = empresa, cameraPanoramica_ip = "192.168.0.31", cameraPanoramica_name = "BOX 1", cameraPanoramica_identificacaoPC = "PC-01", cameraPanoramica_remota = false },
                new { empresa_id = empresa, cameraPanoramica_ip = "0.0.0.0", cameraPanoramica_name = "PATIO", cameraPanoramica_identificacaoPC = "PC-01", cameraPanoramica_remota = true }
            })));
            // Only the second list's cameras remain, in the order they were sent: BOX 1, then
            // PATIO.
            var cameras = De<List<CamerasPanoramicas>>(ws.GetAllCamerasPanoramicasByEmpresaPc(empresa, "PC-01"));
            Assert.Equal(new[] { "BOX 1", "PATIO" }, cameras.Select(c => c.cameraPanoramica_name));
            // The company-wide listing also returns two, so the replaced camera is missing there
            // as well.
            Assert.Equal(2, De<List<CamerasPanoramicas>>(ws.GetAllCamerasPanoramicasByEmpresaId(empresa)).Count);
            // A PC with no cameras answers the literal "null", not an empty array.
            Assert.Equal("null", ws.GetAllCamerasPanoramicasByEmpresaPc(empresa, "PC-02"));
            // Only PATIO is flagged remota, so the project query returns one entry. Its id comes
            // back as a string and is compared with the text of the second camera's numeric id.
            var remota = Assert.Single(De<List<CameraPanoramicaRemota>>(ws.GetAllCamerasPanoramicasRemotasByProjeto(projeto)));
            Assert.Equal(cameras[1].cameraPanoramica_id.ToString(), remota.cameraPanoramica_id);

            // Each box is sent with the cameras linked to it. Here BOX 1 links the non-remote
            // camera by its id.
            var box = new { box = new { empresa_id = empresa, boxVistoria_name = "BOX 1" }, cameras = new[] { new { empresa_id = empresa, cameraPanoramica_id = cameras[0].cameraPanoramica_id } } };
            Assert.Equal("true", ws.InsertDadosBoxes(Json(new[] { box })));
            // a list that fails part way (a box without its cameras) leaves the boxes as they were
            Assert.Equal("false", ws.InsertDadosBoxes(Json(new[] { new { box = new { empresa_id = empresa, boxVistoria_name = "BOX 2" } } })));
            // Only BOX 1 is stored. Its cameras come back as full records, so the ip is read
            // through the link.
            var salvo = Assert.Single(De<List<BoxVistoriaCameras>>(ws.GetAllBoxesByEmpresaId(empresa)));
            Assert.Equal("BOX 1", salvo.box.boxVistoria_name);
            Assert.Equal("192.168.0.31", Assert.Single(salvo.cameras).cameraPanoramica_ip);
            // An empty camera list is refused with "false".
            Assert.Equal("false", ws.InsertCameraOcr("[]"));
        }

        // a live-streaming request is pending (P) until the camera PC answers it
        [Fact]
        public void SolicitacaoDeStreamingPendenteAteAtendida()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            // No status is sent, yet the new request is listed as pending (P). The answer carries
            // the generated id that the update below reuses.
            var solicitacao = De<SolicitacaoStreaming>(ws.InsertSolicitacaoStreaming(Json(new { empresa_id = empresa, cameraPanoramica_id = 5 })));
            Assert.Equal("P", Assert.Single(De<List<SolicitacaoStreaming>>(ws.GetAllSolicitaoStreamingPendente(empresa, 5))).solicitacaoStreaming_status);

            // Moving the request to E takes it out of the pending query for camera 5.
            solicitacao.solicitacaoStreaming_status = "E";
            Assert.Equal(0, De<SolicitacaoStreaming>(ws.UpdateSolicitacaoStreaming(Json(solicitacao))).codigoResultado);
            Assert.Equal("E", De<SolicitacaoStreaming>(ws.GetSolicitacaoStreamingByID(solicitacao.solicitacaoStreaming_id)).solicitacaoStreaming_status);
            Assert.Equal("null", ws.GetAllSolicitaoStreamingPendente(empresa, 5));
            // A negated id finds no request and answers codigoResultado -1.
            Assert.Equal(-1, De<SolicitacaoStreaming>(ws.GetSolicitacaoStreamingByID(-solicitacao.solicitacaoStreaming_id)).codigoResultado);
        }

        // the desk asks for a video, the camera PC finds it pending, records it (in progress), then sends the
        // panoramic video and a photo
        [Fact]
        public void VideoDaVistoriaSolicitadoGravadoEEnviado()
        {
            long empresa = Empresa();
            var ws = TestService.Novo();
            // The desk's request is saved as pending for user 7, camera 3 and service order 1.
            Assert.Equal("true", ws.SaveSolicitacaoVideo(Json(new { empresa_id = empresa, usuario_id = 7, ordemservico_id = 1, cameraPanoramica_id = 3, videoVistoria_status = "P", videoVistoria_placa = "VID1A23" })));
            var pedido = Assert.Single(De<List<VideoVistoria>>(ws.GetAllVideoPendente(empresa, 3)));
            Assert.Equal("VID1A23", pedido.videoVistoria_placa);
            // The mobile query also narrows by user and finds the same request.
            Assert.Equal(pedido.videoVistoria_id, Assert.Single(De<List<VideoVistoria>>(ws.GetAllVideoPendenteMobile(empresa, 3, 7))).videoVistoria_id);

            // Setting status A with a path takes the request out of the pending list. It then
            // appears in the in-progress list with that path.
            pedido.videoVistoria_status = "A";
            pedido.videoVistoria_path = "videos/360/1.mp4";
            Assert.Equal("true", ws.UpdateSolicitacaoVideo(Json(pedido)));
            Assert.Equal("null", ws.GetAllVideoPendente(empresa, 3));
            Assert.Equal("videos/360/1.mp4", Assert.Single(De<List<VideoVistoria>>(ws.GetAllVideoAndamento(empresa))).videoVistoria_path);

            // The panoramic video names its request only by videoVistoria_id. The user 7 checked
            // below is never sent here, so it is taken from the request.
            Assert.True(ws.SalvarVideoCameraPanoramica(Json(new { videoVistoria_id = pedido.videoVistoria_id, veiculo_placa = "VID1A23", videoPanoramica_pathRemoto = "videos/360/1.mp4" })));
            var video = Assert.Single(De<List<VideoPanoramica>>(ws.GetAllVideoPanoramicaByEmpresaId(empresa)));
            Assert.Equal(7, video.usuario_id);
            Assert.Equal("videos/360/1.mp4", De<VideoPanoramica>(ws.GetAllVideoPanoramicaById(video.videoPanoramica_id)).videoPanoramica_pathRemoto);

            // The photo is tied to the same request, company and camera, and it is read back by
            // company and camera.
            Assert.Equal(0, De<FotoPanoramicaVistoria>(ws.InsertFotoPanoramicaVistoria(Json(new { videoVistoria_id = pedido.videoVistoria_id, empresa_id = empresa, cameraPanoramica_id = 3, fotoPanoramicaVistoria_image = "iVBORw0KGgo=" }))).codigoResultado);
            Assert.Equal("iVBORw0KGgo=", De<FotoPanoramicaVistoria>(ws.GetFotoPanoramicaVistoria(empresa, 3)).fotoPanoramicaVistoria_image);
            // Text that is not JSON makes the save return false instead of throwing.
            Assert.False(ws.SalvarVideoCameraPanoramica("nada"));
        }
    }
}
