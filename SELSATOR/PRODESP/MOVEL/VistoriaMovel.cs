/*
 * Wraps calls to a remote vehicle-inspection service and submits a finished inspection report to
 * it. The one-call wrappers each put a fresh ProdespMetodos in the shared service field, forward
 * their arguments and return the service's raw string, or null when anything throws.
 * EnviaVistoriaDetranSaoPauloMovel loads a stored report, builds an EnvioMovel payload from it,
 * serializes it to JSON and sends it to the endpoint chosen by the inspection motive. On returned
 * error codes 19/20, 71 or 123 it hands the send to one of three helpers, which reuse the same
 * service field. On success it saves the report twice, once before and once after requesting the
 * PDF, and returns the report as JSON, or an error report with code -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANREDOR.PRODESP;
using TELROZO;

namespace SELSATOR.PRODESP.MOVEL
{
    public class VistoriaMovel
    {
        /// <summary>
        /// Shared by every method. Each public wrapper overwrites it with a new instance. The
        /// submission path and ConsultarVeiculoProdeSPMovel create one only when it is still null.
        /// TrataMovelErro19, TrataErro71Movel and TrataMovelErro123 use it without a null check, so
        /// they depend on EnviaVistoriaDetranSaoPauloMovel having set it before they run.
        /// </summary>
        ProdespMetodos service = null;

        public VistoriaMovel()
        {
        }

        /// <summary>
        /// Passes the station's CNPJ, CPF, number and the company token through unchanged. Any
        /// exception, including one thrown while constructing the service, is swallowed without
        /// logging, so a null return stands for both a failure and a null reply from the service.
        /// </summary>
        public string ConsultarPosto(string cnpjPosto, string cpfPosto, long NumeroPosto, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.ConsultarPosto(cnpjPosto, cpfPosto, NumeroPosto, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Same pass-through shape as the other wrappers, but an exception is logged through
        /// Err.LogError before null is returned. ConsultarVeiculoProdeSPMovel calls
        /// service.MovelConsultarVeiculo directly rather than this wrapper, so its failures are not
        /// logged here.
        /// </summary>
        public string MovelConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.MovelConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);
            }
            catch (Exception ex)
            {
                // GetCurrentMethod().Name gives "MovelConsultarVeiculo". GetType().Namespace is
                // taken from the runtime type, so a subclass declared in another namespace would
                // log under its own namespace.
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, this.GetType().Namespace);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Authorizes a private-yard transfer inspection for an existing consulta number. The
        /// authorized company's CNPJ comes before the station's CNPJ and CPF here, the reverse of
        /// AutorizarVistoriaTransferenciaMera, so keep the order when editing either call.
        /// </summary>
        public string AutorizarVistoriaTransferenciaPatioPrivado(double latitude, double longitude, string cnpjAutorizada, string cnpjPosto, string cpfPosto, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaTransferenciaPatioPrivado(latitude, longitude, cnpjAutorizada, cnpjPosto, cpfPosto, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Public-yard authorization takes only the coordinates, the station CNPJ, the consulta
        /// number and the token. The raw service string is returned, or null on any exception.
        /// </summary>
        public string AutorizarVistoriaTransferenciaPatioPublico(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaTransferenciaPatioPublico(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Heavy-vehicle authorization sends no station or company document, only the coordinates,
        /// the consulta number and the token.
        /// </summary>
        public string AutorizarVistoriaTransferenciaVeiculoPesado(double latitude, double longitude, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaTransferenciaVeiculoPesado(latitude, longitude, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Takes cnpjPosto before cnpjAutorizada and forwards them in that same order, unlike the
        /// private-yard wrapper above, which takes them the other way round.
        /// </summary>
        public string AutorizarVistoriaTransferenciaMera(double latitude, double longitude, string cnpjPosto, string cnpjAutorizada, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaTransferenciaMera(latitude, longitude, cnpjPosto, cnpjAutorizada, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// The retry helpers TrataErro71Movel and TrataMovelErro123 call
        /// service.AutorizarVistoriaPreparacaoLeilao directly, for every motive, instead of going
        /// through this wrapper. Their authorization failures therefore arrive as exceptions or
        /// error objects, not as a null string.
        /// </summary>
        public string AutorizarVistoriaPreparacaoLeilao(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaPreparacaoLeilao(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Administrative-procedure authorization needs only the coordinates, the consulta number
        /// and the token.
        /// </summary>
        public string AutorizarVistoriaProcedimentoAdministrativo(double latitude, double longitude, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaProcedimentoAdministrativo(latitude, longitude, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Adds a municipality code, passed as a long, between the coordinates and the consulta
        /// number.
        /// </summary>
        public string AutorizarVistoriaMunicipioSemECV(double latitude, double longitude, long municipio, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaMunicipioSemECV(latitude, longitude, municipio, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Commerce authorization follows the same parameter order as the public-yard one.
        /// </summary>
        public string AutorizarVistoriaTransferenciaComercio(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token)
        {
            String result = null;

            try
            {
                service = new ProdespMetodos();

                result = service.AutorizarVistoriaTransferenciaComercio(latitude, longitude, cnpjPosto, consulta, empresa_token);
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns JSON in every case: the loaded LaudoEmitido with its PDF on success, or a new
        /// LaudoEmitido with codigoResultado -1 and the exception message on any failure. The
        /// isBlock flag only decides whether error codes 19 and 20 are retried through
        /// TrataMovelErro19. Codes 71 and 123 are always handed to their helpers.
        /// </summary>
        public string EnviaVistoriaDetranSaoPauloMovel(long laudoSelecionado_id, string token_empresa, bool isBlock)
        {
            // Holds the stored report once loaded. The catch block replaces it with an error
            // object, so the method's final serialization works on either path.
            LANREDOR.LaudoEmitido result = null;
            TELRERA.TIPO_LAUDO.TipoLaudo tipoLaudoTO = new TELRERA.TIPO_LAUDO.TipoLaudo();
            TELRERA.LAUDO.LaudoTO LaudoTO = new TELRERA.LAUDO.LaudoTO();
            TELRERA.POSTO.PostoPatio PostoTO = new TELRERA.POSTO.PostoPatio();
            TELRERA.USUARIO.Usuario UsuarioTO = new TELRERA.USUARIO.Usuario();
            LANREDOR.Usuario vistoriadorUsuario = null;
            try
            {
                EnvioMovel envioMovel = new EnvioMovel();

                // If the lookup returns null, the next line's member access throws. The catch then
                // turns that into the -1 error result, like every other failure in this method.
                result = LaudoTO.getlaudoTOByid(laudoSelecionado_id);

                // The inspection type comes only from the first service on the order. An empty
                // servicos list throws and ends in the catch. Its motivoVistoria_id later picks
                // the send endpoint.
                LANREDOR.TipoVistoriaTO tipoLaudo = tipoLaudoTO.GetTipoLaudoTOById(result.ordemServico.servicos[0].tipoVistoriaTO_id);
                
                // The nested payload objects must exist before any of their properties are
                // assigned below. Condicoes starts empty and is filled from the checklist rows.
                envioMovel.Vistoria = new Vistoria();
                envioMovel.Condicoes = new List<Condicao>();
                envioMovel.Fotos = new Fotos();
                envioMovel.Veiculo = new Veiculo();

                // A report with no stored number is sent as "0" rather than with a null field.
                envioMovel.NumeroLaudo = result.laudo.laudo_numeroSISCSV == null ? "0" : result.laudo.laudo_numeroSISCSV;

                envioMovel.Vistoria.Consulta = result.veiculo.veiculo_CodConsultaBIN;
                envioMovel.Vistoria.DataVistoria = result.laudo.laudo_dataCadastro;
                envioMovel.Vistoria.Kilometragem = result.veiculo.veiculo_km;
                // The flag is only ever set to true. When the stored value is false or null, the
                // payload keeps its default.
                if (result.dadosColetados.dificelAcesso == true)
                    envioMovel.Vistoria.NumeracaoInacessivel = true;
                envioMovel.Vistoria.Observacoes = result.laudo.laudo_observacao;

                // Filled below and used only at the end, when the PDF is requested from
                // EmitirLaudoVistoriaMovel.
                string assinaturaImagem = "";
                vistoriadorUsuario = UsuarioTO.getUsuarioById(result.laudo.usuario_idVistoriador);

                // Prefers the inspector's face image bytes, encoded as Base64. If there are none,
                // it falls back to the stored signature string as it is. A null inspector lookup
                // throws here and ends in the catch.
                if (vistoriadorUsuario.usuario_face == null) assinaturaImagem = vistoriadorUsuario.usuario_assinatura;
                else                                         assinaturaImagem = Convert.ToBase64String(vistoriadorUsuario.usuario_face);

                // The inspector's CPF identifies who performed the inspection. The same string is
                // passed again when the PDF is requested.
                envioMovel.Vistoria.Vistoriador = vistoriadorUsuario.usuario_cpf.ToString();

                envioMovel.Veiculo.Motor = result.laudo.laudo_motorColetado;
                envioMovel.Veiculo.Municipio = result.veiculo.Municipio_Codigo;
                // Removes dashes and then trims the ends, so "ABC-1234 " becomes "ABC1234". Spaces
                // inside the plate are kept.
                envioMovel.Veiculo.Placa = result.veiculo.veiculo_placa.Replace("-", "").Trim();
                
                TELRERA.PROPRIETARIO.Proprietario ProprietarioTO = new TELRERA.PROPRIETARIO.Proprietario();

                envioMovel.Veiculo.Proprietario = new Proprietario();
              
                // The owner is looked up separately by the report's proprietario_id. A null result
                // throws at the next access.
                LANREDOR.Proprietario proprietarioTO = ProprietarioTO.getProprietarioById(result.laudo.proprietario_id);

                // Left-pads the document to 14 characters by prefixing fourteen zeros and keeping
                // the last 14. For example, 12345678901 gives a 25-character string, and
                // Substring(11) yields "00012345678901". A 14-digit CNPJ passes through unchanged.
                String doc = "00000000000000" + proprietarioTO.proprietario_doc.ToString();
                envioMovel.Veiculo.Proprietario.CPFCNPJ = doc.Substring(doc.Length - 14);
                envioMovel.Veiculo.Proprietario.Nome = proprietarioTO.proprietario_nomeRazao;

                envioMovel.Veiculo.Renavam = result.veiculo.veiculo_renavam;
                envioMovel.Veiculo.Chassi = result.laudo.laudo_chassiColetado;

                // Caracteristicas

                envioMovel.Veiculo.Caracteristicas = new Caracteristicas();

                // The explicit casts narrow the stored values to the payload's int and float
                // fields. If a source field is a nullable without a value, the cast throws and the
                // whole send ends in the catch.
                envioMovel.Veiculo.Caracteristicas.AnoFabricacao = (int)result.veiculo.veiculo_anoFabricacao;
                envioMovel.Veiculo.Caracteristicas.AnoModelo = (int)result.veiculo.veiculo_anoModelo;
                envioMovel.Veiculo.Caracteristicas.CapCarga = (float)result.veiculo.veiculo_carga;
                envioMovel.Veiculo.Caracteristicas.Carroceria = result.veiculo.carroceria_codigo;
                envioMovel.Veiculo.Caracteristicas.Categoria = result.veiculo.categoria_codigo;
                envioMovel.Veiculo.Caracteristicas.Cilindradas = (int)result.veiculo.veiculo_cilindrada;
                envioMovel.Veiculo.Caracteristicas.CMT = (float)result.veiculo.veiculo_cmt;
                envioMovel.Veiculo.Caracteristicas.Combustivel = result.veiculo.combustivel_codigo;
                envioMovel.Veiculo.Caracteristicas.Cor = result.veiculo.cor_codigo;
                envioMovel.Veiculo.Caracteristicas.Especie = result.veiculo.especie_codigo;
                envioMovel.Veiculo.Caracteristicas.MarcaModelo = result.veiculo.marcaModelo_codigo;
                envioMovel.Veiculo.Caracteristicas.Passageiros = (int)result.veiculo.veiculo_passageiros;
                envioMovel.Veiculo.Caracteristicas.Potencia = (int)result.veiculo.veiculo_potenca;
                envioMovel.Veiculo.Caracteristicas.PTB = (float)result.veiculo.veiculo_pdt;
                envioMovel.Veiculo.Caracteristicas.Tipo = result.veiculo.tipoveiculo_codigo;

                // Transferencia 

                envioMovel.Transferencia = new TransferenciaEstadual();

                // The blank fields and the optional seal are always sent as empty strings. A
                // missing seal is sent as "N/I" instead of null.
                envioMovel.Transferencia.BlankDianteiro = "";
                envioMovel.Transferencia.BlankOpcional = "";
                envioMovel.Transferencia.BlankTraseiro = "";
                envioMovel.Transferencia.Lacre = result.laudo.laudo_lacre == null ? "N/I" : result.laudo.laudo_lacre;
                envioMovel.Transferencia.LacreOpcional = "";
                // The destination municipality is copied as stored. It is not compared with the
                // origin municipality here.
                envioMovel.Transferencia.MunicipioDestino = result.veiculo.Municipio_Destino_Codigo;


                // Fotos

                for (int i = 0; i < result.imagens.Count(); i++)
                {
                    switch (result.imagens[i].imagemVistoria_tipo)
                    {
                        case "FRO":
                            // The bytes are compressed with 18 as the second argument, and the MD5
                            // is taken from the compressed bytes, so the hash matches the payload
                            // actually sent. The same applies to the other six photo types that
                            // carry bytes.
                            envioMovel.Fotos.Dianteira = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.DianteiraMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Dianteira);
                            break;
                        case "DIA":
                            envioMovel.Fotos.Dianteira = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.DianteiraMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Dianteira);
                            break;
                        case "TRA":
                            envioMovel.Fotos.Traseira = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.TraseiraMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Traseira);
                            break;
                        case "HOD":
                            envioMovel.Fotos.Hodometro = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18); 
                            envioMovel.Fotos.HodometroMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Hodometro);
                            break;
                        case "LAC":
                            envioMovel.Fotos.Lacre = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.LacreMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Lacre);
                            break;
                        case "CHA":
                            envioMovel.Fotos.Chassi = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.ChassiMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Chassi);
                            break;
                        case "MOT":
                            envioMovel.Fotos.Motor = ECVMAXWS_UTIL.Imagem.CompressImage(result.imagens[i].imagemVistoria_imagem, 18);
                            envioMovel.Fotos.MotorMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(envioMovel.Fotos.Motor);
                            break;
                        case "ETI":
                            // From here on, only a hash of the stored original bytes is sent, with
                            // no image bytes and no compression. This means these hashes describe
                            // uncompressed data, unlike the seven photo types above.
                            envioMovel.Fotos.EtiquetaMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "PAN":
                            envioMovel.Fotos.PanoramicaMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "CRV":
                            envioMovel.Fotos.DocumentoMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "DOC":
                            envioMovel.Fotos.DocumentoMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "CNH":
                            envioMovel.Fotos.CNHMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "HAB":
                            envioMovel.Fotos.CNHMd5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX1":
                            envioMovel.Fotos.Extra01Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX2":
                            envioMovel.Fotos.Extra02Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX3":
                            envioMovel.Fotos.Extra03Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX4":
                            envioMovel.Fotos.Extra04Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX5":
                            envioMovel.Fotos.Extra05Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX6":
                            envioMovel.Fotos.Extra06Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX7":
                            envioMovel.Fotos.Extra07Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX8":
                            envioMovel.Fotos.Extra08Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "EX9":
                            envioMovel.Fotos.Extra09Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E10":
                            envioMovel.Fotos.Extra10Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E11":
                            envioMovel.Fotos.Extra11Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E12":
                            envioMovel.Fotos.Extra12Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E13":
                            envioMovel.Fotos.Extra13Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E14":
                            envioMovel.Fotos.Extra14Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        case "E15":
                            envioMovel.Fotos.Extra15Md5 = ECVMAXWS_UTIL.Imagem.GetMD5FromByteArray(result.imagens[i].imagemVistoria_imagem);
                            break;
                        default:
                            break;
                    }
                }

                // Reads the checklist from the table named "TBL". If that table is missing, Tables
                // returns null and the access throws into the catch. Each row becomes one Condicao
                // in row order.
                for (int i = 0; i < result.resultado.dsCheckList.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.PRODESP.Condicao cond = new LANREDOR.PRODESP.Condicao();

                    // Convert.ToInt64 throws on DBNull, so a row with an empty group or item code
                    // aborts the whole send.
                    cond.CodigoGrupo = Convert.ToInt64(result.resultado.dsCheckList.Tables["TBL"].Rows[i]["grupoitensVistoria_codigo"]);
                    cond.CodigoItem = Convert.ToInt64(result.resultado.dsCheckList.Tables["TBL"].Rows[i]["itensVistoria_codigo"]);
                    int condItem = Convert.ToInt32(result.resultado.dsCheckList.Tables["TBL"].Rows[i]["condicaoItem_codigo"]);

                    // Group 6, item 1 always gets condition 7, whatever was stored. Any other row
                    // maps a stored 0 to 1 and keeps other values. For example, (3,2,0) becomes 1,
                    // (3,2,4) stays 4 and (6,1,2) becomes 7.
                    if (cond.CodigoGrupo == 6 && cond.CodigoItem == 1)
                        cond.CodigoCondicao = 7;
                    else
                        cond.CodigoCondicao = condItem == 0 ? 1 : condItem;

                    envioMovel.Condicoes.Add(cond);
                }

                // The station is looked up by the report's localPermitido_id. A null result or a
                // non-zero codigoResultado is turned into an exception, so the caller sees the
                // station's own error text.
                LANREDOR.PostoPatio posto = PostoTO.GetPostoPatioByID(result.laudo.localPermitido_id);
                if (posto == null)
                    throw new Exception("Ocorreu um problema ao buscar dados do posto no servidor.");
                else if (posto.codigoResultado != 0)
                    throw new Exception(posto.descricaoResultado);

                // Keeps the first 10 characters and swaps the dot for a comma before parsing with
                // the current culture. For example, "-23.5505199" becomes "-23,550519", which
                // parses to -23.550519 where the comma is the decimal separator. A string shorter
                // than 10 characters throws ArgumentOutOfRangeException.
                double latPosto = Convert.ToDouble(posto.postoPatio_latitude.Substring(0, 10).Replace(".", ","));
                double lonPosto = Convert.ToDouble(posto.postoPatio_longitude.Substring(0, 10).Replace(".", ","));

                // Serialized once and reused as-is by the first send, by TrataMovelErro19 and by
                // TrataMovelErro123. TrataErro71Movel re-serializes after changing the consulta
                // number.
                string aux = Newtonsoft.Json.JsonConvert.SerializeObject(envioMovel);

                ResultadoEnvioLaudo resultadoEnvioLaudo = null;

                // The field may still hold an instance left by an earlier wrapper call on this
                // object. A new one is created only when none exists.
                if (service == null)
                    service = new ProdespMetodos();

                // Only the eight listed motives have an endpoint. Any other motive leaves
                // resultadoEnvioLaudo null, which becomes the "problem sending" exception after
                // the switch.
                switch (tipoLaudo.motivoVistoria_id)
                {
                    case 6: // MERA IDENTIFICAÇÃO
                            // If the service string deserializes to null, the erro check on the
                            // next line throws and ends in the catch. Codes 19 and 20 are retried
                            // only when isBlock is true. Code 71 gets a new consulta number and a
                            // resend. Code 123 is re-authorized with the same consulta number and
                            // resent.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMeraIdentificacao(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }
                        break;
                    case 7: // PÁTIO PRIVADO
                            // Same error routing as the identification case, sent to the
                            // private-yard endpoint. Any error a helper returns is thrown after
                            // the switch.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPrivado(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }
                        break;
                    case 8: // COMÉRCIO 
                            // Same routing for the commerce endpoint. When isBlock is false, a 19
                            // or 20 result is kept unchanged and thrown below as its bare code.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaComercio(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }
                        break;
                    case 9: // PÁTIO PÚBLICO
                        // Same routing for the public-yard endpoint.
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPublico(aux, token_empresa));
                        if (resultadoEnvioLaudo.erro != null)
                        {
                            if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                            {
                                if (true == isBlock)
                                    resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                            }
                            else if (resultadoEnvioLaudo.erro.Codigo == 71)
                            {
                                resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                            }
                            else if (resultadoEnvioLaudo.erro.Codigo == 123)
                            {
                                resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                            }
                        }
                        break;
                    case 10: // VEÍCULO PESADO
                            // Same routing for the heavy-vehicle endpoint.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaVeiculosPesados(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }
                        break;
                    case 12: // PROCEDIMENTO ADMINISTRATIVO
                            // Same routing for the administrative-procedure endpoint.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaProcedimentosAdministrativos(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }

                        break;
                    case 13: // MUNICIPIO SEM ECV 
                            // Same routing for the municipality-without-ECV endpoint.
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMunicipioSemECV(aux, token_empresa));
                            if (resultadoEnvioLaudo.erro != null)
                            {
                                if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                                {
                                    if (true == isBlock)
                                        resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 71)
                                {
                                    resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                                }
                                else if (resultadoEnvioLaudo.erro.Codigo == 123)
                                {
                                    resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                                }
                            }
                        break;
                    case 15: // VISTORIA DE PREPARAÇÃO DE LEILÃO 
                        // This is the one endpoint that also receives the station coordinates
                        // parsed above. TrataMovelErro19, TrataErro71Movel and TrataMovelErro123
                        // pass the same coordinates when they resend.
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPreparacaoLeilao(aux, token_empresa, latPosto, lonPosto));
                        if (resultadoEnvioLaudo.erro != null)
                        {
                            if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                            {
                                if (true == isBlock)
                                    resultadoEnvioLaudo = TrataMovelErro19(token_empresa, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id);
                            }
                            else if (resultadoEnvioLaudo.erro.Codigo == 71)
                            {
                                resultadoEnvioLaudo = TrataErro71Movel(envioMovel, token_empresa, latPosto, lonPosto, posto.postoPatio_doc.ToString(), tipoLaudo.motivoVistoria_id);
                            }
                            else if (resultadoEnvioLaudo.erro.Codigo == 123)
                            {
                                resultadoEnvioLaudo = TrataMovelErro123(token_empresa, envioMovel.Vistoria.Consulta, aux, latPosto, lonPosto, tipoLaudo.motivoVistoria_id, posto.postoPatio_doc.ToString());
                            }
                        }
                        break;
                    default:
                        break;
                }

                if (resultadoEnvioLaudo == null)
                    throw new Exception("OCORREU UM PROBLEMA AO ENVIAR DADOS DO LAUDO PARA A PRODESP");

                // Any error still present after the helpers ends the method. For 19 and 20, the
                // message is only the code, so the caller's descricaoResultado reads "19" or "20".
                // Every other code uses the service's description text.
                if (resultadoEnvioLaudo.erro != null)
                {
                    if (resultadoEnvioLaudo.erro.Codigo == 19 || resultadoEnvioLaudo.erro.Codigo == 20)
                    {
                        throw new Exception(resultadoEnvioLaudo.erro.Codigo.ToString());
                    }
                    else
                    {
                        throw new Exception(resultadoEnvioLaudo.erro.Descricao);
                    }
                }

                // The first save stores the number, the status and the file returned by the send,
                // before a PDF exists. If the PDF request below fails, the report stays saved with
                // this first file.
                if (!SetLaudoAutenticadoSP(result.laudo.laudo_id, resultadoEnvioLaudo.Laudo.Numero, resultadoEnvioLaudo.Laudo.Status, resultadoEnvioLaudo.Laudo.Arquivo, result.laudo.usuario_idVistoriador))
                    throw new Exception("OCORREU UM PROBLEMA AO SETAR O LAUDO COMO AUTENTICADO NO SERVIDOR.");

                // Requests the PDF with the new report number, the inspector's CPF and the
                // signature chosen earlier, either the Base64 face image or the stored signature
                // string.
                EmitirLaudoVistoriaMovelResult resultadoEmitirLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<EmitirLaudoVistoriaMovelResult>(service.EmitirLaudoVistoriaMovel(resultadoEnvioLaudo.Laudo.Numero, envioMovel.Vistoria.Vistoriador, token_empresa, assinaturaImagem));

                if (resultadoEmitirLaudo == null)
                    throw new Exception("OCORREU UM PROBLEMA AO GERAR PDF DA VISTORIA NA PRODESP");

                if (resultadoEmitirLaudo.Erro != null)
                    throw new Exception(resultadoEmitirLaudo.Erro.Descricao);

                // Overwrites the earlier save with the decoded PDF. Invalid Base64 throws
                // FormatException and ends in the catch after the first save has already happened.
                if (!SetLaudoAutenticadoSP(result.laudo.laudo_id, resultadoEnvioLaudo.Laudo.Numero, resultadoEnvioLaudo.Laudo.Status, Convert.FromBase64String(resultadoEmitirLaudo.PDFLaudo.Arquivo), result.laudo.usuario_idVistoriador))
                    throw new Exception("OCORREU UM PROBLEMA AO SETAR O LAUDO COMO AUTENTICADO NO SERVIDOR.");

                // Decodes the same Base64 string a second time so that the returned JSON carries
                // the PDF bytes.
                result.laudo.laudo_pdf = Convert.FromBase64String(resultadoEmitirLaudo.PDFLaudo.Arquivo);

                // Clears the heavy parts so that the serialized result excludes images, videos and
                // the checklist data set. laudo_pdf is still included.
                result.imagens = null;
                result.videoVistoria = null;
                result.vistoria_video = null;
                result.resultado = null;
            }
            catch (Exception ex)
            {
                // On failure, none of the loaded report data is returned, only the -1 code and the
                // exception message.
                result = new LANREDOR.LaudoEmitido();

                result.codigoResultado = -1;
                result.descricaoResultado = ex.Message;
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Resends the same JSON up to four times and returns the first reply with no error.
        /// Otherwise it returns the last reply, which still carries its error, or null if the last
        /// reply deserialized to null. The attempts follow each other with no pause, and the
        /// counter i is not used inside the loop.
        /// </summary>
        private ResultadoEnvioLaudo TrataMovelErro19(string token_empresa, string aux, double latPosto, double lonPosto, long motivoVistoria_id)
        {
            ResultadoEnvioLaudo resultadoEnvioLaudo = null;

            try
            {
                for (int i = 4; i > 0; i--)
                {
                    switch (motivoVistoria_id)
                    {
                        case 6: // MERA IDENTIFICAÇÃO
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMeraIdentificacao(aux, token_empresa));
                            if(resultadoEnvioLaudo != null)
                                if(resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            // This break leaves only the switch, so the for loop moves on to the
                            // next attempt.
                            break;
                        case 7: // PÁTIO PRIVADO
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPrivado(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 8: // COMÉRCIO 
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaComercio(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 9: // PÁTIO PÚBLICO
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPublico(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 10: // VEÍCULO PESADO
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaVeiculosPesados(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 12: // PROCEDIMENTO ADMINISTRATIVO
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaProcedimentosAdministrativos(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 13: // MUNICIPIO SEM ECV 
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMunicipioSemECV(aux, token_empresa));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        case 15: // VISTORIA DE PREPARAÇÃO DE LEILÃO 
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPreparacaoLeilao(aux, token_empresa, latPosto, lonPosto));
                            if (resultadoEnvioLaudo != null)
                                if (resultadoEnvioLaudo.erro == null)
                                    return resultadoEnvioLaudo;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any attempt stops the retries. If an earlier attempt left a
                // reply object, its error is replaced by code -1 with the exception message.
                if (resultadoEnvioLaudo == null)
                    resultadoEnvioLaudo = new ResultadoEnvioLaudo();

                resultadoEnvioLaudo.erro = new Erro();
                resultadoEnvioLaudo.erro.Codigo = -1;
                resultadoEnvioLaudo.erro.Descricao = ex.Message;
            }

            return resultadoEnvioLaudo;
        }

        /// <summary>
        /// Handles error 71 by getting a new consulta number, authorizing it and resending once. It
        /// changes the caller's envioMovel in place, so the caller's Vistoria.Consulta also holds
        /// the new number afterwards. A second error is returned as it is, for the caller to throw.
        /// </summary>
        private ResultadoEnvioLaudo TrataErro71Movel(EnvioMovel envioMovel, string token_empresa, double latitude, double longitude, string cnpjPosto, long motivovistoria_id)
        {
            ResultadoEnvioLaudo resultadoEnvioLaudo = null;

            try
            {
                // The plate was already stripped of dashes and trimmed by the caller, so doing it
                // again changes nothing.
                envioMovel.Vistoria.Consulta = ConsultarVeiculoProdeSPMovel(envioMovel.Veiculo.Placa.Replace("-", "").Trim(), envioMovel.Veiculo.Renavam, envioMovel.Veiculo.Chassi, envioMovel.Vistoria.Vistoriador, token_empresa);

                // ConsultarVeiculoProdeSPMovel returns 0 on any failure, so every failed vehicle
                // query ends here with this fixed message, whatever the real cause was.
                if (envioMovel.Vistoria.Consulta == 0)
                    throw new Exception("A Consulta já foi utilizada em outro processo. E não foi possível realizar outra automaticamente.");

                // Authorization always uses the auction-preparation endpoint, whatever the motive.
                // A null deserialization result makes the next line throw into the catch.
                AutorizacaoVistoriaResult autorizacao = Newtonsoft.Json.JsonConvert.DeserializeObject<AutorizacaoVistoriaResult>(service.AutorizarVistoriaPreparacaoLeilao(latitude, longitude, cnpjPosto, envioMovel.Vistoria.Consulta, token_empresa));

                if (autorizacao.Erro != null)
                    throw new Exception(autorizacao.Erro.Descricao);

                // Re-serialized because the consulta number inside the payload has changed. The
                // caller's aux string still holds the old number.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(envioMovel);

                switch (motivovistoria_id)
                {
                    case 6: // MERA IDENTIFICAÇÃO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMeraIdentificacao(json, token_empresa));
                        break;
                    case 7: // PÁTIO PRIVADO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPrivado(json, token_empresa));
                        break;
                    case 8: // COMÉRCIO 
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaComercio(json, token_empresa));
                        break;
                    case 9: // PÁTIO PÚBLICO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPublico(json, token_empresa));
                        break;
                    case 10: // VEÍCULO PESADO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaVeiculosPesados(json, token_empresa));
                        break;
                    case 12: // PROCEDIMENTO ADMINISTRATIVO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaProcedimentosAdministrativos(json, token_empresa));
                        break;
                    case 13: // MUNICIPIO SEM ECV 
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMunicipioSemECV(json, token_empresa));
                        break;
                    case 15: // VISTORIA DE PREPARAÇÃO DE LEILÃO 
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPreparacaoLeilao(json, token_empresa, latitude, longitude));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure before the resend yields a fresh reply carrying only error -1 and the
                // exception message. The caller then throws that message.
                if (resultadoEnvioLaudo == null)
                    resultadoEnvioLaudo = new ResultadoEnvioLaudo();

                Erro erro = new Erro();
                erro.Codigo = -1;
                erro.Descricao = ex.Message;

                resultadoEnvioLaudo.erro = erro;
            }

            return resultadoEnvioLaudo;
        }

        /// <summary>
        /// Handles error 123 by authorizing the existing consulta number and resending the caller's
        /// JSON unchanged, once. Unlike TrataErro71Movel, it performs no new vehicle query and does
        /// not re-serialize.
        /// </summary>
        private ResultadoEnvioLaudo TrataMovelErro123(string token_empresa, long consulta, string jsonEnvio, double latPosto, double lonPosto, long motivoVistoria_id, string postoPatio_doc)
        {
            ResultadoEnvioLaudo resultadoEnvioLaudo = null;

            try
            {
                // As in TrataErro71Movel, authorization goes through the auction-preparation
                // endpoint for every motive, using the station's document and coordinates.
                AutorizacaoVistoriaResult autorizacao = Newtonsoft.Json.JsonConvert.DeserializeObject<AutorizacaoVistoriaResult>(service.AutorizarVistoriaPreparacaoLeilao(latPosto, lonPosto, postoPatio_doc, consulta, token_empresa));

                if (autorizacao.Erro != null)
                    throw new Exception(autorizacao.Erro.Descricao);

                switch (motivoVistoria_id)
                {
                    case 6: // MERA IDENTIFICAÇÃO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMeraIdentificacao(jsonEnvio, token_empresa));
                        break;
                    case 7: // PÁTIO PRIVADO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPrivado(jsonEnvio, token_empresa));
                        break;
                    case 8: // COMÉRCIO 
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaComercio(jsonEnvio, token_empresa));
                        break;
                    case 9: // PÁTIO PÚBLICO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPatioPublico(jsonEnvio, token_empresa));
                        break;
                    case 10: // VEÍCULO PESADO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaVeiculosPesados(jsonEnvio, token_empresa));
                        break;
                    case 12: // PROCEDIMENTO ADMINISTRATIVO
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaProcedimentosAdministrativos(jsonEnvio, token_empresa));
                        break;
                    case 13: // MUNICIPIO SEM ECV 
                        resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaMunicipioSemECV(jsonEnvio, token_empresa));
                        break;
                    case 15: // VISTORIA DE PREPARAÇÃO DE LEILÃO 
                            resultadoEnvioLaudo = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaPreparacaoLeilao(jsonEnvio, token_empresa, latPosto, lonPosto));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including an authorization error turned into one above, becomes
                // error -1 with its message.
                if (resultadoEnvioLaudo == null)
                    resultadoEnvioLaudo = new ResultadoEnvioLaudo();

                resultadoEnvioLaudo.erro = new Erro();
                resultadoEnvioLaudo.erro.Codigo = -1;
                resultadoEnvioLaudo.erro.Descricao = ex.Message;
            }

            return resultadoEnvioLaudo;
        }

        /// <summary>
        /// Returns the consulta code from a fresh vehicle query, or 0 when the reply is null,
        /// carries an error, or anything throws. Callers treat 0 as failure.
        /// </summary>
        private long ConsultarVeiculoProdeSPMovel(String placa, long renavam, String chassi, String cpfvistoriador, string token_empresa)
        {
            long result = 0;

            try
            {
                if (service == null)
                    service = new ProdespMetodos();

                ConsultaProdesp resultado = Newtonsoft.Json.JsonConvert.DeserializeObject<ConsultaProdesp>(service.MovelConsultarVeiculo(placa, renavam, chassi, cpfvistoriador, token_empresa));

                if (resultado == null)
                    throw new Exception("OCORREU UM PROBLEMA AO CONSULTAR VEÍCULO NA PRODESP.");

                if (resultado.Erro != null)
                    throw new Exception(resultado.Erro.Descricao);

                // A reply with neither Erro nor Consulta throws a NullReferenceException here,
                // which also ends as 0.
                result = resultado.Consulta.Codigo;
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Returns the data layer's own boolean. Any exception becomes false, which the caller
        /// turns into its "problem marking as authenticated" exception.
        /// </summary>
        private bool SetLaudoAutenticadoSP(long laudo_id, String numerolaudo, String laudo_status, byte[] pdf, long usuario_idVistoriador)
        {
            bool result = true;

            TELRERA.LAUDO.LaudoTO laudoTO = new TELRERA.LAUDO.LaudoTO();

            try
            {
                result = laudoTO.SetLaudoSPAutenticado(laudo_id, numerolaudo, laudo_status, pdf, usuario_idVistoriador);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns true only when a municipality is found and its UF is anything other than "SP".
        /// For example, "RJ" gives true and "SP" gives false. If the general lookup finds nothing,
        /// it tries the SP-specific lookup. A null after both lookups throws and yields false.
        /// </summary>
        private bool VerificaInterEstadual(long municipio_codigo)
        {
            bool result = false;

            try
            {
                TELRERA.MUNICIPIO.Municipio municipioTO = new TELRERA.MUNICIPIO.Municipio();

                LANREDOR.Municipio municipio;

                municipio = municipioTO.getMunicipioByCodigo(municipio_codigo);

                if (municipio == null)
                    municipio = municipioTO.GetMunicipioByCodigoSP(municipio_codigo);

                if (municipio.Municipio_UF != "SP")
                    result = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
