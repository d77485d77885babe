/*
 * Wraps TELROZO.ProdespMetodos calls for vehicle queries, inspection-report submissions and
 * lookup-table listings. The wrappers return the service's raw response text, or null when the
 * call throws. The main path, EnviaVistoriaDetranSaoPauloFixa, loads a stored report by id through
 * the TELRERA data classes, maps it into an EnvioFixa object and serializes it to JSON. It then
 * picks the send method from the inspection motive and from whether the destination municipality
 * is outside SP, and records the returned number, status and PDF. The service field is shared:
 * pass-through methods replace it on every call, while the send path and ConsultarVeiculoProdesp
 * reuse it or create it when null.
 */
using LANREDOR;
using LANREDOR.PRODESP;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ECVMAXWS_UTIL;

namespace SELSATOR.PRODESP.VISTORIA_FIXA
{
	/// <summary>
	/// Holds no state other than the service field; every public method either forwards one call to
	/// it or builds and sends a complete report.
	/// </summary>
	public class VistoriaFixa
	{
		/// <summary>
		/// Null until a method creates it. Pass-through methods always assign a new instance, while
		/// EnviaVistoriaDetranSaoPauloFixa and ConsultarVeiculoProdesp create one only if it is
		/// still null, so they may reuse an instance left by an earlier call on this object.
		/// </summary>
		private TELROZO.ProdespMetodos service = null;
		/// <summary>
		/// Forwards the query unchanged and returns the response text. Any exception is caught and
		/// turned into a null return, so callers must treat null, not an empty string, as the
		/// failure signal.
		/// </summary>
		public string ConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ConsultarVeiculo(placa, renavam, chassi, vistoriadorCPF, empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		/// <summary>
		/// Same pattern as ConsultarVeiculo: token first, then the JSON payload, and null on any
		/// exception.
		/// </summary>
		public string EnviarVistoriaTransferenciaEstadual(string empresa_token, string json)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.EnviarVistoriaTransferenciaEstadual(empresa_token, json);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string EnviarVistoriaTransferenciaInterestadual(string empresa_token, string json)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.EnviarVistoriaTransferenciaInterestadual(empresa_token, json);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		/// <summary>
		/// Unlike the other send wrappers, this one passes the JSON first and the token second to
		/// the service method.
		/// </summary>
		public string EnviarVistoriaMeraIdentificacao(string empresa_token, string json)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.EnviarVistoriaMeraIdentificacao(json, empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		/// <summary>
		/// Always returns a serialized LaudoEmitido. On success, laudo_pdf is set and the image,
		/// video and result fields are cleared. On any failure, codigoResultado is -1 and
		/// descricaoResultado holds the exception message. If the report itself could not be
		/// loaded, a new empty LaudoEmitido carries the error.
		/// </summary>
		public string EnviaVistoriaDetranSaoPauloFixa(long laudoSelecionado_id, string token_empresa)
		{
			// Set by VerificaInterEstadual; it decides both which transfer block is filled and
			// which send endpoint is called for motives 1 and 2.
			bool isInterEstadual = false;
			LaudoEmitido lMobile = null;
			TELRERA.TIPO_LAUDO.TipoLaudo tlDAO = new TELRERA.TIPO_LAUDO.TipoLaudo();
			TELRERA.LAUDO.LaudoTO LMOBDAO = new TELRERA.LAUDO.LaudoTO();
			TELRERA.USUARIO.Usuario uDAO = new TELRERA.USUARIO.Usuario();
			TELRERA.PROPRIETARIO.Proprietario pDAO = new TELRERA.PROPRIETARIO.Proprietario();
			try
			{
				EnvioFixa PRODESP = new EnvioFixa();
				lMobile = LMOBDAO.getlaudoTOByid(laudoSelecionado_id);
				// The motive comes from the first service of the work order only; an empty
				// servicos list throws here and ends in the error result.
				TipoVistoriaTO tvTO = tlDAO.GetTipoLaudoTOById(lMobile.ordemServico.servicos[0].tipoVistoriaTO_id);
				// Checks the destination municipality, not the registration municipality
				// (Municipio_Codigo) that is sent in the vehicle block.
				isInterEstadual = VerificaInterEstadual(lMobile.veiculo.Municipio_Destino_Codigo);

				// These four objects are created up front so the assignments and image loops can
				// write into them directly. The transfer-specific blocks stay null unless the
				// motive switch creates one.
				PRODESP.Vistoria = new LANREDOR.PRODESP.Vistoria();
				PRODESP.Condicoes = new List<Condicao>();
				PRODESP.Fotos = new Fotos();
				PRODESP.Veiculo = new LANREDOR.PRODESP.Veiculo();

				// Copied as stored. Vistoria.Consulta may be replaced later by the retry on
				// service error 71.
				PRODESP.NumeroLaudo = lMobile.laudo.laudo_numeroSISCSV;
				PRODESP.Vistoria.Consulta = lMobile.veiculo.veiculo_CodConsultaBIN;
				PRODESP.Vistoria.DataVistoria = lMobile.laudo.laudo_dataCadastro;
				PRODESP.Vistoria.Kilometragem = lMobile.veiculo.veiculo_km;
				// Only ever sets true; when dificelAcesso is false, the property keeps whatever
				// default it has.
				if (lMobile.dadosColetados.dificelAcesso) PRODESP.Vistoria.NumeracaoInacessivel = true;
				PRODESP.Vistoria.Observacoes = lMobile.laudo.laudo_observacao;
				LANREDOR.Usuario usuario = uDAO.getUsuarioById(lMobile.laudo.usuario_idVistoriador);
				// The inspector is identified by the CPF of the user stored as the report's
				// inspector, converted to text.
				PRODESP.Vistoria.Vistoriador = usuario.usuario_cpf.ToString();

				PRODESP.Veiculo.Motor = lMobile.laudo.laudo_motorColetado;
				PRODESP.Veiculo.Municipio = lMobile.veiculo.Municipio_Codigo;
				// Hyphens are removed and surrounding spaces trimmed; for example, "ABC-1234 "
				// becomes "ABC1234".
				PRODESP.Veiculo.Placa = lMobile.veiculo.veiculo_placa.Replace("-", "").Trim();
				PRODESP.Veiculo.Proprietario = new LANREDOR.PRODESP.Proprietario();
				// The owner is loaded by the report's proprietario_id; a null result makes the
				// document access below throw, which ends in the error result.
				LANREDOR.Proprietario novoDono = pDAO.getProprietarioById(lMobile.laudo.proprietario_id);
				// Left-pads the owner document to 14 characters by prefixing 14 zeros and keeping
				// the last 14. For example, 12345678901 becomes "00012345678901". A longer value
				// keeps only its last 14 characters.
				string documentoProprietario = String.Concat("00000000000000", novoDono.proprietario_doc.ToString());
				PRODESP.Veiculo.Proprietario.CPFCNPJ = documentoProprietario.Substring(documentoProprietario.Length - 14);
				PRODESP.Veiculo.Proprietario.Nome = novoDono.proprietario_nomeRazao;
				PRODESP.Veiculo.Renavam = lMobile.veiculo.veiculo_renavam;
				PRODESP.Veiculo.Chassi = lMobile.laudo.laudo_chassiColetado;
				PRODESP.Veiculo.Caracteristicas = new Caracteristicas();
				// The explicit casts convert the stored values to the int and float types of the
				// Caracteristicas fields.
				PRODESP.Veiculo.Caracteristicas.AnoFabricacao = (int)lMobile.veiculo.veiculo_anoFabricacao;
				PRODESP.Veiculo.Caracteristicas.AnoModelo = (int)lMobile.veiculo.veiculo_anoModelo;
				PRODESP.Veiculo.Caracteristicas.CapCarga = (float)lMobile.veiculo.veiculo_carga;
				PRODESP.Veiculo.Caracteristicas.Carroceria = lMobile.veiculo.carroceria_codigo;
				PRODESP.Veiculo.Caracteristicas.Categoria = lMobile.veiculo.categoria_codigo;
				PRODESP.Veiculo.Caracteristicas.Cilindradas = (int)lMobile.veiculo.veiculo_cilindrada;
				PRODESP.Veiculo.Caracteristicas.CMT = (float)lMobile.veiculo.veiculo_cmt;
				PRODESP.Veiculo.Caracteristicas.Combustivel = lMobile.veiculo.combustivel_codigo;
				PRODESP.Veiculo.Caracteristicas.Cor = lMobile.veiculo.cor_codigo;
				PRODESP.Veiculo.Caracteristicas.Especie = lMobile.veiculo.especie_codigo;
				PRODESP.Veiculo.Caracteristicas.MarcaModelo = lMobile.veiculo.marcaModelo_codigo;
				PRODESP.Veiculo.Caracteristicas.Passageiros = (int)lMobile.veiculo.veiculo_passageiros;
				PRODESP.Veiculo.Caracteristicas.Potencia = (int)lMobile.veiculo.veiculo_potenca;
				PRODESP.Veiculo.Caracteristicas.PTB = (float)lMobile.veiculo.veiculo_pdt;
				PRODESP.Veiculo.Caracteristicas.Tipo = lMobile.veiculo.tipoveiculo_codigo;

				// Adds the block for the inspection motive. Motives 1 and 2 end the same way:
				// estadual when the destination is in SP, interestadual otherwise. Motive 4 fills
				// TransferenciaMera, motive 14 adds nothing, motive 17 fills InfracaoTransito, and
				// any other id leaves every block null.
				switch (tvTO.motivoVistoria_id)
				{
					case 1:
						if (!isInterEstadual)
						{
                            // Blank and optional-seal fields are sent as empty strings rather than
                            // null; only the seal itself and the destination come from the report.
                            PRODESP.TransferenciaEstadual = new TransferenciaEstadual();
							PRODESP.TransferenciaEstadual.BlankDianteiro = "";
							PRODESP.TransferenciaEstadual.BlankOpcional = "";
							PRODESP.TransferenciaEstadual.BlankTraseiro = "";
                            PRODESP.TransferenciaEstadual.Lacre = lMobile.laudo.laudo_lacre;
							PRODESP.TransferenciaEstadual.LacreOpcional = "";
                            PRODESP.TransferenciaEstadual.MunicipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
						}
						else
						{
							// The interestadual block carries only the destination municipality.
							PRODESP.TransferenciaInterestadual = new TransferenciaInterestadual();
                            PRODESP.TransferenciaInterestadual.MunicipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
						}
                        break;
					case 2:
                        if (isInterEstadual)
                        {
                            PRODESP.TransferenciaInterestadual = new TransferenciaInterestadual();
                            PRODESP.TransferenciaInterestadual.MunicipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
                        }
                        else
                        {
                            PRODESP.TransferenciaEstadual = new TransferenciaEstadual();
                            PRODESP.TransferenciaEstadual.BlankDianteiro = "";
                            PRODESP.TransferenciaEstadual.BlankOpcional = "";
                            PRODESP.TransferenciaEstadual.BlankTraseiro = "";
                            PRODESP.TransferenciaEstadual.Lacre = lMobile.laudo.laudo_lacre;
                            PRODESP.TransferenciaEstadual.LacreOpcional = "";
                            PRODESP.TransferenciaEstadual.MunicipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
                        }
						break;
					case 4:
						PRODESP.TransferenciaMera = new TransferenciaMera();
						PRODESP.TransferenciaMera.BlankDianteiro = "";
						PRODESP.TransferenciaMera.BlankOpcional = "";
						PRODESP.TransferenciaMera.BlankTraseiro = "";
                        PRODESP.TransferenciaMera.Lacre = lMobile.laudo.laudo_lacre;
						PRODESP.TransferenciaMera.LacreOpcional = "";
                        PRODESP.TransferenciaMera.MunicipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
                        break;
					case 14:
                        break;
					case 17:
						// InfracaoTransito sets the destination through the lower-case
						// municipioDestino and also sets MunicipioDestinoSpecified to true, which
						// none of the other blocks do.
						PRODESP.InfracaoTransito = new InfracaoTransitoProdesp();
                        PRODESP.InfracaoTransito.BlankDianteiro = "";
                        PRODESP.InfracaoTransito.Lacre = lMobile.laudo.laudo_lacre;
                        PRODESP.InfracaoTransito.LacreOpcional = "";
                        PRODESP.InfracaoTransito.BlankDianteiro = "";
                        PRODESP.InfracaoTransito.BlankTraseiro = "";
                        PRODESP.InfracaoTransito.BlankOpcional = "";
                        PRODESP.InfracaoTransito.MunicipioDestinoSpecified = true;
						PRODESP.InfracaoTransito.municipioDestino = lMobile.veiculo.Municipio_Destino_Codigo;
                        break;
				}
				// Photos are mapped only for motives 1, 2 and 4; any other motive sends Fotos
				// empty. Each image is matched by its type code, unknown codes are skipped, and if
				// two images share a code, the later one in the list overwrites the earlier.
				switch (tvTO.motivoVistoria_id)
				{
					case 1:
					case 2:
						for (int i = 0; i < lMobile.imagens.Count; i++)
						{
							switch (lMobile.imagens[i].imagemVistoria_tipo)
							{
								// FRO and DIA both fill the front photo, just as CRV/DOC and
								// HAB/CNH share a target further down.
								case "FRO":
								case "DIA":
                                    // The six main photos (front, rear, odometer, seal, chassis,
                                    // engine) are compressed with CompressImage at 18, and the MD5
                                    // is taken of the compressed bytes, so each hash matches the
                                    // payload sent. Every other type sets only an MD5 of the
                                    // original bytes.
                                    PRODESP.Fotos.Dianteira = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.DianteiraMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Dianteira);
									break;
								case "TRA":
                                    PRODESP.Fotos.Traseira = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.TraseiraMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Traseira);
									break;
								case "HOD":
                                    PRODESP.Fotos.Hodometro = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.HodometroMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Hodometro);
									break;
								case "LAC":
                                    PRODESP.Fotos.Lacre = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.LacreMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Lacre);
									break;
								case "CHA":
                                    PRODESP.Fotos.Chassi = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.ChassiMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Chassi);
									break;
								case "MOT":
                                    PRODESP.Fotos.Motor = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.MotorMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Motor);
									break;
								case "ETI":
                                    PRODESP.Fotos.EtiquetaMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "PAN":
                                    PRODESP.Fotos.PanoramicaMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "CRV":
								case "DOC":
                                    PRODESP.Fotos.DocumentoMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "HAB":
								case "CNH":
                                    PRODESP.Fotos.CNHMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX1":
                                    PRODESP.Fotos.Extra01Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX2":
                                    PRODESP.Fotos.Extra02Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX3":
                                    PRODESP.Fotos.Extra03Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX4":
                                    PRODESP.Fotos.Extra04Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX5":
                                    PRODESP.Fotos.Extra05Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX6":
                                    PRODESP.Fotos.Extra06Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX7":
                                    PRODESP.Fotos.Extra07Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX8":
                                    PRODESP.Fotos.Extra08Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX9":
                                    PRODESP.Fotos.Extra09Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E10":
                                    PRODESP.Fotos.Extra10Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E11":
                                    PRODESP.Fotos.Extra11Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E12":
                                    PRODESP.Fotos.Extra12Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E13":
                                    PRODESP.Fotos.Extra13Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E14":
                                    PRODESP.Fotos.Extra14Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E15":
                                    PRODESP.Fotos.Extra15Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
							}
						}
						break;
					// The motive-4 mapping differs from motives 1 and 2: DIA, DOC, CNH and ETI are
					// not recognized, and CRV sends the stored hash instead of hashing the bytes.
					case 4:
						for (int i = 0; i < lMobile.imagens.Count; i++)
						{
							switch (lMobile.imagens[i].imagemVistoria_tipo)
							{
								case "FRO":
                                    PRODESP.Fotos.Dianteira = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.DianteiraMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Dianteira);
									break;
								case "TRA":
                                    PRODESP.Fotos.Traseira = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.TraseiraMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Traseira);
									break;
								case "HOD":
                                    PRODESP.Fotos.Hodometro = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.HodometroMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Hodometro);
									break;
								case "LAC":
                                    PRODESP.Fotos.Lacre = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.LacreMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Lacre);
									break;
								case "CHA":
                                    PRODESP.Fotos.Chassi = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.ChassiMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Chassi);
									break;
								case "MOT":
                                    PRODESP.Fotos.Motor = Imagem.CompressImage(lMobile.imagens[i].imagemVistoria_imagem, 18);
                                    PRODESP.Fotos.MotorMd5 = Imagem.GetMD5FromByteArray(PRODESP.Fotos.Motor);
									break;
								case "PAN":
                                    PRODESP.Fotos.PanoramicaMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "CRV":
                                    // Uses imagemVistoria_md5 as stored with the image; no hash is
                                    // computed here.
                                    PRODESP.Fotos.DocumentoMd5 = lMobile.imagens[i].imagemVistoria_md5;
									break;
								case "HAB":
                                    PRODESP.Fotos.CNHMd5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX1":
                                    PRODESP.Fotos.Extra01Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX2":
                                    PRODESP.Fotos.Extra02Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX3":
                                    PRODESP.Fotos.Extra03Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX4":
                                    PRODESP.Fotos.Extra04Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX5":
                                    PRODESP.Fotos.Extra05Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX6":
                                    PRODESP.Fotos.Extra06Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX7":
                                    PRODESP.Fotos.Extra07Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX8":
                                    PRODESP.Fotos.Extra08Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "EX9":
                                    PRODESP.Fotos.Extra09Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E10":
                                    PRODESP.Fotos.Extra10Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E11":
                                    PRODESP.Fotos.Extra11Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E12":
                                    PRODESP.Fotos.Extra12Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E13":
                                    PRODESP.Fotos.Extra13Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E14":
                                    PRODESP.Fotos.Extra14Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
								case "E15":
                                    PRODESP.Fotos.Extra15Md5 = Imagem.GetMD5FromByteArray(lMobile.imagens[i].imagemVistoria_imagem);
									break;
							}
						}
						break;
				}
				// Each row of table TBL in the checklist dataset becomes one Condicao with its
				// group, item and condition codes. A missing table or column throws and ends in
				// the error result.
				for (int i = 0; i < lMobile.resultado.dsCheckList.Tables["TBL"].Rows.Count; i++)
				{
					Condicao item = new Condicao();
					item.CodigoGrupo = Convert.ToInt64(lMobile.resultado.dsCheckList.Tables["TBL"].Rows[i]["grupoitensVistoria_codigo"]);
					item.CodigoItem = Convert.ToInt64(lMobile.resultado.dsCheckList.Tables["TBL"].Rows[i]["itensVistoria_codigo"]);
					int condicao = Convert.ToInt32(lMobile.resultado.dsCheckList.Tables["TBL"].Rows[i]["condicaoItem_codigo"]);
					// Group 6 item 1 is always sent with condition 7, whatever was recorded. For
					// every other item, a recorded 0 becomes 1 and any other code passes through;
					// for example, 0 becomes 1 and 3 stays 3.
					if (item.CodigoGrupo == 6 && item.CodigoItem == 1) item.CodigoCondicao = 7;
					else item.CodigoCondicao = condicao == 0 ? 1 : condicao;
					PRODESP.Condicoes.Add(item);
				}
				// The JSON is a snapshot of the object at this point, which is why the retry path
				// has to serialize again after changing Consulta.
				string json = JsonConvert.SerializeObject(PRODESP);
				ResultadoEnvioLaudo resultadoEnvio = null;
				// Reuses an instance left by an earlier call on this object, if there is one.
				if (service == null) service = new TELROZO.ProdespMetodos();

				// Only motives 1, 2 and 4 are sent. Any other id, including 14 and 17 mapped
				// above, leaves resultadoEnvio null, which the check after this switch turns into
				// the generic send error.
				switch (tvTO.motivoVistoria_id)
				{
					case 1:
						if (isInterEstadual) resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaInterestadual(token_empresa, json));
						else
						{
							resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaEstadual(token_empresa, json));
							// Only the estadual motive-1 send has a retry. On error code 71, the
							// vehicle is queried again, the new query code replaces
							// Vistoria.Consulta, and the payload is re-serialized and sent once
							// more. The second response replaces the first, and there is no
							// further retry.
							if (resultadoEnvio.erro != null)
							{
								if (resultadoEnvio.erro.Codigo == 71)
								{
									// If the query fails, ConsultarVeiculoProdesp returns 0, and
									// that 0 becomes Consulta in the resent payload.
									PRODESP.Vistoria.Consulta = ConsultarVeiculoProdesp(PRODESP.Veiculo.Placa.Replace("-","").Trim(), PRODESP.Veiculo.Renavam, PRODESP.Veiculo.Chassi, PRODESP.Vistoria.Vistoriador, token_empresa);
									json = JsonConvert.SerializeObject(PRODESP);
									resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaEstadual(token_empresa, json));
								}
							}
						}
						break;
					case 2:
						if (isInterEstadual) resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaInterestadual(token_empresa, json));
						else resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaEstadual(token_empresa, json));
						break;
					case 4:
						resultadoEnvio = JsonConvert.DeserializeObject<ResultadoEnvioLaudo>(service.EnviarVistoriaTransferenciaMera(token_empresa, json));
						break;
				}
				// The checks run in order: a null response, then a service error description, then
				// the local persistence step. All must pass before the returned object is updated.
				if (resultadoEnvio == null) throw new Exception("OCORREU UM PROBLEMA AO ENVIAR DADOS DO LAUDO PARA A PRODESP");
				if (resultadoEnvio.erro != null) throw new Exception(resultadoEnvio.erro.Descricao);
				// Persists the returned number, status and PDF for this report and inspector. A
				// false return, including one caused by an exception inside, raises an error after
				// the service has already accepted the report.
				if (!SetLaudoAutenticadoSP(lMobile.laudo.laudo_id, resultadoEnvio.Laudo.Numero, resultadoEnvio.Laudo.Status, resultadoEnvio.Laudo.Arquivo, lMobile.laudo.usuario_idVistoriador))
						throw new Exception("OCORREU UM PROBLEMA AO SETAR O LAUDO COMO AUTENTICADO NO SERVIDOR.");
				// The PDF is placed in the returned object, and the images, video and checklist
				// results are cleared, which keeps them out of the serialized response.
				lMobile.laudo.laudo_pdf = resultadoEnvio.Laudo.Arquivo;
				lMobile.imagens = null;
                lMobile.videoVistoria = null;
                lMobile.vistoria_video = null;
                lMobile.resultado = null;
			}
			catch (Exception erro)
			{
				// A failure before the report loaded leaves lMobile null, so a new LaudoEmitido is
				// created to carry the error code and message.
				if (lMobile == null)
				{
					lMobile = new LaudoEmitido();
				}
				lMobile.codigoResultado = -1;
				lMobile.descricaoResultado = erro.Message;
			}
			return JsonConvert.SerializeObject(lMobile);
		}
		/// <summary>
		/// Returns the data layer's result, or false if that call throws.
		/// </summary>
		private bool SetLaudoAutenticadoSP(long laudo_id, string numerolaudo, string laudo_status, byte[] pdf, long usuario_idVistoriador)
		{
			bool resultado = true;
			TELRERA.LAUDO.LaudoTO LMOBDAO = new TELRERA.LAUDO.LaudoTO();
			try
			{
				resultado = LMOBDAO.SetLaudoSPAutenticado(laudo_id, numerolaudo, laudo_status, pdf, usuario_idVistoriador);
			}
			catch (Exception)
			{
				resultado = false;
			}
			return resultado;
		}

		/// <summary>
		/// Returns true only when the municipality is found and its UF is not "SP". The general
		/// lookup runs first, and GetMunicipioByCodigoSP runs only when it returns null. If both
		/// miss, the null dereference is caught and the result is false, the same as an SP
		/// destination.
		/// </summary>
		private bool VerificaInterEstadual(long municipio_codigo)
		{
			bool resultado = false;
			try
			{
				TELRERA.MUNICIPIO.Municipio municipioDAO = new TELRERA.MUNICIPIO.Municipio();
				LANREDOR.Municipio m = municipioDAO.getMunicipioByCodigo(municipio_codigo);
				if (m == null) m = municipioDAO.GetMunicipioByCodigoSP(municipio_codigo);
				if (m.Municipio_UF != "SP") resultado = true;
			}
			catch (Exception)
			{
				resultado = false;
			}
			return resultado;
		}
		/// <summary>
		/// Queries the vehicle and returns Consulta.Codigo from the parsed response. A null parse,
		/// a service error or any exception yields 0 instead, so the caller cannot tell these
		/// failures apart.
		/// </summary>
		private long ConsultarVeiculoProdesp(string placa, long renavam, string chassi, string cpfvistoriador, string token_empresa)
		{
			long resultado = 0;
			try
			{
				if (service == null) service = new TELROZO.ProdespMetodos();
				ConsultaProdesp cp = JsonConvert.DeserializeObject<ConsultaProdesp>(service.ConsultarVeiculo(placa, renavam, chassi, cpfvistoriador, token_empresa));
				if (cp == null) throw new Exception("OCORREU UM PROBLEMA AO CONSULTAR VEÍCULO NA PRODESP.");
				if (cp.Erro != null) throw new Exception(cp.Erro.Descricao);
				resultado = cp.Consulta.Codigo;
			}
			catch (Exception)
			{
				resultado = 0;
			}
			return resultado;
		}
		/// <summary>
		/// Token first, then JSON, like the transfer senders; the response is returned raw, or null
		/// on any exception.
		/// </summary>
		public string EnviarRetificacaoVistoria(string empresa_token, string json)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.EnviarRetificacaoVistoria(empresa_token, json);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		/// <summary>
		/// The list methods from here on share one pattern: a new service instance per call, the
		/// token as the only argument, the raw response returned, and null on any exception.
		/// </summary>
		public string ListarCarroceria(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarCarroceria(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarCategoria(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarCategoria(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarCombustivel(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarCombustivel(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarCor(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarCor(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarEspecie(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarEspecie(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarItensVistoria(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarItensVistoria(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarMarcaModelo(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarMarcaModelo(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarMunicipio(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarMunicipio(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
		public string ListarTipoVeiculo(string empresa_token)
		{
			string resultado = "";
			try
			{
				service = new TELROZO.ProdespMetodos();
				resultado = service.ListarTipoVeiculo(empresa_token);
			}
			catch (Exception er)
			{
				resultado = null;
			}
			return resultado;
		}
	}
}
