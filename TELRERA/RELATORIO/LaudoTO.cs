/*
 * Builds one SQL SELECT over tblDORROVO_LaudoTO joined to vehicle, owner, inspection type and
 * inspector user, narrows it with the Filtros values, runs it through the inherited select and
 * maps table "TBL" into RelatorioLaudoTO objects. The date range, empresa_id and the autenticado
 * flag always take part. The other filters are appended only when set, meaning a non-zero number
 * or non-empty text. Any failure is logged and yields null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.RELATORIO
{
    public class LaudoTO : DataBase
    {
        public List<RelatorioLaudoTO> GetRelatorioLaudoTO(Filtros filtros)
        {
            List<RelatorioLaudoTO> LISTA_RELATORIO_LAUDO = null;
            DataSet DADOS;
            String SQL = "";

            try
            {
                SQL = "SELECT tblDORROVO_LaudoTO.laudoTO_id";
                SQL += " , tblDORROVO_LaudoTO.laudoTO_status";
                SQL += " , tblDORROVO_LaudoTO.laudoTO_aprovado";
                SQL += " , tblDORROVO_LaudoTO.laudoTO_dataCadastro";
                SQL += " , tblDORROVO_LaudoTO.laudoTO_mobile AS laudoSISCSV_mobile";
                SQL += " , tblDORROVO_LaudoTO.laudoTO_autenticado";
                SQL += " , tblECVMAX_Veiculo.veiculo_placa";
                SQL += " , tblECVMAX_Veiculo.veiculo_chassi";
                SQL += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                SQL += " , tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_nome";
                SQL += " , tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_descricao";
                SQL += " , tblECVMAX_Usuario.usuario_nome";
                SQL += " , laudoTO_analise AS laudo_analise";
                // Latest analysis note for the laudo, taken as the row with the highest
                // analiseRealizada_id; it is NULL when the laudo has no analysis row.
                SQL += " , (SELECT TOP 1 analiseRealizada_observacao FROM tblECVMAX_AnaliseRealizada WHERE laudo_id = tblDORROVO_LaudoTO.laudoTO_id ORDER BY analiseRealizada_id DESC) AS analise_observacao";
                SQL += " , tblDORROVO_LaudoTO.ordemServico_id";
                SQL += " , tblDORROVO_LaudoTO.tipoLaudo_id";
                SQL += " , tblDORROVO_LaudoTO.projeto_id";
                // Turns the stored text into a number: "R$ 150,75" loses "R$ " and its comma
                // becomes a dot, giving 150.75.
                SQL += " , CAST(REPLACE(REPLACE([laudoTO_valorBoleto],'R$ ',''),',','.') AS decimal(18,2)) AS laudoTO_valorBoleto";
                SQL += " FROM tblDORROVO_LaudoTO";
                SQL += " INNER JOIN tblECVMAX_Veiculo ON tblDORROVO_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                SQL += " INNER JOIN tblECVMAX_Proprietario ON tblDORROVO_LaudoTO.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                SQL += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblDORROVO_LaudoTO.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                SQL += " INNER JOIN tblECVMAX_Usuario ON tblDORROVO_LaudoTO.usuario_idVistoriador = tblECVMAX_Usuario.usuario_id";
                // Compares only the yyyy-MM-dd text of the registration timestamp (style 121 cut
                // to 10 characters), so both ends are whole days: a laudo registered late on the
                // dataFinal day still matches.
                SQL +=$" WHERE(CONVERT(CHAR(10), tblDORROVO_LaudoTO.laudoTO_dataCadastro, 121) BETWEEN '{filtros.dataInicial.ToString("yyyy-MM-dd")}' AND '{filtros.dataFinal.ToString("yyyy-MM-dd")}')";
                SQL +=$" AND tblDORROVO_LaudoTO.empresa_id = {filtros.empresa_id.ToString()}";

                // Zero means no filter on laudo number; the same convention holds for
                // docProprietario, codigoTipoVeiculo and codigoTipoLaudo.
                if (filtros.numeroLaudo != 0)
                    SQL +=$" AND (tblDORROVO_LaudoTO.laudoTO_id = {filtros.numeroLaudo.ToString()})";

                // Hyphens are dropped on both sides and the input is upper-cased, so "abc-1234"
                // and "ABC1234" search for the same plate; single quotes are doubled for the SQL
                // literal.
                if (!string.IsNullOrEmpty(filtros.placa))
                    SQL +=$" AND (REPLACE(tblECVMAX_Veiculo.veiculo_placa,'-','') = '{filtros.placa.Replace("-", "").ToUpper().Replace("'", "''")}')";

                if (!string.IsNullOrEmpty(filtros.chassi))
                    SQL +=$" AND (tblECVMAX_Veiculo.veiculo_chassi = '{filtros.chassi.ToUpper().Replace("'", "''")}')";

                if (filtros.docProprietario != 0)
                    SQL +=$" AND (tblECVMAX_Proprietario.proprietario_doc = {filtros.docProprietario.ToString()})";

                // There is no "either" option: false selects only non-authenticated laudos.
                if (filtros.autenticado)
                    SQL += " AND (tblDORROVO_LaudoTO.laudoTO_autenticado = 1)";
                else
                    SQL += " AND (tblDORROVO_LaudoTO.laudoTO_autenticado = 0)";

                if (filtros.codigoTipoVeiculo != 0)
                    SQL +=$" AND (tblECVMAX_Veiculo.tipoveiculo_codigo = {filtros.codigoTipoVeiculo.ToString()})";

                if (filtros.codigoTipoLaudo != 0)
                    SQL +=$" AND (tblDORROVO_LaudoTO.tipoVistoriaTO_id = {filtros.codigoTipoLaudo.ToString()})";

                if (!string.IsNullOrEmpty(filtros.status))
                    SQL +=$" AND (tblDORROVO_LaudoTO.laudoTO_status = '{filtros.status.Replace("'", "''")}')";

                SQL += " ORDER BY tblDORROVO_LaudoTO.laudoTO_dataCadastro";

                DADOS = select(SQL);

                // A null DataSet is turned into an exception so it follows the same
                // log-and-return-null path as the other failures.
                if (DADOS == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR RELATÓRIO DE LAUDOS DE VISTORIA EMITIDOS.");

                LISTA_RELATORIO_LAUDO = ClsUtil.DataTableToList<RelatorioLaudoTO>(DADOS.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                // Callers get null, not an empty list, when anything fails.
                LISTA_RELATORIO_LAUDO = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(LaudoTO).Namespace);
            }

            return LISTA_RELATORIO_LAUDO;
        }
    }
}
