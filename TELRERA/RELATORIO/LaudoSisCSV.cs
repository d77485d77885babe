/*
 * Builds a report of SISCSV inspection records for one company and date range.
 * GetRelatorioLaudoSisCSV assembles a SQL SELECT from the filter object, runs it through the
 * select method inherited from DataBase, and maps table "TBL" of the returned DataSet into
 * RelatorioLaudoTO objects. Any failure is logged and yields a null result instead of an
 * exception, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using TELRERA.LAUDO;
namespace TELRERA.RELATORIO
{
    public class LaudoSisCSV : DataBase
    {
        /// <summary>
        /// Filters holding zero or an empty string are skipped, except autenticado, which always
        /// adds a condition.
        /// </summary>
        public List<RelatorioLaudoTO> GetRelatorioLaudoSisCSV(Filtros filtros)
        {
            List<RelatorioLaudoTO> LISTA_RELATORIO_LAUDO = null;
            DataSet DADOS;
            String SQL = "";

            try
            {
                SQL = "SELECT tblDORROVO_LaudoSISCSV.laudoSISCSV_id AS laudoTO_id";
                SQL += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_status AS laudoTO_status";
                SQL += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_aprovado AS laudoTO_aprovado";
                SQL += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro AS laudoTO_dataCadastro";
                SQL += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_mobile";
                SQL += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado AS laudoTO_autenticado";
                SQL += " , tblDORROVO_Veiculo.veiculo_placa";
                SQL += " , tblDORROVO_Veiculo.veiculo_chassi";
                SQL += " , tblDORROVO_Proprietario.proprietario_nomeRazao";
                SQL += " , 'SISCSV DENATRAN' AS tipoVistoriaTO_descricao";
                SQL += " , tblDORROVO_Usuario.usuario_nome";
                SQL += " , laudoSISCSV_analise AS laudo_analise";
                // Correlated subquery takes the observation of the analysis with the highest
                // analiseRealizada_id for each record, or NULL when there is none.
                SQL += " , (SELECT TOP 1 analiseRealizada_observacao FROM tblDORROVO_AnaliseRealizada WHERE laudo_id = tblDORROVO_LaudoSISCSV.laudoSISCSV_id ORDER BY analiseRealizada_id DESC) AS analise_observacao";
                SQL += " , tblDORROVO_LaudoSISCSV.ordemServico_id";
                SQL += " , tblDORROVO_LaudoSISCSV.tipoLaudo_id";
                // Converts the stored text amount to decimal: for example 'R$ 1234,56' loses the
                // prefix and the comma becomes a dot, giving 1234.56.
                SQL += " , CAST(REPLACE(REPLACE([laudoSISCSV_valorBoleto],'R$ ',''),',','.') AS decimal(18,2)) AS laudoTO_valorBoleto";
                SQL += " FROM tblDORROVO_LaudoSISCSV";
                SQL += " INNER JOIN tblDORROVO_Veiculo ON tblDORROVO_LaudoSISCSV.veiculo_id = tblDORROVO_Veiculo.veiculo_id";
                SQL += " INNER JOIN tblDORROVO_Proprietario ON tblDORROVO_LaudoSISCSV.proprietario_id = tblDORROVO_Proprietario.proprietario_id";
                SQL += " INNER JOIN tblDORROVO_Usuario ON tblDORROVO_LaudoSISCSV.usuario_idVistoriador = tblDORROVO_Usuario.usuario_id";
                // Compares the yyyy-MM-dd text of the registration timestamp, so both bounds cover
                // their whole day whatever the time of day.
                SQL +=$" WHERE(CONVERT(CHAR(10), tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro, 121) BETWEEN '{filtros.dataInicial.ToString("yyyy-MM-dd")}' AND '{filtros.dataFinal.ToString("yyyy-MM-dd")}')";
                SQL +=$" AND tblDORROVO_LaudoSISCSV.empresa_id = {filtros.empresa_id.ToString()}";

                if (filtros.numeroLaudo != 0)
                    SQL +=$" AND (tblDORROVO_LaudoSISCSV.laudoSISCSV_id = {filtros.numeroLaudo.ToString()})";

                if (filtros.placa != "")
                    SQL +=$" AND (REPLACE(tblDORROVO_Veiculo.veiculo_placa,'-','') = '{filtros.placa.Replace("-", "").ToUpper().Replace("'", "''")}')";

                if (filtros.chassi != "")
                    SQL +=$" AND (tblDORROVO_Veiculo.veiculo_chassi = '{filtros.chassi.ToUpper().Replace("'", "''")}')";

                if (filtros.docProprietario != 0)
                    SQL +=$" AND (tblDORROVO_Proprietario.proprietario_doc = {filtros.docProprietario.ToString()})";

                // Because one branch is always taken, authenticated and unauthenticated records
                // never come back in the same report.
                if (filtros.autenticado)
                    SQL += " AND (tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1)";
                else
                    SQL += " AND (tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 0)";

                if (filtros.codigoTipoVeiculo != 0)
                    SQL +=$" AND (tblDORROVO_Veiculo.tipoveiculo_codigo = {filtros.codigoTipoVeiculo.ToString()})";

                if (filtros.status != "")
                    SQL +=$" AND (tblDORROVO_LaudoSISCSV.laudoSISCSV_status = '{(filtros.status ?? "").Replace("'", "''")}')";

                // Rows come back oldest first by registration time.
                SQL += " ORDER BY tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro";

                DADOS = select(SQL);

                // A null DataSet is raised as an exception so the catch below logs it with this
                // message.
                if (DADOS == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR RELATÓRIO DE LAUDOS DE VISTORIA EMITIDOS.");

                // Only the table named TBL is read; the AS aliases above name the columns that the
                // mapper receives.
                LISTA_RELATORIO_LAUDO = ClsUtil.DataTableToList<RelatorioLaudoTO>(DADOS.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                LISTA_RELATORIO_LAUDO = null;
                // Logs with this method's name, taken through reflection, under the namespace of
                // LaudoTO.
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }

            return LISTA_RELATORIO_LAUDO;
        }
    }
}
