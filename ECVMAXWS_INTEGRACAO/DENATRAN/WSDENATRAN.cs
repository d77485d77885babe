/*
 * Converts between the local inspection-report and vehicle objects and the SOAP proxy types, and
 * wraps two remote calls around those conversions. For registration,
 * ServiceDENATRAN.CadastrarLaudoDENATRAN passes a LaudoEmitido through ToWebService, which loads
 * the company and inspector, copies and reformats fields, reads and scales photos and flattens the
 * checklist, then writes the returned number, status and PDF back onto the same LaudoEmitido. For
 * lookup, ConsultarVeiculo normalizes the plate, queries the service and maps the reply through
 * ToVeiculo. Both service methods report failure through codigoResultado -1 and a message instead
 * of throwing. The endpoint URL is read from an ini file when ServiceDENATRAN is constructed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;
using Newtonsoft.Json;

namespace ECVMAXWS_INTEGRACAO.DENATRAN
{
    /// <summary>
    /// Extension methods that map between LANREDOR domain objects and WEBSERVICE_DENATRAN proxy
    /// types, plus a helper that loads embedded resource bytes.
    /// </summary>
    public static  class ConvertClass
    {
        /// <summary>
        /// Builds the request in one pass and returns null if any step throws, after logging.
        /// Callers must expect null, because nothing is rethrown.
        /// </summary>
        public static WEBSERVICE_DENATRAN.CadastrarLaudoEntrada ToWebService(this LANREDOR.LaudoEmitido l)
        {
            WEBSERVICE_DENATRAN.CadastrarLaudoEntrada laudo = null;
            try
            {
                TELRERA.EMPRESA.Empresa e = new TELRERA.EMPRESA.Empresa();
                TELRERA.USUARIO.Usuario u = new TELRERA.USUARIO.Usuario();
                // Company and inspector are looked up by the ids stored on the report, because the
                // request needs their service-side codes for CodECV and CodVistoriador.
                LANREDOR.Empresa empresa = e.getDadosEmpresaById(l.laudo.empresa_id);
                LANREDOR.Usuario usuario = u.getUsuarioById(l.laudo.usuario_idVistoriador);
                laudo = new WEBSERVICE_DENATRAN.CadastrarLaudoEntrada();
                laudo.AnoFabricacao = (int)l.veiculo.veiculo_anoFabricacao;
                laudo.AnoModelo = (int)l.veiculo.veiculo_anoModelo;
                laudo.Aprovado = l.resultado.aprovado;
                laudo.CapacidadeCarga = Convert.ToDecimal(l.veiculo.veiculo_carga).ToString();
                laudo.CapacidadePassageiros = (int)l.veiculo.veiculo_passageiros;
                laudo.CEP = l.inicialProprietario.proprietario.proprietario_cep.Replace("-", "");
                laudo.Chassi = l.laudo.laudo_chassiColetado;
                laudo.Cilindrada = (int)l.veiculo.veiculo_cilindrada;
                // The dot in the printed number is swapped for a comma, so a CMT printed as 3.5 is
                // sent as 3,5. PBT below gets the same treatment.
                laudo.CMT = l.veiculo.veiculo_cmt.ToString().Replace(".", ",");
                laudo.CodCarrocaria = (int)l.veiculo.carroceria_codigo;
                laudo.CodCategoriaVeiculo = (int)l.veiculo.categoria_codigo;
                laudo.CodCombustivel = (int)l.veiculo.combustivel_codigo;
                laudo.CodConsultaBIN = (int)l.veiculo.veiculo_CodConsultaBIN;
                laudo.CodCor = (int)l.veiculo.cor_codigo;
                laudo.CodECV = Convert.ToInt32(empresa.empresa_codigoDenatran);
                laudo.CodEspecie = (int)l.veiculo.especie_codigo;
                laudo.CodMarcaModelo = (int)l.veiculo.marcaModelo_codigo;
                laudo.CodMunicipio = (int)l.veiculo.Municipio_Codigo;
                laudo.CodMunicipioDestino = (int)l.veiculo.Municipio_Destino_Codigo;
                laudo.CodTipoVeiculo = (int)l.veiculo.tipoveiculo_codigo;
                laudo.CodUGC = 0;
                laudo.CodVistoriador = (int)usuario.usuario_codigoDenatran;
                // Documents shorter than 12 characters are masked as CPF only if IsCpf accepts
                // them and as CNPJ otherwise. Anything of 12 or more characters, such as a
                // 14-digit document, goes straight to the CNPJ mask.
                if (l.inicialProprietario.proprietario.proprietario_doc.ToString().Length < 12)
                {
                    if (ECVMAXWS_UTIL.ClsUtil.IsCpf(l.inicialProprietario.proprietario.proprietario_doc.ToString()))
                        laudo.CPFCNPJ = ECVMAXWS_UTIL.ClsUtil.mascaraCPF(l.inicialProprietario.proprietario.proprietario_doc.ToString());
                    else
                        laudo.CPFCNPJ = ECVMAXWS_UTIL.ClsUtil.mascaraCNPJ(l.inicialProprietario.proprietario.proprietario_doc.ToString());
                }
                else
                    laudo.CPFCNPJ = ECVMAXWS_UTIL.ClsUtil.mascaraCNPJ(l.inicialProprietario.proprietario.proprietario_doc.ToString());
                // Produces 14 digits with no separators: year, month, day, 24-hour hour, minute
                // and second. The validity date keeps only the first 8.
                laudo.DataHoraVistoria = l.laudo.laudo_dataCadastro.ToString("yyyyMMddHHmmss");
                laudo.DataValidade = l.laudo.laudo_dataValidade.ToString("yyyyMMdd");
                laudo.DificilAcesso = l.laudo.laudo_dificilAcesso;
                // Street, number, complement and district are joined with two spaces between each.
                // A null part is concatenated as empty text, so the separators stay.
                laudo.Endereco = l.inicialProprietario.proprietario.proprietario_logradouro + "  " + l.inicialProprietario.proprietario.proprietario_logradouroNumero + "  " + l.inicialProprietario.proprietario.proprietario_complemento + "  " + l.inicialProprietario.proprietario.proprietario_bairro;
                laudo.Lacre = l.laudo.laudo_lacre;
                laudo.Motor = l.laudo.laudo_motorColetado;
                // The notes start with the report number, a slash and the process year, then a
                // space and a newline, then the free-text observation.
                laudo.Observacoes = l.ordemServico.ordemServico.ordemServico_numeroLaudo.ToString() + "/" + l.ordemServico.ordemServico.ordemServico_anoProcesso.ToString() + " \n" + l.laudo.laudo_observacao;
                laudo.PBT = l.veiculo.veiculo_pdt.ToString().Replace(".", ",");
                laudo.Placa = l.veiculo.veiculo_placa.Replace("-", "");
                laudo.Plaqueta = l.laudo.laudo_plaqueta;
                laudo.Potencia = (int)l.veiculo.veiculo_potenca;
                laudo.Proprietario = l.inicialProprietario.proprietario.proprietario_nomeRazao;
                laudo.Quilometragem = (int)l.veiculo.veiculo_km;
                laudo.Recall = l.laudo.laudo_recall;
                laudo.SenhaUGC = "";
                // Person type comes from the length of the masked document: more than 14
                // characters is taken as a company ("J"), otherwise an individual ("F").
                laudo.TipoPessoa = laudo.CPFCNPJ.Length > 14 ? "J" : "F";
                laudo.OrigemChassi = "O";
                laudo.OrigemMotor = "O";

                // Each image is routed by its type code to one request field. A later image of the
                // same type overwrites an earlier one, and unknown codes are skipped.
                for (int i = 0; i < l.imagens.Count; i++)
                {
                    switch (l.imagens[i].imagemVistoria_tipo)
                    {
                        case "PAN":

                            // ScaleImage is given the stored image and a 640x480 target, and the
                            // bytes are read from the path it returns.
                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.Panoramica = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.Panoramica = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;

                        case "TRA":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.Traseira = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.Traseira = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;

                        case "FRO":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.Dianteira = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.Dianteira = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;

                        case "MOT":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.FotoMotor = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.FotoMotor = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;

                        // "CRV" and "DOC" both fill the CRV field.
                        case "CRV": // Documento
                        case "DOC":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.CRV = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.CRV = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;

                        case "HOD":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.FotoExtra = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.FotoExtra = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            // The odometer photo travels in the generic extra-photo slot, so its
                            // description is set alongside it.
                            laudo.DescricaoFotoExtra = "HODÔMETRO";
                            break;

                        case "CHA":

                            if (l.laudo.laudoSISCSV_mobile == 0)
                                laudo.FotoChassi = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));
                            else
                                laudo.FotoChassi = System.IO.File.ReadAllBytes(ECVMAXWS_UTIL.ClsUtil.ScaleImage(l.imagens[i].imagemVistoria_imagem, new System.Drawing.Size(640, 480)));

                            break;
                    }

                }

                // For these four vehicle type codes, a missing engine photo is replaced by a
                // bundled placeholder picture.
                if (l.veiculo.tipoveiculo_codigo == 10 || l.veiculo.tipoveiculo_codigo == 11 || l.veiculo.tipoveiculo_codigo == 22 || l.veiculo.tipoveiculo_codigo == 24)
                {
                    if (laudo.FotoMotor == null)
                    {
                        // The placeholder bitmap is re-encoded as JPEG in memory, and the same
                        // byte array fills FotoMotor and FotoExtra. This replaces any odometer
                        // photo already placed in FotoExtra.
                        System.Drawing.Bitmap image = Properties.Resources.motorNaoAplicavel;
                        System.IO.MemoryStream ms = new MemoryStream();
                        image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        byte[] imgByte = ms.ToArray();
                        ms.Dispose();
                        ms = null;
                        image = null;
                        laudo.FotoMotor = imgByte;
                        laudo.FotoExtra = imgByte;
                    }
                }

                // Each row of the "TBL" table becomes one condition entry holding group, item and
                // condition codes. A row whose value can't be converted to an integer throws,
                // which sends the whole method to the catch and yields null.
                List<WEBSERVICE_DENATRAN.CondicaoEntrada> c = new List<WEBSERVICE_DENATRAN.CondicaoEntrada>();
                for (int i = 0; i < l.resultado.dsCheckList.Tables["TBL"].Rows.Count; i++)
                {
                    WEBSERVICE_DENATRAN.CondicaoEntrada cond = new WEBSERVICE_DENATRAN.CondicaoEntrada();
                    cond.CodGrupoVistoria = Convert.ToInt32(l.resultado.dsCheckList.Tables["TBL"].Rows[i]["grupoItensVistoria_codigo"]);
                    cond.CodItemVistoria = Convert.ToInt32(l.resultado.dsCheckList.Tables["TBL"].Rows[i]["itensVistoria_codigo"]);
                    cond.CodCondicaoVistoria = Convert.ToInt32(l.resultado.dsCheckList.Tables["TBL"].Rows[i]["condicaoItem_codigo"]);
                    c.Add(cond);
                }
                laudo.Condicoes = c.ToArray();
            }
            catch (Exception e)
            {
                // Reset so a half-filled request is never returned.
                laudo = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(ConvertClass).Namespace);
            }
            var result = JsonConvert.SerializeObject(laudo);
            return laudo;
        }

        /// <summary>
        /// Copies the service's vehicle reply into a new local Veiculo. Empty strings in the
        /// numeric text fields become 0 rather than failing. Any other conversion error is logged
        /// and the method returns null.
        /// </summary>
        public static LANREDOR.Veiculo ToVeiculo(this WEBSERVICE_DENATRAN.Veiculo v)
        {

            LANREDOR.Veiculo veiculo = null;
            try
            {
                veiculo = new LANREDOR.Veiculo();
                veiculo.carroceria_codigo = v.carrocaria.codigo;
                veiculo.categoria_codigo = v.categoria.codigo;
                veiculo.codigoResultado = v.codigoRetorno;
                veiculo.combustivel_codigo = v.combustivel.codigo;
                veiculo.cor_codigo = v.cor.codigo;
                veiculo.descricaoResultado = v.descRetorno;
                veiculo.especie_codigo = v.especie.codigo;
                veiculo.marcaModelo_codigo = v.marcaModelo.codigo;
                veiculo.Municipio_Codigo = v.municipio.codigo;
                // These two values are fixed instead of being taken from the reply: classification
                // is always 1 and the id is 0.
                veiculo.tipoVeiculoClassificacao_codigo = 1;
                veiculo.tipoveiculo_codigo = v.tipo.codigo;
                veiculo.veiculo_anoFabricacao = v.anoFabricacao == "" ? 0 : Convert.ToInt32(v.anoFabricacao);
                veiculo.veiculo_anoModelo = v.anoModelo == "" ? 0 : Convert.ToInt32(v.anoModelo);
                veiculo.veiculo_carga = v.capacidadeCarga;
                veiculo.veiculo_chassi = v.numeroChassi;
                veiculo.veiculo_cilindrada = v.cilindrada == "" ? 0 : Convert.ToInt32(v.cilindrada);
                veiculo.veiculo_cmt = v.cMT;
                veiculo.veiculo_eixo = v.eixos;
                veiculo.veiculo_id = 0;
                veiculo.veiculo_km = Convert.ToInt64(v.KM);
                veiculo.veiculo_notaFiscal = v.numeroNotaFiscal;
                veiculo.veiculo_novo = v.novo;
                veiculo.veiculo_passageiros = v.capacidadePassageiro == "" ? 0 : Convert.ToInt64(v.capacidadePassageiro);
                veiculo.veiculo_pdt = v.pBT;
                veiculo.veiculo_placa = v.placa;
                veiculo.veiculo_potenca = v.potencia == "" ? 0 : Convert.ToInt32(v.potencia);
                // For example, an empty RENAVAM becomes 0, while "12345" becomes 12345.
                veiculo.veiculo_renavam = v.numeroRenavam == "" ? 0 : Convert.ToInt64(v.numeroRenavam);
                veiculo.veiculo_tara = v.tara;
                // The reply's own code is kept on the vehicle as CodConsultaBIN, and ToWebService
                // later sends it back in a report.
                veiculo.veiculo_CodConsultaBIN = v.codigo;

            }
            catch (Exception e)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(ConvertClass).Namespace);
                veiculo = null;
            }
            return veiculo;
        }

        /// <summary>
        /// Looks the resource up by its full manifest name in the entry assembly, not in this
        /// library's assembly. The result array is sized from the stream length.
        /// </summary>
        public static byte[] GetResource(string ResourceName)
        {
            Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            var resources = assembly.GetManifestResourceNames();
            // GetManifestResourceStream returns null for an unknown name, so the length read on
            // the next line throws in that case.
            Stream s = assembly.GetManifestResourceStream(ResourceName);
            byte[] r = new byte[s.Length];
            s.Read(r, 0, (int)s.Length);
            return r;
        }

    }

    /// <summary>
    /// Holds one configured SOAP proxy and exposes report registration and vehicle lookup. Neither
    /// operation lets an exception escape.
    /// </summary>
    public class ServiceDENATRAN
    {
        private WEBSERVICE_DENATRAN.wsSISECVDenatran service = null;
        /// <summary>
        /// Field initializers run before the constructor body, so this ini value is already loaded
        /// when the constructor assigns it to the proxy.
        /// </summary>
        private string URL = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini", "DENATRAN", "URL");

        public ServiceDENATRAN()
        {
            service = new WEBSERVICE_DENATRAN.wsSISECVDenatran();
            // Replaces the default URL that the proxy's own constructor takes from application
            // settings.
            service.Url = URL;
        }

        /// <summary>
        /// Mutates and returns the same LaudoEmitido it receives. Success leaves codigoResultado as
        /// it was, and failure sets it to -1 with the message. If ToWebService returned null,
        /// reading entrada.CodECV throws and takes the same failure path.
        /// </summary>
        public LANREDOR.LaudoEmitido CadastrarLaudoDENATRAN(LANREDOR.LaudoEmitido laudo)
        {
            try
            {
                WEBSERVICE_DENATRAN.CadastrarLaudoEntrada entrada = ConvertClass.ToWebService(laudo);
                // The ECV and inspector codes are passed both inside the request and as separate
                // arguments.
                WEBSERVICE_DENATRAN.CadastrarLaudoSaida response = service.cadastrarLaudoDENATRAN(entrada, entrada.CodECV, entrada.CodVistoriador);
                // A non-zero return code is raised with the code itself as the message, so
                // descricaoResultado ends up holding only that number.
                if (response.CodRetorno != 0) throw new Exception(response.CodRetorno.ToString());
                // The report number is combined with its check digit, so 4567 and digit 8 are
                // stored as "4567-8", both here and on numeroLaudoWithDigito.
                laudo.laudo.laudo_numeroSISCSV = response.Laudo.NumeroLaudo.ToString() + "-" + response.Laudo.DigitoVerificador.ToString();
                laudo.numeroLaudoWithDigito = response.Laudo.NumeroLaudo.ToString() + "-" + response.Laudo.DigitoVerificador.ToString();
                // An empty status in the reply keeps the local status unchanged.
                laudo.laudo.laudo_status = response.Laudo.Status == "" ? laudo.laudo.laudo_status : response.Laudo.Status;
                laudo.laudo.laudo_pdf = response.Laudo.Laudo;
                // The PDF is kept twice: as raw bytes and as Base64 text in laudo_pathPdf.
                laudo.laudo.laudo_pathPdf = Convert.ToBase64String(response.Laudo.Laudo);
            }
            catch (Exception e)
            {
                laudo.codigoResultado = -1;
                laudo.descricaoResultado = e.Message;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(ServiceDENATRAN).Namespace);
            }
            return laudo;
        }

        /// <summary>
        /// Returns a Veiculo with codigoResultado -1 and the error text on failure. Errors raised
        /// here are not logged. If ToVeiculo itself fails, it logs and returns null, and that null
        /// is returned.
        /// </summary>
        public LANREDOR.Veiculo ConsultarVeiculo(int codigoDenatran, int codigoVistoriador, string placa, string numeroRenavam)
        {
            LANREDOR.Veiculo veiculo = null;
            try
            {
                // The plate is passed through CorrigirMercosul before it is sent.
                placa = ECVMAXWS_UTIL.ClsUtil.CorrigirMercosul(placa);
                WEBSERVICE_DENATRAN.Veiculo v = service.consultarVeiculo(codigoDenatran, codigoVistoriador, placa, numeroRenavam);
                // A missing reply and a non-zero return code both become exceptions, so they share
                // the error result built in the catch.
                if (v == null) throw new Exception("OPS! NENHUM VEÍCULO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");
                if (v.codigoRetorno != 0) throw new Exception(v.codigoRetorno.ToString());
                veiculo = ConvertClass.ToVeiculo(v);
            }
            catch (Exception e)
            {
                // A fresh Veiculo carries only the error fields, so callers must check
                // codigoResultado before using any other field.
                veiculo = new LANREDOR.Veiculo();
                veiculo.codigoResultado = -1;
                veiculo.descricaoResultado = e.Message;
            }
            return veiculo;
        }
    }
}
