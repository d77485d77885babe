/*
 * Authenticates inspection reports (laudos) from two sources, SISCSV and TO, and reports results
 * to external DENATRAN and DETRAN TO services, always answering callers with JSON. getAutenticacao
 * merges both sources' pending reports for a company and records the client IP.
 * AutenticaLaudoSISECVMobile registers a SISCSV report with DENATRAN, retrying once after a BIN
 * vehicle lookup when one of six listed result codes comes back. AutenticaLaudoTOMobile informs
 * the TO result, verifies it against DETRAN, marks the report authenticated and builds its PDF.
 * Failures are caught and returned as codigoResultado -1 with the exception message, never thrown
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SELSATOR.DETRANTO;
using TELRERA.CAMERAS;
using TELRERA.LAUDO;
using LANREDOR;
using LANREDOR.DETRANTO;
using ECVMAXWS_INTEGRACAO.DENATRAN;
using ECVMAXWS_PRINT;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;

namespace SELSATOR.AUTENTICACAO
{
    public class Autenticacao
    {
        /// <summary>
        /// Only AutenticaLaudoSISECVMobile assigns this, so GetCodigoConsultaBIN relies on that
        /// method having set it first.
        /// </summary>
        private ServiceDENATRAN service = null;
        private LaudoSISCSV objSISCSV;
        /// <summary>
        /// Shared between calls: AutenticaLaudoTOMobile reuses an existing instance, while
        /// getAutenticacao and SetLaudoAutenticadoTO replace it.
        /// </summary>
        private LaudoTO objTO;
        private TELRERA.EMPRESA.Empresa objEmpresa;
        private TELRERA.USUARIO.Usuario objUsuario;
        private Cameras objCameras;
        private TELRERA.VEICULO.Veiculo objVeiculo;

        public string getAutenticacao(Int64 empresa_id, string ipClient)
        {
            string retorno = "";
            object laudos;
            try
            {
                objSISCSV = new LaudoSISCSV();
                objTO = new LaudoTO();
                // Either source may return null; that source is then skipped rather than failing
                // the whole list.
                List<LaudoEmitido> listaSISCSV = objSISCSV.getAutenticacao(empresa_id);
                List<LaudoEmitido> listaTO = objTO.getAutenticacao(empresa_id);
                List<LaudoEmitido> lista = new List<LaudoEmitido>();
                if(listaSISCSV != null)
                {
                    // SISCSV entries come first, then TO entries; for example 2 and 3 entries give
                    // a 5-item list in that order.
                    for (int i = 0; i < listaSISCSV.Count; i++)
                        lista.Add(listaSISCSV[i]);
                }
                if(listaTO != null)
                {
                    for (int h = 0; h < listaTO.Count; h++)
                        lista.Add(listaTO[h]);
                }

                laudos = lista;
                retorno = JsonConvert.SerializeObject(laudos);

                // Runs after serialization, so a failure here still discards the already built
                // JSON and returns an empty string.
                objCameras = new Cameras();
                objCameras.SetIpClientEmpresa(empresa_id, ipClient);
            }
            catch (Exception)
            {
                // Any failure yields an empty string, not an empty JSON array, so callers must
                // handle both.
                retorno = "";
            }
            return retorno;
        }

        public string AutenticaLaudoSISECVMobile(Int64 laudoSISCSV_id)
        {
            LaudoEmitido lau = null;
            Empresa emp = null;
            Usuario use = null;
            try
            {
                objSISCSV = new LaudoSISCSV();
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                objUsuario = new TELRERA.USUARIO.Usuario();
                lau = objSISCSV.getLaudoSISCSVById(laudoSISCSV_id);
                emp = objEmpresa.getDadosEmpresaById(lau.laudo.empresa_id);
                use = objUsuario.getUsuarioById(lau.laudo.usuario_idVistoriador);
                service = new ServiceDENATRAN();

                // Registration is tried only when the loaded report carries result code 0.
                if (lau.codigoResultado == 0)
                    lau = service.CadastrarLaudoDENATRAN(lau);
                if (lau.codigoResultado != 0)
                {
                    // Only these six trimmed descriptions trigger the BIN lookup and a single
                    // retry; any other failure keeps its code and description.
                    if (lau.descricaoResultado.Trim() == "3061" ||
                        lau.descricaoResultado.Trim() == "3062" ||
                        lau.descricaoResultado.Trim() == "3063" ||
                        lau.descricaoResultado.Trim() == "3064" ||
                        lau.descricaoResultado.Trim() == "3065" ||
                        lau.descricaoResultado.Trim() == "3069"
                    ) 
                    {
                        lau.veiculo.veiculo_CodConsultaBIN = GetCodigoConsultaBIN(emp.empresa_codigoDenatran, use.usuario_codigoDenatran,
                            lau.veiculo.veiculo_placa.Trim().Replace("-", ""), lau.veiculo.veiculo_id);
                        // GetCodigoConsultaBIN returns 0 on every error it catches, so 0 is the
                        // failure signal here.
                        if (lau.veiculo.veiculo_CodConsultaBIN == 0)
                            throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR DADOS DO VEÍCULO NA BASE BIN.");

                        // The code is reset so the retry is judged only by the new DENATRAN
                        // answer.
                        lau.codigoResultado = 0;
                        lau = service.CadastrarLaudoDENATRAN(lau);
                    }
                }

                // Runs whatever the registration outcome; a failure here only replaces the
                // description and leaves codigoResultado as registration set it.
                InformarLaudo result = InformarResultadoLaudo(lau, emp.empresa_id, use.usuario_id, lau.laudo.laudo_id, emp.empresa_cnpj);
                if (result.codigoResultado != 0)
                {
                    lau.descricaoResultado = result.descricaoResultado;
                }

                // Persisting the authenticated state depends solely on the registration code, not
                // on the inform result above.
                if (lau.codigoResultado == 0)
                {
                    if(!SetLaudoAutenticado(lau.laudo.laudo_id, lau.laudo.laudo_numeroSISCSV, lau.laudo.laudo_pdf,
                            lau.laudo.usuario_idVistoriador, lau.laudo.laudo_status))
                    {
                        lau.descricaoResultado = "Ocorreu um problema ao atualizar dados do laudo no servidor.";
                    }

                }
            }
            catch (Exception e)
            {
                // A partly loaded report is kept, so the JSON carries its data along with code -1.
                if (lau == null)
                    lau = new LaudoEmitido();

                lau.codigoResultado = -1;
                lau.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(lau);
        }
        public string AutenticaLaudoTOMobile(Int64 laudoSISCSV_id)
        {
            LaudoEmitido lau = null;
            Empresa emp = null;
            Usuario use = null;
            try
            {
                objSISCSV = new LaudoSISCSV();
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                objUsuario = new TELRERA.USUARIO.Usuario();
                if (objTO == null)
                    objTO = new LaudoTO();
                lau = objTO.getlaudoTOByid(laudoSISCSV_id);
                emp = objEmpresa.getDadosEmpresaById(lau.laudo.empresa_id);
                use = objUsuario.getUsuarioById(lau.laudo.usuario_idVistoriador);

                // Informs first; the verification below decides whether a second inform is needed
                // before the report is marked authenticated.
                InformarLaudo result = InformarResultadoLaudo(lau, emp.empresa_id, use.usuario_id, lau.laudo.laudo_id, emp.empresa_cnpj);
                if (result.codigoResultado != 0)
                {
                    lau.descricaoResultado = result.descricaoResultado;
                }

                if(lau.codigoResultado == 0)
                {
                    // With the check flag set, a plate mismatch throws InvalidOperationException
                    // up to the catch below, and a "SEM RESULTADO" answer returns false.
                    if(VerificaResultadoInformado(lau, true))
                    {
                        if (!SetLaudoAutenticadoTO(lau.laudo.laudo_id, lau.laudo.laudo_numeroSISCSV, lau.laudo.laudo_pdf,
                            lau.laudo.usuario_idVistoriador, lau.laudo.laudo_status))
                        {
                            lau.descricaoResultado = "Ocorreu um problema ao atualizar dados do laudo no servidor.";
                        }
                    }
                    else
                    {
                        // Second attempt; the report is marked authenticated only if this one
                        // reports code 0.
                        result = InformarResultadoLaudo(lau, emp.empresa_id, use.usuario_id, lau.laudo.laudo_id, emp.empresa_cnpj);
                        if (result.codigoResultado != 0)
                        {
                            lau.descricaoResultado = result.descricaoResultado;
                        }
                        else
                        {
                            if (!SetLaudoAutenticadoTO(lau.laudo.laudo_id, lau.laudo.laudo_numeroSISCSV, lau.laudo.laudo_pdf,
                            lau.laudo.usuario_idVistoriador, lau.laudo.laudo_status))
                            {
                                lau.descricaoResultado = "Ocorreu um problema ao atualizar dados do laudo no servidor.";
                            }
                        }
                    }
                }

                // The PDF is built even when a description above records a failure, as long as
                // nothing threw.
                LaudoVistoriaTO LVTO = new LaudoVistoriaTO();
                LVTO.setLaudo(lau);
                lau.laudo.laudo_pathPdf = LVTO.createPDF();
            }
            catch (Exception e)
            {
                if (lau == null)
                    lau = new LaudoEmitido();

                lau.codigoResultado = -1;
                lau.descricaoResultado = e.Message;
            }
            return JsonConvert.SerializeObject(lau);
        }

        private Int64 GetCodigoConsultaBIN(Int64 empresa_codigoDenatran, Int64 codigoVistoriadorAutenticado, string veiculo_placa, Int64 veiculo_id)
        {
            Int64 codigoConsultaBIN = 0;
            try
            {
                // Report codes are narrowed to int for the service call.
                LANREDOR.Veiculo veic = service.ConsultarVeiculo((int)empresa_codigoDenatran,
                    (int)codigoVistoriadorAutenticado,
                    veiculo_placa, "123456789");

                if (veic == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO VEÍCULO NA BASE BIN.");

                if (veic.codigoResultado != 0)
                {
                    // Code 1 is replaced by a generic message; any other non-zero code surfaces
                    // the service's own description.
                    if (veic.codigoResultado == 1)
                        throw new Exception("Erro interno no sistema");
                    else
                        throw new Exception(veic.descricaoResultado);
                }


                objVeiculo = new TELRERA.VEICULO.Veiculo();
                LANREDOR.Veiculo veiculoBIN = veic;
                // Ties the BIN record to the local vehicle row so the store can save the query
                // code against it.
                veiculoBIN.veiculo_id = veiculo_id;
                veiculoBIN = objVeiculo.UpdateCodigoConsultaBIN(veiculoBIN);

                codigoConsultaBIN = veic.veiculo_CodConsultaBIN;
            }
            catch (Exception err)
            {
                // Every error is logged and mapped to 0, which callers treat as a failed lookup.
                Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(Autenticacao).Namespace);
                codigoConsultaBIN = 0;
            }
            return codigoConsultaBIN;
        }

        public InformarLaudo InformarResultadoLaudo(LaudoEmitido laudoSelecionado, Int64 empresa_id, Int64 usuario_id,
            Int64 laudo_id, Int64 empresa_cnpj)
        {
            InformarLaudo result = null;
            try
            {
                int year = Convert.ToInt32(DateTime.Now.ToString("yyyy"));
                result = new InformarLaudo();
                // Takes the process year from the service order, falling back to the current year
                // when that is 0.
                laudoSelecionado.inicialProprietario.anoProcesso = laudoSelecionado.ordemServico.ordemServico.ordemServico_anoProcesso == 0 ? year.ToString()
                    : laudoSelecionado.ordemServico.ordemServico.ordemServico_anoProcesso.ToString();
                // A process year later than the current year is capped at the current year.
                result.AnoLaudo = Convert.ToInt32(laudoSelecionado.inicialProprietario.anoProcesso) > year ? year : Convert.ToInt32(laudoSelecionado.inicialProprietario.anoProcesso);
                result.BaixarVeiculo = laudoSelecionado.resultado.baixarVeiculo ? "S" : "N";
                result.CNPJEmpresaVistoriadora = empresa_cnpj.ToString();
                // A motor situation of "S" forces RemarcarMotor to "S"; CriticaMotor is "N" on
                // both paths.
                if (laudoSelecionado.dadosColetados.situacaoMotor == "S")
                {
                    result.RemarcarMotor = "S";
                    result.CriticaMotor = "N";
                }
                else
                {
                    result.RemarcarMotor = laudoSelecionado.resultado.remarcarMotor ? "S" : "N";
                    result.CriticaMotor = "N";
                }

                // Builds a fixed 17-character id: last 4 digits of empresa_id, 2-digit system
                // type, last 11 digits of laudo_id, each left-padded with zeros. For example
                // empresa 37, SISCSV, laudo 1234 gives "0037" + "01" + "00000001234"; empresa
                // 12345 keeps only "2345".
                string serialVistoria = "0000";
                string TipoSistema = "00";
                string idLaudo = "00000000000";
                serialVistoria += empresa_id.ToString();
                serialVistoria = serialVistoria.Substring(serialVistoria.Length - 4);
                // Any type other than "SISCSV" is coded as 2.
                TipoSistema += (laudoSelecionado.tipo == "SISCSV" ? 1 : 2).ToString();
                TipoSistema = TipoSistema.Substring(TipoSistema.Length - 2);
                idLaudo += laudoSelecionado.laudo.laudo_id.ToString();
                idLaudo = idLaudo.Substring(idLaudo.Length - 11);
                string idSequencialLaudo = serialVistoria + TipoSistema + idLaudo;

                result.RemarcarChassi = laudoSelecionado.resultado.remarcarChassi ? "S" : "N";
                // A mileage value that cannot convert to int throws and ends in the catch with
                // code -1.
                result.Hodometro = Convert.ToInt32(laudoSelecionado.veiculo.veiculo_km);
                result.MotorNaoVisualizado = laudoSelecionado.resultado.motorNaoVisualizado ? "S" : "N";
                result.MudarPlaca = laudoSelecionado.resultado.mudarPlaca ? "S" : "N";
                result.NumeroMotor = laudoSelecionado.dadosColetados.motor.ToString();
                result.NumLaudo = Convert.ToInt32(laudoSelecionado.ordemServico.ordemServico.ordemServico_numeroLaudo);
                // Appends " number/year", so observation "OK" with laudo 15 and year Y becomes "OK
                // 15/Y".
                result.Observacao = laudoSelecionado.resultado.observacao.ToString() +
                    " " + result.NumLaudo.ToString() + "/" + result.AnoLaudo.ToString();
                result.OrientacaoNovoProcesso = "";
                result.Resultado = laudoSelecionado.resultado.aprovado ? "A" : "I";
                // A stored serial of "0" is sent as empty.
                result.SerialPlaca01 = (laudoSelecionado.laudo.laudoTO_serialPlacaDianteira == "0" ? "" : laudoSelecionado.laudo.laudoTO_serialPlacaDianteira);
                result.SerialPlaca02 = (laudoSelecionado.laudo.laudoTO_serialPlacaTraseira == "0" ? "" : laudoSelecionado.laudo.laudoTO_serialPlacaTraseira);
                result.TipoPlacaInutilizada = laudoSelecionado.laudo.tipoPlacaInutulizada_id.ToString();

                DetranTO objDetran = new DetranTO();
                // The service's reply replaces the request object, so only fields echoed back
                // survive in the returned result.
                result = JsonConvert.DeserializeObject<InformarLaudo>(objDetran.InformarResultadoLaudo(JsonConvert.SerializeObject(result), usuario_id, laudo_id));
                if (result == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO DA DETRAN TO.");

                // These two exact descriptions are tolerated as success; any other non-zero code
                // is logged with the full reply and thrown.
                if (result.codigoResultado != 0 && result.descricaoResultado != "O servidor não pôde processar a solicitação. ---> Informe o chassi ou a placa do veículo." &&
                    result.descricaoResultado != "A coluna 'Sucesso' não pertence à tabela Table.")
                {
                    Err.LogError(new Exception(JsonConvert.SerializeObject(result)), MethodBase.GetCurrentMethod().Name, typeof(Autenticacao).Namespace);
                    throw new Exception(result.descricaoResultado);
                }

                // Forces success for the tolerated descriptions that reach this point.
                result.codigoResultado = 0;
            }
            catch (Exception err)
            {
                // Depending on where the failure occurred, this holds the request object or the
                // service reply; either way the code becomes -1.
                if (result == null)
                    result = new InformarLaudo();

                result.codigoResultado = -1;
                result.descricaoResultado = err.Message;
                Err.LogError(err, MethodBase.GetCurrentMethod().Name, typeof(Autenticacao).Namespace);
            }
            return result;
        }

        private bool SetLaudoAutenticado(Int64 laudo_id, string numerolaudo, byte[] pdf, Int64 usuario_idVistoriador, string status)
        {
            bool sttResult = true;
            try
            {
                objSISCSV = new LaudoSISCSV();
                // Any exception from the store is reported as false, and the caller then
                // overwrites the description.
                sttResult = objSISCSV.SetLaudoAutenticado(laudo_id, numerolaudo, pdf, usuario_idVistoriador, status);
            }
            catch(Exception)
            {
                sttResult = false;
            }
            return sttResult;
        }

        private bool SetLaudoAutenticadoTO(Int64 laudo_id, string numerolaudo, byte[] pdf, Int64 usuario_idVistoriador, string status)
        {
            bool sttResult = true;
            try
            {
                // Replaces the shared TO instance; the TO store receives only the laudo id and the
                // inspector id.
                objTO = new LaudoTO();
                sttResult = objTO.SetLaudoAutenticado(laudo_id, usuario_idVistoriador);
            }
            catch (Exception)
            {
                sttResult = false;
            }
            return sttResult;
        }

        bool VerificaResultadoInformado(LaudoEmitido laudoSelecionado, bool isCheckResultado = false)
        {
            bool sttResult = true;
            try
            {
                DetranTO objDetran = new DetranTO();
                // Queries DETRAN by process year and number; non-numeric values throw and yield
                // false.
                ConsultaLaudo info = JsonConvert.DeserializeObject<ConsultaLaudo>(objDetran.ConsultaLaudo(Convert.ToInt32(laudoSelecionado.inicialProprietario.anoProcesso), Convert.ToInt32(laudoSelecionado.inicialProprietario.numeroProcesso)));
                // A failed query counts as verified and returns true.
                if (info.codigoResultado != 0) return sttResult;

                if (info.Sucesso == "1")
                {
                    // Plates are compared without dashes, trimmed and uppercased; a mismatch is
                    // checked again against the Mercosul-converted form before throwing.
                    if (info.Placa.Replace("-", "").Trim().ToUpper() != laudoSelecionado.veiculo.veiculo_placa.Replace("-", "").Trim().ToUpper())
                        if (info.Placa.Replace("-", "").Trim().ToUpper() != ClsUtil.CorrigirMercosul(laudoSelecionado.veiculo.veiculo_placa.Replace("-", "").Trim().ToUpper()))
                            throw new InvalidOperationException("A PLACA INFORMADA NÃO ESTÁ VINCULADA AO PROCESSO DO DETRAN");
                }

                if (isCheckResultado)
                {
                    // Only checked when requested; a "SEM RESULTADO" answer leads to false,
                    // prompting the caller to inform again.
                    if (info.ResultadoLaudo.ToUpper() == "SEM RESULTADO")
                        throw new Exception("NENHUM RESULTADO FOI ENCONTRADO NO DETRANNET PARA ESTE PROCESSO!.");
                }

            }
            catch (InvalidOperationException)
            {
                // Rethrown so a plate mismatch reaches the caller instead of becoming false.
                throw;
            }
            catch (Exception)
            {
                // Any other error, including a null reply, returns false.
                sttResult = false;
            }
            return sttResult;
        }
    }
}
