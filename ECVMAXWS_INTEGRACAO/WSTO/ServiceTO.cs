/*
 * Wraps the vehicle-inspection service client for three calls: looking up a new vehicle, sending
 * an inspection report result and reading a report back. Every public method converts the XML the
 * service returns into a DataSet and requires a table named "Table" with at least one row. No
 * public method lets an exception escape; failures come back as codigoResultado -1 with the
 * exception message in descricaoResultado. The two methods tied to an inspector also write a
 * transaction log after a successful exchange, and a logging failure never changes their result.
 */
using TELRERA.LOGS;
using LANREDOR;
using LANREDOR.DETRANTO;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using ECVMAXWS_UTIL.INI;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml;

namespace ECVMAXWS_INTEGRACAO.WSTO
{
    public class ServiceTO
    {
        /// <summary>
        /// Built once in the constructor from the settings user and password, and attached to the
        /// client as its credentials.
        /// </summary>
        private NetworkCredential credential;
        private static readonly string USUARIO_DETRANNET = Properties.Settings.Default.USUARIO_DETRANNET;
        private static readonly string SENHA_DETRANNET = Properties.Settings.Default.SENHA_DETRANNET;
        /// <summary>
        /// One client per ServiceTO instance, configured in the constructor and reused by every
        /// call.
        /// </summary>
        private vistoriaVeicular service = null;
        public ServiceTO()
        {
            // This is a process-wide ServicePointManager setting, so it also changes later HTTP
            // requests made anywhere else in the process.
            ServicePointManager.Expect100Continue = false;
            credential = new NetworkCredential(USUARIO_DETRANNET, SENHA_DETRANNET);
            service = new vistoriaVeicular();
            service.Credentials = credential;
            service.Timeout = 300000;
        }
        //CONSULTAR VEICULO NOVO
        public LANREDOR.DETRANTO.Veiculo ConsultarVeiculoNovo(string placa, string renavam, string chassi, string motor, long vistoriador_id)
        {
            LANREDOR.DETRANTO.Veiculo veiculo = null;
            try
            {
                DataSet ds = new DataSet();
                XmlNode xmlNode = service.ConsultarVeiculoNovo(placa, renavam, chassi, motor);
                // Reads the returned node's outer XML as an element fragment, so its child
                // elements become DataSet tables.
                XmlTextReader xmlSR = new XmlTextReader(xmlNode.OuterXml, XmlNodeType.Element, null);
                ds.ReadXml(xmlSR);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO CONSULTA VEÍCULO NO DETRAN TO.");
                if (!ds.Tables.Contains("Table")) throw new Exception("OPS! OCORREU UM PROBLEMA AO CONSULTA VEÍCULO NO DETRAN TO.");
                if (ds.Tables["Table"].Rows.Count == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO CONSULTA VEÍCULO NO DETRAN TO.");
                // Only the first row is mapped; any further rows are ignored.
                veiculo = ClsUtil.ToObject<LANREDOR.DETRANTO.Veiculo>(ds.Tables["Table"].Rows[0]);
                // The lookup fills the process year and number with the report year and number, so
                // later code sees the same pair in both sets of fields.
                veiculo.AnoProcesso = veiculo.AnoLaudo;
                veiculo.NumProcesso = veiculo.NumLaudo;
                // The nested try keeps a logging failure from replacing a vehicle that was already
                // mapped with the error object below.
                try
                {
                    this.SalvarLogTransacao(17L, vistoriador_id, "CONSULTA DADOS VEICULO DETRANNET", 0, 0L);
                }
                catch (Exception ex)
                {
                    Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
                }
            }
            catch (Exception ex)
            {
                // A fresh Veiculo is built here, so no partly mapped data from the try block is
                // returned.
                veiculo = new LANREDOR.DETRANTO.Veiculo();
                veiculo.codigoResultado = -1L;
                veiculo.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
            }
            return veiculo;
        }
        //INFORMAR RESULTADO LAUDO
        public InformarLaudo InformarResultadoLaudo(InformarLaudo laudo, long vistoriador_id, long numerolaudo)
        {
            try
            {
                DataSet ds = new DataSet();
                //INFORMAÇÕES DE MOTOR
                var numLaudos = FileIni.IniReadValue(ClsUtil.PATHCONFIG + "filecnfg.ini", "CRITICAMOTOR", "NUMLAUDO").Split(',').ToList();
                if (numLaudos.Contains(laudo.NumLaudo.ToString()))
                    laudo.CriticaMotor = "N";
                else
                    laudo.CriticaMotor = "S";
                // Writes the outgoing report as JSON through the error logger, in a file named
                // ENVIO_DETRANNET_ followed by the report number and a 14-digit timestamp.
                Err.LogErrorWithPath(ClsUtil.PATHLOGSDETRANNET, new Exception(JsonConvert.SerializeObject(laudo)), "ENVIO_DETRANNET_" + numerolaudo.ToString() + DateTime.Now.ToString("yyyyMMddHHmmss"), typeof(ServiceTO).Namespace);
                // Observacao must not be null. Any U+001F control characters are removed from it
                // before sending.
                XmlNode xmlNode = service.InformarResultadoLaudo(laudo.AnoLaudo, laudo.NumLaudo, laudo.Resultado, 
                    laudo.RemarcarChassi, laudo.RemarcarMotor, laudo.NumeroMotor, laudo.Observacao.Replace("\u001F",""), laudo.CriticaMotor, 
                    laudo.MudarPlaca, laudo.BaixarVeiculo, laudo.MotorNaoVisualizado, laudo.CNPJEmpresaVistoriadora, laudo.OrientacaoNovoProcesso, 
                    laudo.TipoPlacaInutilizada, laudo.SerialPlaca01, laudo.SerialPlaca02, laudo.Hodometro);
                XmlTextReader xmlSR = new XmlTextReader(xmlNode.OuterXml, XmlNodeType.Element, null);
                ds.ReadXml(xmlSR);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");
                if (!ds.Tables.Contains("Table")) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");
                if (ds.Tables["Table"].Rows.Count == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");

                // Logs the whole response DataSet as JSON under the SAIDA_DETRANNET_ prefix,
                // before Sucesso is checked, so rejected reports are logged too.
                Err.LogErrorWithPath(ClsUtil.PATHLOGSDETRANNET, new Exception(JsonConvert.SerializeObject(ds)), "SAIDA_DETRANNET_" + numerolaudo.ToString() + DateTime.Now.ToString("yyyyMMddHHmmss"), typeof(ServiceTO).Namespace);
                // A Sucesso of 0 means the service rejected the report, and its Mensagem becomes
                // the description. Any other value leaves the laudo's result fields untouched.
                if (Convert.ToInt32(ds.Tables["Table"].Rows[0]["Sucesso"]) == 0)
                {
                    laudo.codigoResultado = -1L;
                    laudo.descricaoResultado = ds.Tables["Table"].Rows[0]["Mensagem"].ToString();
                }
                // The transaction log is written whether Sucesso was 0 or not, as long as no
                // exception happened earlier.
                try
                {
                    this.SalvarLogTransacao(5L, vistoriador_id, "LAUDO TO INTEGRADO COM DETRANNET", 2, numerolaudo);
                }
                catch (Exception ex)
                {
                    Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
                }
            }
            catch (Exception ex)
            {
                // The same laudo object passed in is returned with the error fields set, keeping
                // whatever was changed before the failure, such as CriticaMotor.
                laudo.codigoResultado = -1L;
                laudo.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
            }
            return laudo;
        }
        //CONSULTA LAUDO
        public ConsultaLaudo ConsultaLaudo(int numeroLaudo, int anoLaudo)
        {
            ConsultaLaudo retorno = null;
            try
            {
                DataSet ds = new DataSet();
                // The client takes the year first and the number second, the reverse of this
                // method's parameter order.
                XmlNode xmlNode = service.ConsultarLaudo(anoLaudo, numeroLaudo);
                XmlTextReader xmlSR = new XmlTextReader(xmlNode.OuterXml, XmlNodeType.Element, null);
                ds.ReadXml(xmlSR);
                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");
                if (!ds.Tables.Contains("Table")) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");
                if (ds.Tables["Table"].Rows.Count == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO INFORMAR LAUDO NO DETRAN TO.");
                // A rejected lookup is turned into an exception, so the caller gets the fixed text
                // here rather than the service's Mensagem.
                if (Convert.ToInt32(ds.Tables["Table"].Rows[0]["Sucesso"]) == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO VERIFICAR RESULTADO DO LAUDO NO DETRANNET.");
                retorno = ClsUtil.ToObject<ConsultaLaudo>(ds.Tables["Table"].Rows[0]);
            }
            catch (Exception ex)
            {
                // A new ConsultaLaudo is created when mapping never finished, so the caller never
                // receives null.
                if (retorno == null)
                    retorno = new ConsultaLaudo();
                retorno.codigoResultado = -1L;
                retorno.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
            }
            return retorno;
        }
        //LOGS
        private void SalvarLogTransacao(long tipolog_id, long usuario_id, string descricao, int tipolaudo, long numerolaudo)
        {
            // Errors are caught and logged here, so callers do not depend on their own try blocks
            // to stay safe from log failures.
            try
            {
                Logs objLogs = new Logs();
                objLogs.SalvarLogTransacao(tipolog_id, usuario_id, descricao, tipolaudo, numerolaudo);
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(ServiceTO).Namespace);
            }
        }
    }
}
