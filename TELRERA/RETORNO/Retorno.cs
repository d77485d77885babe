/*
 * Checks whether a vehicle has a recent unapproved inspection report and builds the messages that
 * go with it. VerificaRetorno queries both report tables for the last 30 days and maps the rows
 * into DadosRetorno objects, newest first. It splits them by the aprovado flag and walks the
 * unapproved ones until it reaches one older than the latest approved report. For each unapproved
 * report it reaches, it adds text messages and calls GetOrdemServicoByLaudo to add that report's
 * service-order line. Errors are not thrown to the caller but come back in codigoResultado and
 * descricaoResultado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using ECVMAXWS_UTIL;

namespace TELRERA.RETORNO
{
    /// <summary>
    /// Database access goes through select, inherited from DataBase. The methods here read its
    /// result as a DataSet holding a table named TBL.
    /// </summary>
    public class Retorno : DataBase
    {
        /// <summary>
        /// An empty placa or chassi, or a renavam of 0, drops that filter, so with all three empty
        /// the query returns every vehicle's reports from the last 30 days. A null placa or chassi
        /// does not drop the filter: null differs from "", and the ?? turns it into a match on an
        /// empty value. isRetorno ends true only when some reported unapproved record has a status
        /// other than "D".
        /// </summary>
        public LANREDOR.InfoRetorno VerificaRetorno(long empresa_id, string placa, string chassi, long renavam, string boleto)
        {
            var selComando = "";
            DataSet dsRetorno = null;
            List<LANREDOR.DadosRetorno> lstDadosRetorno = null;
            List<LANREDOR.DadosRetorno> lstNaoConformidadeAprovada = null;
            List<LANREDOR.DadosRetorno> lstNaoConformidadeDesaprovada = null;
            List<string> lstInfo = new List<string>();
            LANREDOR.InfoRetorno sRetorno = null;
            bool bNaoConformidadeAtiva = false;

            try
            {
                selComando = "SELECT 'COMUM' AS tipo";
                selComando += " , tblECVMAX_Veiculo.veiculo_placa AS placa";
                selComando += " , tblECVMAX_Veiculo.veiculo_chassi AS chassi";
                selComando += " , tblECVMAX_Veiculo.veiculo_renavam AS renavam";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_id AS laudoID";
                selComando += " , tblECVMAX_LaudoTO.tipoVistoriaTO_id AS tipoVistoriaID";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_numeroBoleto AS boleto";
                selComando += " , tblECVMAX_LaudoTO.empresa_id AS empresaID";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_status AS status";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_aprovado AS aprovado";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_autenticado AS autenticado";
                selComando += " , tblECVMAX_LaudoTO.projeto_id AS projetoID";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_mobile AS mobile";
                selComando += " , tblECVMAX_LaudoTO.laudoTO_dataCadastro AS datacadastro";
                selComando += " FROM tblECVMAX_LaudoTO";
                selComando += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                // DATEDIFF(DAY, ...) counts day boundaries crossed, so a report registered late
                // yesterday counts as 1 day old; reports up to 30 boundaries back are kept.
                selComando += " WHERE DATEDIFF(DAY, laudoTO_dataCadastro , GETDATE()) <= 30";
                // Single quotes in the value are doubled so it stays one SQL string literal. The
                // same filter block is repeated for the second SELECT so both halves of the UNION
                // match the same vehicle.
                if (placa != "") selComando += " AND tblECVMAX_Veiculo.veiculo_placa = '" + (placa ?? "").Replace("'", "''") + "'";
                if (chassi != "") selComando += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + (chassi ?? "").Replace("'", "''") + "'";
                if (renavam != 0) selComando += " AND tblECVMAX_Veiculo.veiculo_renavam = " + renavam;
                selComando += " ";
                // UNION ALL keeps both result sets under the same column aliases, and the tipo
                // literal (COMUM or SISCSV) tells later code which table a row came from.
                selComando += " UNION ALL";
                selComando += " ";
                selComando += " SELECT 'SISCSV' AS tipo";
                selComando += " , tblECVMAX_Veiculo.veiculo_placa AS placa";
                selComando += " , tblECVMAX_Veiculo.veiculo_chassi AS chassi";
                selComando += " , tblECVMAX_Veiculo.veiculo_renavam AS renavam";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_id AS laudoID";
                selComando += " , tblECVMAX_LaudoSISCSV.tipoVistoriaSISCSV_id AS tipoVistoriaID";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_numeroBoleto AS boleto";
                selComando += " , tblECVMAX_LaudoSISCSV.empresa_id AS empresaID";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status AS status";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_aprovado AS aprovado";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_autenticado AS autenticado";
                selComando += " , tblECVMAX_LaudoSISCSV.projeto_id AS projetoID";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile AS mobile";
                selComando += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro AS datacadastro";
                selComando += " FROM tblECVMAX_LaudoSISCSV";
                selComando += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                selComando += " WHERE DATEDIFF(DAY, laudoSISCSV_dataCadastro , GETDATE()) <= 30";
                if (placa != "") selComando += " AND tblECVMAX_Veiculo.veiculo_placa = '" + (placa ?? "").Replace("'", "''") + "'";
                if (chassi != "") selComando += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + (chassi ?? "").Replace("'", "''") + "'";
                if (renavam != 0) selComando += " AND tblECVMAX_Veiculo.veiculo_renavam = " + renavam;
                // This ORDER BY applies to the whole union, so rows from both tables are
                // interleaved newest first; the break in the loop below depends on this order.
                selComando += " ORDER BY datacadastro DESC";

                dsRetorno = this.select(selComando);

                // A null DataSet is turned into the error result by the catch block below.
                if (dsRetorno == null)
                {
                    throw new Exception("NENHUM DADOS ENCONTRADO PARA OS PARAMETROS INFORMADOS.");
                }

                lstDadosRetorno = new List<LANREDOR.DadosRetorno>();

                for (int i = 0; i < dsRetorno.Tables["TBL"].Rows.Count; i++)
                {
                    lstDadosRetorno.Add(ClsUtil.ToObject<LANREDOR.DadosRetorno>(dsRetorno.Tables["TBL"].Rows[i]));
                }

                // Where keeps the source order, so both lists stay newest first and
                // lstNaoConformidadeAprovada[0] is the most recent approved report.
                lstNaoConformidadeAprovada = lstDadosRetorno.Where(x => x.aprovado == true).ToList();
                lstNaoConformidadeDesaprovada = lstDadosRetorno.Where(x => x.aprovado == false).ToList();

                if (lstNaoConformidadeDesaprovada.Count > 0)
                {
                    for (int i = 0; i < lstNaoConformidadeDesaprovada.Count; i++)
                    {
                        if (lstNaoConformidadeAprovada != null)
                        {
                            if (lstNaoConformidadeAprovada.Count > 0)
                            {
                                // Unapproved reports older than the latest approved one are
                                // skipped. Because the list is descending, every later entry is
                                // older too, so the loop stops here. Example: unapproved 2 days
                                // ago, approved 5 days ago, unapproved 9 days ago; the first is
                                // reported and the second reaches this break. An unapproved date
                                // equal to the approved one is still reported.
                                if (Convert.ToDateTime(lstNaoConformidadeDesaprovada[i].datacadastro) < Convert.ToDateTime(lstNaoConformidadeAprovada[0].datacadastro))
                                {
                                    break;
                                }
                                else
                                {
                                    if (lstNaoConformidadeDesaprovada[i].tipo == "COMUM") lstInfo.Add("EXISTE UM LAUDO DE VISTORIA NÂO CONFORME PARA ESTE VEÍCULO.");
                                    if (lstNaoConformidadeDesaprovada[i].tipo == "SISCSV") lstInfo.Add("EXISTE UM LAUDO DE TRANSFERÊNCIA SISCSV DE NÂO CONFORME PARA ESTE VEÍCULO.");
                                    // The other-ECV message is added when the report's empresaID
                                    // differs from the caller's empresa_id.
                                    if (lstNaoConformidadeDesaprovada[i].empresaID != empresa_id) lstInfo.Add("O VEICULO POSSUI NÂO CONFORMIDADE EM OUTRA ECV.");
                                    // An empty boleto skips the boleto comparison.
                                    if (boleto != "")
                                    {
                                        if (lstNaoConformidadeDesaprovada[i].boleto != boleto) lstInfo.Add("O BOLETO INFORMDO É DIFERENTE DO BOLETO UTILIZADO NA VISTORIA ANTERIOR.");
                                    }
                                    // Any status other than "D" marks the record as active and
                                    // sets the flag later returned as isRetorno.
                                    if (lstNaoConformidadeDesaprovada[i].status != "D")
                                    {
                                        lstInfo.Add("A NÃO CONFORMIDADE ENCONTRA-SE ATIVA NO SISTEMA.");
                                        bNaoConformidadeAtiva = true;
                                    }
                                    // GetOrdemServicoByLaudo returns an empty string when it finds
                                    // no service order, so lstInfo can hold empty entries.
                                    lstInfo.Add(GetOrdemServicoByLaudo(lstNaoConformidadeDesaprovada[i].laudoID, lstNaoConformidadeDesaprovada[i].tipo));
                                }
                            }
                            else
                            {
                                // With no approved report in the 30-day window, every unapproved
                                // report is listed, with the same messages as above.
                                if (lstNaoConformidadeDesaprovada[i].tipo == "COMUM") lstInfo.Add("EXISTE UM LAUDO DE VISTORIA NÂO CONFORME PARA ESTE VEÍCULO.");
                                if (lstNaoConformidadeDesaprovada[i].tipo == "SISCSV") lstInfo.Add("EXISTE UM LAUDO DE TRANSFERÊNCIA SISCSV DE NÂO CONFORME PARA ESTE VEÍCULO.");
                                if (lstNaoConformidadeDesaprovada[i].empresaID != empresa_id) lstInfo.Add("O VEICULO POSSUI NÂO CONFORMIDADE EM OUTRA ECV.");
                                if (boleto != "")
                                {
                                    if (lstNaoConformidadeDesaprovada[i].boleto != boleto) lstInfo.Add("O BOLETO INFORMDO É DIFERENTE DO BOLETO UTILIZADO NA VISTORIA ANTERIOR.");
                                }
                                if (lstNaoConformidadeDesaprovada[i].status != "D")
                                {
                                    lstInfo.Add("A NÃO CONFORMIDADE ENCONTRA-SE ATIVA NO SISTEMA.");
                                    bNaoConformidadeAtiva = true;
                                }
                                lstInfo.Add(GetOrdemServicoByLaudo(lstNaoConformidadeDesaprovada[i].laudoID, lstNaoConformidadeDesaprovada[i].tipo));
                            }
                        }
                        else
                        {
                            if (lstNaoConformidadeDesaprovada[i].tipo == "COMUM") lstInfo.Add("EXISTE UM LAUDO DE VISTORIA NÂO CONFORME PARA ESTE VEÍCULO.");
                            if (lstNaoConformidadeDesaprovada[i].tipo == "SISCSV") lstInfo.Add("EXISTE UM LAUDO DE TRANSFERÊNCIA SISCSV DE NÂO CONFORME PARA ESTE VEÍCULO.");
                            if (lstNaoConformidadeDesaprovada[i].empresaID != empresa_id) lstInfo.Add("O VEICULO POSSUI NÂO CONFORMIDADE EM OUTRA ECV.");
                            if (lstNaoConformidadeDesaprovada[i].boleto != boleto) lstInfo.Add("O BOLETO INFORMDO É DIFERENTE DO BOLETO UTILIZADO NA VISTORIA ANTERIOR.");
                            if (lstNaoConformidadeDesaprovada[i].status != "D")
                            {
                                lstInfo.Add("A NÃO CONFORMIDADE ENCONTRA-SE ATIVA NO SISTEMA.");
                                bNaoConformidadeAtiva = true;
                            }
                            lstInfo.Add(GetOrdemServicoByLaudo(lstNaoConformidadeDesaprovada[i].laudoID, lstNaoConformidadeDesaprovada[i].tipo));
                        }
                    }
                }

                // The result object is built only after the whole loop succeeds. On an exception
                // the catch creates a fresh object with just the error fields, and infos and
                // isRetorno are never assigned.
                sRetorno = new LANREDOR.InfoRetorno();

                sRetorno.infos = lstInfo;
                sRetorno.isRetorno = bNaoConformidadeAtiva;
            }
            catch (Exception ex)
            {
                if (sRetorno == null) sRetorno = new LANREDOR.InfoRetorno();

                sRetorno.codigoResultado = -1;
                sRetorno.descricaoResultado = ex.Message;
            }

            return sRetorno;
        }

        /// <summary>
        /// Builds a UNION over both report tables and disables the half that does not match tipo
        /// with AND 1 = 0, so laudoID is looked up only in its own table. A tipo other than COMUM
        /// or SISCSV leaves both halves active. Any failure, including no rows, is caught and
        /// returns an empty string.
        /// </summary>
        private string GetOrdemServicoByLaudo(long laudoID, string tipo)
        {
            string selComando = "";
            string retorno = "";
            DataSet dsRetorno = null;

            try
            {
                // The CASE maps a NULL ordemServico_codigo to 0, which the check below rejects.
                // The INNER JOIN means a report with no matching service-order row yields no row
                // at all.
                selComando = "SELECT (CASE WHEN tblECVMAX_OrdemServico.ordemServico_codigo IS NULL THEN 0 ELSE tblECVMAX_OrdemServico.ordemServico_codigo  END) AS ordemServico_id";
                selComando += " , laudoSISCSV_dataCadastro AS dataCadastro";
                selComando += " FROM tblECVMAX_LaudoSISCSV";
                selComando += " INNER JOIN tblECVMAX_OrdemServico ON tblECVMAX_LaudoSISCSV.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                selComando += " WHERE laudoSISCSV_id = " + laudoID;
                if (tipo == "COMUM") selComando += " AND 1 = 0";
                selComando += " UNION ALL";
                selComando += " SELECT (CASE WHEN tblECVMAX_OrdemServico.ordemServico_codigo IS NULL THEN 0 ELSE tblECVMAX_OrdemServico.ordemServico_codigo  END) AS ordemServico_id";
                selComando += " , laudoTO_dataCadastro AS dataCadastro";
                selComando += " FROM tblECVMAX_LaudoTO";
                selComando += " INNER JOIN tblECVMAX_OrdemServico ON tblECVMAX_LaudoTO.ordemServico_id = tblECVMAX_OrdemServico.ordemServico_id";
                selComando += " WHERE laudoTO_id = " + laudoID;
                if (tipo == "SISCSV") selComando += " AND 1 = 0";
                selComando += " ORDER BY dataCadastro DESC";

                dsRetorno = this.select(selComando);

                if (dsRetorno == null)
                {
                    throw new Exception("NENHUMA ORDEM DE SERVIÇO ENCONTRADA PARA O LAUDO INFORMADO.");
                }

                // Rows[0] is the newest row by dataCadastro. When there are no rows, this indexing
                // throws and the catch returns an empty string.
                if ((dsRetorno.Tables["TBL"].Rows[0]["ordemServico_id"]).ToString() == "0")
                {
                    throw new Exception("NENHUMA ORDEM DE SERVIÇO ENCONTRADA PARA O LAUDO INFORMADO.");
                }
                else
                {
                    // The format pads the code to nine digits; for example, 1234 becomes
                    // 000001234.
                    retorno = "FAVOR REALIZAR A VISTORIA DE RETORNO UTILIZANDO A OS DE NÚMERO: " + Convert.ToInt64(dsRetorno.Tables["TBL"].Rows[0]["ordemServico_id"]).ToString("000000000");
                }
            }
            catch (Exception ex)
            {
                retorno = "";
            }

            return retorno;
        }
    }
}
