/*
 * Builds T-SQL text for inspection reports ("laudos") and dashboard counts, runs it through the
 * inherited select, and turns the rows into report objects, totals or money sums. Each query joins
 * two parallel sources, tblECVMAX_LaudoSISCSV and tblECVMAX_LaudoTO, with UNION ALL or a summed
 * subquery, and applies the same filters to both halves. Filter values are written straight into
 * the SQL text: numbers through ToString, text through EscapeSql, and dates as yyyy-MM-dd literals
 * compared against the date part of each row. GetListaDashBoardByEmpresa drives the per-company
 * path: for every active company it calls GetTotalLaudoDashBoardByEmpresa, GetTotalBoletoFixo and
 * GetTotalBoletoMovel. Most methods catch every exception and return null, zero or a partly filled
 * object rather than rethrowing.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace TELRERA.RELATORIO
{


    /// <summary>
    /// Each query goes through the select method inherited from DataBase, and its rows are read
    /// from the DataSet table named "TBL". A null DataSet is treated as "no result" and turned into
    /// an exception so the catch path runs.
    /// </summary>
    public class LaudosEmitidosWeb : DataBase
    {
        /// <summary>
        /// Returns one row per authenticated laudo from both tables, or null after logging if
        /// anything fails, including an empty result. Both halves of the UNION ALL must keep the
        /// same number, order and aliases of columns, because UNION ALL pairs columns by position
        /// and the aliases of the first half name the columns of the table that
        /// ClsUtil.DataTableToList receives.
        /// </summary>
        public List<RelatorioLaudosEmitidosWeb> GetRelatorioLaudosEmitidosWeb(FiltroLaudosEmitidosWeb filtro)
        {
            // Stays null unless the whole build, query and conversion succeed; the catch sets it
            // back to null.
            List<RelatorioLaudosEmitidosWeb> lsReturn = null;
            string strSql = "";
            DataSet dsReturn = null;
            try
            {
                // The first half of the UNION reads tblECVMAX_LaudoSISCSV; it is marked with
                // tpLaudo '0' further down so callers can tell the sources apart.
                strSql = "SELECT laudoSISCSV_mobile AS mobile";
                strSql += " , tblECVMAX_Veiculo.veiculo_placa AS placa";
                strSql += " , tblECVMAX_Veiculo.veiculo_chassi AS chassi";
                strSql += " , tblECVMAX_Veiculo.veiculo_renavam AS renavam";
                strSql += " , tblECVMAX_TipoVeiculo.tipoVeiculo_descricao AS tipoVeiculo";
                strSql += " , tblECVMAX_Empresa.empresa_nomeFantasia AS ecv";
                strSql += " , tblECVMAX_Proprietario.proprietario_doc AS proprietatioDoc";
                strSql += " , tblECVMAX_Proprietario.proprietario_nomeRazao AS proprietatioNome";
                strSql += " , tblECVMAX_Proprietario.proprietario_logradouro AS proprietatioEndereco";
                strSql += " , tblECVMAX_Proprietario.proprietario_logradouroNumero AS proprietatioNumero";
                strSql += " , tblECVMAX_Proprietario.proprietario_bairro AS proprietatioBairro";
                strSql += " , tblECVMAX_Municipio.Municipio_Nome AS proprietatioMunicipio";
                strSql += " , tblECVMAX_Municipio.Municipio_UF AS proprietatioUF";
                strSql += " , tblECVMAX_Proprietario.proprietario_telefone1 AS proprietatioTelefone";
                strSql += " , laudoSISCSV_dataCadastro AS dataCadastro";
                strSql += " , laudoSISCSV_observacao AS observacao";
                strSql += " , laudoSISCSV_status AS status";
                strSql += " , laudoSISCSV_numeroBoleto AS boleto";
                strSql += " , laudoSISCSV_valorBoleto AS valor_boleto";
                strSql += " , laudoSISCSV_dataVistoria AS dataVistoria";
                strSql += " , laudoSISCSV_dataInicio AS dataInicio";
                // The tpLaudo constant is the only column that tells which table a row came from,
                // because laudo_id values from the two tables can coincide.
                strSql += " , '0' AS tpLaudo";
                strSql += " , laudoSISCSV_id AS laudo_id";
                strSql += " , tblECVMAX_LaudoSISCSV.projeto_id";
                strSql += " , tblECVMAX_LaudoSISCSV.empresa_id";
                strSql += " FROM tblECVMAX_LaudoSISCSV";
                // INNER JOINs drop any laudo whose vehicle, vehicle type, company, owner,
                // municipality or project row is missing, so such laudos never appear in this
                // report.
                strSql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_Veiculo.veiculo_id = tblECVMAX_LaudoSISCSV.veiculo_id";
                strSql += " INNER JOIN tblECVMAX_TipoVeiculo ON tblECVMAX_TipoVeiculo.tipoveiculo_codigo = tblECVMAX_Veiculo.tipoveiculo_codigo";
                strSql += " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_Empresa.empresa_id = tblECVMAX_LaudoSISCSV.empresa_id";
                strSql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_Proprietario.proprietario_id = tblECVMAX_LaudoSISCSV.proprietario_id";
                strSql += " INNER JOIN tblECVMAX_Municipio ON tblECVMAX_Municipio.Municipio_Codigo = tblECVMAX_Proprietario.municipio_codigo";
                strSql += " INNER JOIN  tblECVMAX_Projeto ON tblECVMAX_Projeto.projeto_id = tblECVMAX_LaudoSISCSV.projeto_id";
                // Only authenticated laudos are returned; every optional filter after this is
                // appended with AND.
                strSql += " WHERE laudoSISCSV_autenticado = 1";
                // A value of 0 means "no filter" for this and every numeric filter below.
                if (filtro.projeto_id != 0)
                    strSql += " AND tblECVMAX_LaudoSISCSV.projeto_id = " + filtro.projeto_id.ToString();
                // A single empresa_id takes precedence: when it is set, the list in usuarioECVWebs
                // is ignored even if it is present.
                if (filtro.empresa_id != 0)
                {
                    strSql += " AND tblECVMAX_LaudoSISCSV.empresa_id = " + filtro.empresa_id.ToString();
                }
                else if (filtro.usuarioECVWebs != null)
                {
                    // With usuarioECVWebs holding companies 3 and 7, the loop yields "IN(3,7," and
                    // the Substring call drops the trailing comma before ")" closes it, giving
                    // "IN(3,7)".
                    strSql += " AND tblECVMAX_LaudoSISCSV.empresa_id IN(";
                    for (int i = 0; i < filtro.usuarioECVWebs.Count; i++)
                    {
                        strSql += filtro.usuarioECVWebs[i].empresa_id.ToString() + ",";
                    }
                    strSql = strSql.Substring(0, strSql.Length - 1);
                    strSql += ")";
                }
                if (filtro.tipoVistoria_id != 0)
                    strSql += " AND tblECVMAX_LaudoSISCSV.tipoVistoriaSISCSV_id = " + filtro.tipoVistoria_id.ToString();
                if (filtro.tipoveiculo_codigo != 0)
                    strSql += " AND tblECVMAX_TipoVeiculo.tipoveiculo_codigo = " + filtro.tipoveiculo_codigo.ToString();
                // For this table a laudo number matches either the internal id exactly or the
                // start of laudoSISCSV_numeroSISCSV; for instance laudo_id 12 also matches a
                // numeroSISCSV of 1234. The TO half below compares the id only.
                if (filtro.laudo_id != 0)
                    strSql += " AND(tblECVMAX_LaudoSISCSV.laudoSISCSV_id = " + filtro.laudo_id.ToString() + " OR tblECVMAX_LaudoSISCSV.laudoSISCSV_numeroSISCSV LIKE '" + filtro.laudo_id.ToString() + "%')";
                // Hyphens are removed from the stored plate before the comparison, so the filter
                // value must be given without a hyphen to match.
                if (filtro.placa != "")
                    strSql += " AND REPLACE(tblECVMAX_Veiculo.veiculo_placa,'-','') = '" + EscapeSql(filtro.placa) + "'";
                if (filtro.chassi != "")
                    strSql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + EscapeSql(filtro.chassi) + "'";
                // The renavam number is compared as a quoted string literal, so SQL Server
                // converts between the column type and text.
                if (filtro.renavam != 0)
                    strSql += " AND tblECVMAX_Veiculo.veiculo_renavam = '" + filtro.renavam.ToString() + "'";
                if (filtro.motorColetado != "")
                    strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_motorColetado = '" + EscapeSql(filtro.motorColetado) + "'";
                if (filtro.numeroBoleto != "")
                    strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_numeroBoleto = '" + EscapeSql(filtro.numeroBoleto) + "'";
                // Owner name is a prefix match: the escaped text is followed by the LIKE wildcard
                // %.
                if (filtro.proprietario_nomeRazao != "")
                    strSql += " AND tblECVMAX_Proprietario.proprietario_nomeRazao LIKE '" + EscapeSql(filtro.proprietario_nomeRazao) + "%'";
                if (filtro.proprietario_doc != 0)
                    strSql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtro.proprietario_doc.ToString();
                // The date filter is always applied, since there is no check for an empty range.
                // Style 121 cut to CHAR(10) gives yyyy-mm-dd, so the text BETWEEN includes both
                // end days in full; a laudo registered late on the final day still matches.
                // Convert.ToDateTime throws on unparseable text, which sends the method to its
                // catch.
                strSql += " AND CONVERT(CHAR(10), laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtro.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtro.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                // The escaped status is placed inside a single quoted literal, so the IN list here
                // holds exactly one value.
                if (filtro.status != "")
                    strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status IN('" + EscapeSql(filtro.status) + "')";
                if (filtro.usuario_id != 0)
                    strSql += " AND tblECVMAX_LaudoSISCSV.usuario_idVistoriador = " + filtro.usuario_id.ToString();
                if (filtro.localPermitido_id != 0)
                    strSql += " AND tblECVMAX_LaudoSISCSV.localPermitido_id = " + filtro.localPermitido_id.ToString();
                // The retorno filter is used only when fixoMovel is 0; a retorno outside 1 to 3
                // adds no condition.
                if (filtro.fixoMovel == 0)
                {
                    switch (filtro.retorno)
                    {
                        case 1:
                            strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile IN(6,8)";
                            break;
                        case 2:
                            strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile = 6";
                            break;
                        case 3:
                            strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile = 8";
                            break;
                    }
                }
                // A nonzero fixoMovel replaces the retorno filter. For example, fixoMovel 2 adds
                // mobile IN(3,5,7,8) and retorno is not read; values other than 1 and 2 add
                // nothing.
                if (filtro.fixoMovel != 0)
                {
                    switch (filtro.fixoMovel)
                    {
                        case 1:
                            strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile IN(0,1)";
                            break;
                        case 2:
                            strSql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile IN(3,5,7,8)";
                            break;
                    }
                }
                strSql += " ";
                // Blank strings on either side keep the UNION ALL keyword apart from the preceding
                // condition and from the next SELECT.
                strSql += " UNION ALL";
                strSql += " ";
                strSql += " SELECT laudoTO_mobile AS mobile";
                strSql += " , tblECVMAX_Veiculo.veiculo_placa AS placa";
                strSql += " , tblECVMAX_Veiculo.veiculo_chassi AS chassi";
                strSql += " , tblECVMAX_Veiculo.veiculo_renavam AS renavam";
                strSql += " , tblECVMAX_TipoVeiculo.tipoVeiculo_descricao AS tipoVeiculo";
                strSql += " , tblECVMAX_Empresa.empresa_nomeFantasia AS ecv";
                strSql += " , tblECVMAX_Proprietario.proprietario_doc AS proprietatioDoc";
                strSql += " , tblECVMAX_Proprietario.proprietario_nomeRazao AS proprietatioNome";
                strSql += " , tblECVMAX_Proprietario.proprietario_logradouro AS proprietatioEndereco";
                strSql += " , tblECVMAX_Proprietario.proprietario_logradouroNumero AS proprietatioNumero";
                strSql += " , tblECVMAX_Proprietario.proprietario_bairro AS proprietatioBairro";
                // When projeto_id is 4, the TO half takes municipality name and UF from
                // tblECVMAX_MunicipioProdesp instead of tblECVMAX_Municipio. The SISCSV half above
                // always uses tblECVMAX_Municipio. This choice must match the JOIN chosen further
                // down, or the column references fail.
                if (filtro.projeto_id != 4)
                {
                    strSql += " , tblECVMAX_Municipio.Municipio_Nome AS proprietatioMunicipio";
                    strSql += " , tblECVMAX_Municipio.Municipio_UF AS proprietatioUF";
                }
                else
                {
                    strSql += " , tblECVMAX_MunicipioProdesp.Nome AS proprietatioMunicipio";
                    strSql += " , tblECVMAX_MunicipioProdesp.UF AS proprietatioUF";
                }
                strSql += " , tblECVMAX_Proprietario.proprietario_telefone1 AS proprietatioTelefone";
                strSql += " , laudoTO_dataCadastro AS dataCadastro";
                strSql += " , laudoTO_observacao AS observacao";
                strSql += " , laudoTO_status AS status";
                strSql += " , laudoTO_numeroBoleto AS boleto";
                strSql += " , laudoTO_valorBoleto AS valor_boleto";
                strSql += " , laudoTO_dataVistoria AS dataVistoria";
                strSql += " , laudoTO_dataInicio AS dataInicio";
                // The TO half is marked with tpLaudo '1'.
                strSql += " , '1' AS tpLaudo";
                strSql += " , laudoTO_id AS laudo_id";
                strSql += " , tblECVMAX_LaudoTO.projeto_id";
                strSql += " , tblECVMAX_LaudoTO.empresa_id";
                strSql += " FROM tblECVMAX_LaudoTO";
                strSql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_Veiculo.veiculo_id = tblECVMAX_LaudoTO.veiculo_id";
                strSql += " INNER JOIN tblECVMAX_TipoVeiculo ON tblECVMAX_TipoVeiculo.tipoveiculo_codigo = tblECVMAX_Veiculo.tipoveiculo_codigo";
                strSql += " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_Empresa.empresa_id = tblECVMAX_LaudoTO.empresa_id";
                strSql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_Proprietario.proprietario_id = tblECVMAX_LaudoTO.proprietario_id";
                // The same projeto_id test as for the SELECT list picks the municipality table
                // joined on the owner's municipio_codigo.
                if (filtro.projeto_id != 4)
                {
                    strSql += " INNER JOIN tblECVMAX_Municipio ON tblECVMAX_Municipio.Municipio_Codigo = tblECVMAX_Proprietario.municipio_codigo";
                }
                else
                {
                    strSql += " INNER JOIN tblECVMAX_MunicipioProdesp ON tblECVMAX_MunicipioProdesp.Codigo = tblECVMAX_Proprietario.municipio_codigo ";
                }
                strSql += " INNER JOIN  tblECVMAX_Projeto ON tblECVMAX_Projeto.projeto_id = tblECVMAX_LaudoTO.projeto_id";
                // From here the filters repeat the SISCSV set against tblECVMAX_LaudoTO columns,
                // so a change to one half usually has to be made in the other.
                strSql += " WHERE laudoTO_autenticado = 1";
                if (filtro.projeto_id != 0)
                    strSql += " AND tblECVMAX_LaudoTO.projeto_id = " + filtro.projeto_id.ToString();
                if (filtro.empresa_id != 0)
                {
                    strSql += " AND tblECVMAX_LaudoTO.empresa_id = " + filtro.empresa_id.ToString();
                }
                else if (filtro.usuarioECVWebs != null)
                {
                    strSql += " AND tblECVMAX_LaudoTO.empresa_id IN(";
                    for (int i = 0; i < filtro.usuarioECVWebs.Count; i++)
                    {
                        strSql += filtro.usuarioECVWebs[i].empresa_id.ToString() + ",";
                    }
                    strSql = strSql.Substring(0, strSql.Length - 1);
                    strSql += ")";
                }
                if (filtro.tipoVistoria_id != 0)
                    strSql += " AND tblECVMAX_LaudoTO.tipoVistoriaTO_id = " + filtro.tipoVistoria_id.ToString();
                if (filtro.tipoveiculo_codigo != 0)
                    strSql += " AND tblECVMAX_TipoVeiculo.tipoveiculo_codigo = " + filtro.tipoveiculo_codigo.ToString();
                // Unlike the SISCSV half, there is no prefix match on a laudo number here.
                if (filtro.laudo_id != 0)
                    strSql += " AND tblECVMAX_LaudoTO.laudoTO_id = " + filtro.laudo_id.ToString();
                if (filtro.placa != "")
                    strSql += " AND REPLACE(tblECVMAX_Veiculo.veiculo_placa,'-','') = '" + EscapeSql(filtro.placa) + "'";
                if (filtro.chassi != "")
                    strSql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + EscapeSql(filtro.chassi) + "'";
                if (filtro.renavam != 0)
                    strSql += " AND tblECVMAX_Veiculo.veiculo_renavam = '" + filtro.renavam.ToString() + "'";
                if (filtro.motorColetado != "")
                    strSql += " AND tblECVMAX_LaudoTO.laudoTO_motorColetado = '" + EscapeSql(filtro.motorColetado) + "'";
                if (filtro.numeroBoleto != "")
                    strSql += " AND tblECVMAX_LaudoTO.laudoTO_numeroBoleto = '" + EscapeSql(filtro.numeroBoleto) + "'";
                if (filtro.proprietario_nomeRazao != "")
                    strSql += " AND tblECVMAX_Proprietario.proprietario_nomeRazao LIKE '" + EscapeSql(filtro.proprietario_nomeRazao) + "%'";
                if (filtro.proprietario_doc != 0)
                    strSql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtro.proprietario_doc.ToString();
                strSql += " AND CONVERT(CHAR(10), laudoTO_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(filtro.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtro.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                if (filtro.status != "")
                    strSql += " AND tblECVMAX_LaudoTO.laudoTO_status IN('" + EscapeSql(filtro.status) + "')";
                if (filtro.usuario_id != 0)
                    strSql += " AND tblECVMAX_LaudoTO.usuario_idVistoriador = " + filtro.usuario_id.ToString();
                if (filtro.localPermitido_id != 0)
                    strSql += " AND tblECVMAX_LaudoTO.localPermitido_id = " + filtro.localPermitido_id.ToString();
                if (filtro.fixoMovel == 0)
                {
                    switch (filtro.retorno)
                    {
                        case 1:
                            strSql += " AND tblECVMAX_LaudoTO.laudoTO_mobile IN(6,8)";
                            break;
                        case 2:
                            strSql += " AND tblECVMAX_LaudoTO.laudoTO_mobile = 6";
                            break;
                        case 3:
                            strSql += " AND tblECVMAX_LaudoTO.laudoTO_mobile = 8";
                            break;
                    }
                }
                if (filtro.fixoMovel != 0)
                {
                    switch (filtro.fixoMovel)
                    {
                        case 1:
                            strSql += " AND tblECVMAX_LaudoTO.laudoTO_mobile IN(0,1)";
                            break;
                        case 2:
                            strSql += " AND tblECVMAX_LaudoTO.laudoTO_mobile IN(3,5,7,8)";
                            break;
                    }
                }
                // Both halves run as a single statement, so one failing half makes the whole
                // report fail.
                dsReturn = select(strSql);
                if (dsReturn == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");
                // The TBL table is converted in a single call; any conversion error is logged and
                // yields null like a query error.
                lsReturn = ClsUtil.DataTableToList<RelatorioLaudosEmitidosWeb>(dsReturn.Tables["TBL"]);
            }
            catch (Exception e)
            {
                lsReturn = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace);
            }
            return lsReturn;
        }

        /// <summary>
        /// Computes dashboard counts over both laudo tables for a registration date range,
        /// optionally limited to a project UF and a set of companies. Returns null if the query
        /// fails or returns no DataSet, because quantidade is created only after that check; an
        /// exception during the counting returns the partly filled object.
        /// </summary>
        public QuantidadeLaudo GetTotalLaudoDashBoard(string datai, string dataf, string ufProjeto, List<long> empresas)
        {
            string strSql = "";
            DataSet dsReturn = null;
            QuantidadeLaudo quantidade = null;
            try
            {
                // Rows are fetched without the authentication filter; authentication is checked
                // later in the in-memory DataTable filters.
                strSql = "SELECT laudoSISCSV_id AS laudo_id";
                // The string '1' and the integer 0 used for tipoVistoria in the two halves meet in
                // UNION ALL, where SQL Server applies data type precedence so that the DataTable
                // filters can compare the column with 1.
                strSql += " , '1' AS tipoVistoria";
                strSql += " , laudoSISCSV_mobile AS laudo_mobile";
                strSql += " , laudoSISCSV_dataCadastro AS data_cadastro";
                strSql += " , laudoSISCSV_aprovado as laudo_aprovado";
                strSql += " , laudoSISCSV_status as laudo_status";
                strSql += " , laudoSISCSV_autenticado as autenticado";
                strSql += " , laudoSISCSV_valorBoleto as Valor";
                strSql += " FROM tblECVMAX_LaudoSISCSV";
                // The LEFT JOIN keeps laudos with no matching project, but once the UF condition
                // is added such rows drop out, because projeto_uf is NULL for them.
                strSql += " LEFT JOIN tblECVMAX_Projeto ON tblECVMAX_Projeto.projeto_id = tblECVMAX_LaudoSISCSV.projeto_id";
                strSql += " WHERE CONVERT(CHAR(10),laudoSISCSV_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                // An empty ufProjeto means no UF filter.
                if (ufProjeto != "")
                {
                    strSql += " AND ";
                    strSql += " tblECVMAX_Projeto.projeto_uf = '" + EscapeSql(ufProjeto) + "'";
                }
                // A null or empty company list adds no company filter, so every company in the
                // date range is counted.
                if (empresas != null)
                {
                    if (empresas.Count > 0)
                    {
                        strSql += " AND empresa_id IN(";
                        for (int i = 0; i < empresas.Count; i++)
                        {
                            strSql += empresas[i].ToString() + ",";
                        }
                        // The Substring call removes the trailing comma left by the loop before
                        // the list is closed.
                        strSql = strSql.Substring(0, strSql.Length - 1);
                        strSql += ")";
                    }
                }
                // Every condition above belongs to the first SELECT; the second half needs its own
                // copies of them.
                strSql += " UNION ALL";
                strSql += " SELECT laudoTO_id AS laudo_id";
                strSql += " , 0 AS tipoVistoria";
                strSql += " , laudoTO_mobile AS laudo_mobile";
                strSql += " , laudoTO_dataCadastro AS data_cadastro";
                strSql += " , laudoTO_aprovado as laudo_aprovado";
                strSql += " , laudoTO_status as laudo_status";
                strSql += " , laudoTO_autenticado as autenticado";
                strSql += " , laudoTO_valorBoleto as Valor";
                strSql += " FROM tblECVMAX_LaudoTO";
                strSql += " LEFT JOIN tblECVMAX_Projeto ON tblECVMAX_Projeto.projeto_id = tblECVMAX_LaudoTO.projeto_id";
                strSql += " WHERE CONVERT(CHAR(10),laudoTO_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                if (ufProjeto != "")
                {
                    strSql += " AND";
                    strSql += " tblECVMAX_Projeto.projeto_uf = '" + EscapeSql(ufProjeto) + "'";
                }
                if (empresas != null)
                {
                    if (empresas.Count > 0)
                    {
                        strSql += " AND empresa_id IN(";
                        for (int i = 0; i < empresas.Count; i++)
                        {
                            strSql += empresas[i].ToString() + ",";
                        }
                        strSql = strSql.Substring(0, strSql.Length - 1);
                        strSql += ")";
                    }
                }

                // The TBL table then holds one row per laudo from both tables, and every count
                // below is taken from it in memory.
                dsReturn = select(strSql);
                if (dsReturn == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO!");


                quantidade = new QuantidadeLaudo();
                // Each count applies a DataTable.Select filter expression to the same rows and
                // stores the row count as a string. Total equals TotalSISCSV plus TotalTO, because
                // every row has tipoVistoria 1 or 0.
                string filtro = "autenticado = 1 AND laudo_status <> 'D'";
                quantidade.Total = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "tipoVistoria = 1 AND laudo_status <> 'D' AND autenticado = 1";
                quantidade.TotalSISCSV = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "tipoVistoria <> 1 AND laudo_status <> 'D' AND autenticado = 1";
                quantidade.TotalTO = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // TotalPC counts every mobile value outside the listed ones, including any code
                // not named anywhere in this class, and excludes statuses 'C' and 'D'.
                filtro = "laudo_mobile NOT IN(1,3,4,6,8) AND laudo_status NOT IN('C', 'D') AND autenticado = 1";
                quantidade.TotalPC = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_mobile IN( 1,6) AND laudo_status NOT IN('C', 'D') AND autenticado = 1";
                quantidade.TotalApp = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // Here "reprovado" is read from status 'I', while GetTotalLaudoDashBoardByEmpresa
                // reads it from laudo_aprovado = 0.
                filtro = "laudo_status IN('I') AND autenticado = 1";
                quantidade.TotalReprovado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_status = 'D' AND autenticado = 1";
                quantidade.TotalCancelado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_mobile IN(4,8) AND laudo_status NOT IN('C', 'D') AND autenticado = 1";
                quantidade.TotalMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // TotalRetorno has no status condition, so cancelled laudos with these mobile
                // codes are counted too.
                filtro = "laudo_mobile IN(6,8) AND autenticado = 1";
                quantidade.TotalRetorno = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // The unit prices come from two further queries that do not depend on the date
                // range or the filters; each returns 0 on failure.
                quantidade.ValorMovel = GetValorLaudoMovel();
                quantidade.ValorFixo = GetValorLaudoFixo();


            }
            catch (Exception)
            {
            }
            return quantidade;
        }
        /// <summary>
        /// Builds one dashboard entry per active company that passes the UF and company filters.
        /// For each company it runs five more queries, so the time grows with the number of
        /// companies. Any exception while building, including one in a single company, discards the
        /// whole list and returns null.
        /// </summary>
        public List<QuantidadeByEmpresa> GetListaDashBoardByEmpresa(string datai, string dataf, string ufProjeto, List<long> empresas)
        {
            string strSql = "";
            DataSet dsReturn = null;
            List<QuantidadeByEmpresa> lsReturn = null;
            try
            {
                strSql = "SELECT empresa_id";
                strSql += " , empresa_nomeFantasia";
                strSql += " , empresa_cnpj";
                strSql += " , empresa_projeto";
                strSql += " FROM tblECVMAX_Empresa";
                strSql += " WHERE empresa_ativa = 1";

                // The UF is matched against empresa_projeto in tblECVMAX_Empresa, not through the
                // project table as in GetTotalLaudoDashBoard.
                if (ufProjeto != "")
                    strSql += " AND empresa_projeto = '" + EscapeSql(ufProjeto) + "'";
                if (empresas != null)
                {
                    if (empresas.Count > 0)
                    {
                        strSql += " AND empresa_id IN (";
                        for (int i = 0; i < empresas.Count; i++)
                        {
                            strSql += empresas[i].ToString() + ",";
                        }
                        strSql = strSql.Substring(0, strSql.Length - 1);
                        strSql += ")";
                    }
                }

                dsReturn = select(strSql);
                if (dsReturn == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO!");

                lsReturn = new List<QuantidadeByEmpresa>();

                for (int i = 0; i < dsReturn.Tables["TBL"].Rows.Count; i++)
                {
                    QuantidadeByEmpresa quantidadeByEmpresa = new QuantidadeByEmpresa();
                    quantidadeByEmpresa.empresa_id = Convert.ToInt64(dsReturn.Tables["TBL"].Rows[i]["empresa_id"]);
                    quantidadeByEmpresa.empresa_nomeFantasia = dsReturn.Tables["TBL"].Rows[i]["empresa_nomeFantasia"].ToString();
                    // The CNPJ is formatted by ClsUtil.mascaraCNPJ before it is stored.
                    quantidadeByEmpresa.empresa_cnpj = ClsUtil.mascaraCNPJ(dsReturn.Tables["TBL"].Rows[i]["empresa_cnpj"].ToString());
                    // Per-company counts come back as a zeroed object when that company has no
                    // rows, not as null, so the entry is still added.
                    quantidadeByEmpresa.quantidade = GetTotalLaudoDashBoardByEmpresa(datai, dataf, quantidadeByEmpresa.empresa_id);
                    quantidadeByEmpresa.ValorFixo = GetTotalBoletoFixo(datai, dataf, quantidadeByEmpresa.empresa_id);
                    quantidadeByEmpresa.ValorMovel = GetTotalBoletoMovel(datai, dataf, quantidadeByEmpresa.empresa_id);
                    // ValorFixoDF and ValorMovelDF receive the results of the same calls with the
                    // same arguments as ValorFixo and ValorMovel, so each pair holds equal values
                    // unless data changes between the queries.
                    quantidadeByEmpresa.ValorFixoDF = GetTotalBoletoFixo(datai, dataf, quantidadeByEmpresa.empresa_id);
                    quantidadeByEmpresa.ValorMovelDF = GetTotalBoletoMovel(datai, dataf, quantidadeByEmpresa.empresa_id);
                    quantidadeByEmpresa.projeto = dsReturn.Tables["TBL"].Rows[i]["empresa_projeto"].ToString();
                    lsReturn.Add(quantidadeByEmpresa);
                }
            }
            catch (Exception)
            {
                lsReturn = null;
            }
            return lsReturn;
        }
        /// <summary>
        /// Counts authenticated laudos with mobile codes 6 or 8 from both tables, filtered by
        /// inspection date rather than by registration date, as the sum of two scalar subqueries
        /// returned in one row. The empresa_id parameter is not part of the query. Any failure
        /// returns the string "0".
        /// </summary>
        private string GetTotalRetorno(long empresa_id, string datai, string dataf)
        {
            string retorno = "";
            string strSql = "";
            DataSet dsReturn = null;

            try
            {
                // The outer SELECT adds the two COUNT subqueries, so the result is a single row
                // with the single column totalRetorno.
                strSql = "SELECT ((SELECT COUNT(laudoSISCSV_id) AS laudo_id ";
                strSql += " FROM tblECVMAX_LaudoSISCSV ";
                strSql += " WHERE CONVERT(CHAR(10),laudoSISCSV_dataVistoria,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "' ";
                strSql += " AND laudoSISCSV_autenticado = 1 ";
                strSql += " AND laudoSISCSV_mobile IN (6,8))";
                strSql += " +";
                strSql += " (SELECT COUNT(laudoTO_id) AS laudo_id ";
                strSql += " FROM tblECVMAX_LaudoTO ";
                strSql += " WHERE CONVERT(CHAR(10),laudoTO_dataVistoria,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "' ";
                strSql += " AND laudoTO_autenticado = 1";
                strSql += " AND laudoTO_mobile IN (6,8))) AS totalRetorno";


                dsReturn = select(strSql);
                if (dsReturn == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARAMETROS INFORMADOS.");

                // Only the first row is read; a missing table or row throws and is turned into "0"
                // by the catch.
                retorno = dsReturn.Tables["TBL"].Rows[0]["totalRetorno"].ToString();

            }
            catch (Exception)
            {

                retorno = "0";
            }
            return retorno;
        }
        /// <summary>
        /// Reads the fixed-site unit price from the tblECVMAX_TipoVistoriaTO row with id 9. If the
        /// query yields no DataSet or no row, the null reference or index exception is caught and 0
        /// is returned.
        /// </summary>
        public decimal GetValorLaudoFixo()
        {
            decimal retorno = 0;
            string strSql = "";
            DataSet dsReturn = null;

            try
            {
                strSql = "select tipoVistoriaTO_valorFixa from tblECVMAX_TipoVistoriaTO where tipoVistoriaTO_id = 9";
                dsReturn = select(strSql);
                // The value goes through ToString and then Convert.ToDecimal, so it is parsed with
                // the current culture's number format.
                retorno = Convert.ToDecimal(dsReturn.Tables["TBL"].Rows[0]["tipoVistoriaTO_valorFixa"].ToString());
            }
            catch (Exception)
            {
                retorno = 0;
            }
            return retorno;
        }
        /// <summary>
        /// Same lookup as GetValorLaudoFixo, on tipoVistoriaTO_valorMovel of the same row; 0 on any
        /// failure.
        /// </summary>
        public decimal GetValorLaudoMovel()
        {
            decimal retorno = 0;
            string strSql = "";
            DataSet dsReturn = null;

            try
            {
                strSql = "select tipoVistoriaTO_valorMovel from tblECVMAX_TipoVistoriaTO where tipoVistoriaTO_id = 9";
                dsReturn = select(strSql);
                retorno = Convert.ToDecimal(dsReturn.Tables["TBL"].Rows[0]["tipoVistoriaTO_valorMovel"].ToString());

            }
            catch (Exception)
            {
                retorno = 0;
            }
            return retorno;
        }
        /// <summary>
        /// Counts one company's authenticated laudos from both tables within a registration date
        /// range. quantidade is created before the query, so a null DataSet yields an object with
        /// every field set to "0" (the thrown exception is caught), while a later exception returns
        /// whatever fields were filled until then.
        /// </summary>
        public QuantidadeLaudo GetTotalLaudoDashBoardByEmpresa(string datai, string dataf, long empresa_id)
        {
            string strSql = "";
            DataSet dsReturn = null;
            QuantidadeLaudo quantidade = null;
            try
            {
                strSql = "SELECT laudoSISCSV_id AS laudo_id";
                strSql += " , '1' AS tipoVistoria";
                strSql += " , laudoSISCSV_mobile AS laudo_mobile";
                strSql += " , laudoSISCSV_dataCadastro AS data_cadastro";
                strSql += " , laudoSISCSV_aprovado as laudo_aprovado";
                strSql += " , laudoSISCSV_status as laudo_status";
                strSql += " , laudoSISCSV_autenticado as autenticado";
                strSql += " FROM tblECVMAX_LaudoSISCSV";
                strSql += " WHERE CONVERT(CHAR(10),laudoSISCSV_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                // Authentication is filtered in SQL here, so the in-memory filters below do not
                // repeat it.
                strSql += " AND laudoSISCSV_autenticado = 1";
                strSql += " AND empresa_id = " + empresa_id.ToString();
                strSql += " UNION ALL";
                strSql += " SELECT laudoTO_id AS laudo_id";
                strSql += " , 0 AS tipoVistoria";
                strSql += " , laudoTO_mobile AS laudo_mobile";
                strSql += " , laudoTO_dataCadastro AS data_cadastro";
                strSql += " , laudoTO_aprovado as laudo_aprovado";
                strSql += " , laudoTO_status as laudo_status";
                strSql += " , laudoTO_autenticado as autenticado";
                strSql += " FROM tblECVMAX_LaudoTO";
                strSql += " WHERE CONVERT(CHAR(10),laudoTO_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                strSql += " AND empresa_id = " + empresa_id.ToString();
                strSql += " AND laudoTO_autenticado = 1";

                // Created before select so that the no-data branch can return a zeroed object
                // instead of null.
                quantidade = new QuantidadeLaudo();
                dsReturn = select(strSql);

                if (dsReturn == null)
                {
                    quantidade.Total = "0";
                    quantidade.TotalSISCSV = "0";
                    quantidade.TotalTO = "0";
                    quantidade.TotalPC = "0";
                    quantidade.TotalApp = "0";
                    quantidade.TotalReprovado = "0";
                    quantidade.TotalCancelado = "0";
                    quantidade.TotalMovel = "0";
                    quantidade.TotalAprovado = "0";
                    quantidade.TotalRetorno = "0";
                    quantidade.TotalAprovadoFixa = "0";
                    quantidade.TotalAprovadoMovel = "0";
                    quantidade.TotalReprovadoFixa = "0";
                    quantidade.TotalReprovadoMovel = "0";
                    quantidade.TotalCanceladoFixa = "0";
                    quantidade.TotalCanceladoMovel = "0";
                    quantidade.TotalMovelAprovado = "0";
                    quantidade.TotalMovelReprovado = "0";
                    quantidade.TotalRetornoFixa = "0";
                    quantidade.TotalRetornoMovel = "0";
                    // The exception only leaves the try block; the catch swallows it and the
                    // zeroed object is returned.
                    throw new Exception("NENHUM REGISTRO ENCONTRADO!");
                } 


                // Every filter runs against the same in-memory rows. The mobile codes split into
                // two groups: 0, 1, 5 and 6 for the "Fixa" counts and 3, 4, 7 and 8 for the
                // "Movel" counts.
                string filtro = "laudo_status <> 'D'";
                quantidade.Total = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "tipoVistoria = 1 AND laudo_status <> 'D'";
                quantidade.TotalSISCSV = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "tipoVistoria <> 1 AND laudo_status <> 'D'";
                quantidade.TotalTO = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // TotalPC and TotalApp use smaller code sets than the dashboard totals in
                // GetTotalLaudoDashBoard, so the two methods can report different numbers for the
                // same data.
                filtro = "laudo_mobile IN(0,5) AND laudo_status <> 'D'";
                quantidade.TotalPC = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_mobile IN(1,6) AND laudo_status <> 'D'";
                quantidade.TotalApp = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // TotalReprovado has no status condition, so a cancelled laudo with laudo_aprovado
                // = 0 is counted both here and in TotalCancelado.
                filtro = "laudo_aprovado = 0";
                quantidade.TotalReprovado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_status = 'D'";
                quantidade.TotalCancelado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_mobile IN(3,4,7,8) AND laudo_status <> 'D'";
                quantidade.TotalMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 1 AND laudo_status <> 'D'";
                quantidade.TotalAprovado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 1 AND laudo_mobile IN(0,1,5,6) AND laudo_status <> 'D'";
                quantidade.TotalAprovadoFixa = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 1 AND laudo_mobile IN(3,4,7,8) AND laudo_status <> 'D'";
                quantidade.TotalAprovadoMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 0 AND laudo_mobile IN(0,1,5,6) AND laudo_status <> 'D'";
                quantidade.TotalReprovadoFixa = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 0  AND laudo_mobile IN(3,4,7,8) AND laudo_status <> 'D'";
                quantidade.TotalReprovadoMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_status = 'D' AND laudo_mobile IN(0,1,5,6)";
                quantidade.TotalCanceladoFixa = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_status = 'D' AND laudo_mobile IN(3,4,7,8)";
                quantidade.TotalCanceladoMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 1 AND laudo_status <> 'D' AND laudo_mobile IN(3,4,7,8)";
                quantidade.TotalMovelAprovado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_aprovado = 0 AND laudo_status <> 'D' AND laudo_mobile IN(3,4,7,8)";
                quantidade.TotalMovelReprovado = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                // Retorno is split by code: 5 and 6 count as fixed-site and 7 and 8 as mobile;
                // cancelled laudos are excluded.
                filtro = "laudo_status <> 'D' AND laudo_mobile IN(5,6)";
                quantidade.TotalRetornoFixa = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
                filtro = "laudo_status <> 'D' AND laudo_mobile IN(7,8)";
                quantidade.TotalRetornoMovel = dsReturn.Tables["TBL"].Select(filtro).ToList().Count.ToString();
            }
            catch (Exception)
            {

            }
            return quantidade;
        }

        /// <summary>
        /// Sums the boleto values of one company's authenticated laudos with status 'N' or 'I'
        /// whose mobile code is not 3, 4, 7 or 8, from both tables, over a registration date range.
        /// Any failure, including a null DataSet, returns 0, not a partial sum.
        /// </summary>
        public decimal GetTotalBoletoFixo(string datai, string dataf, long idempresa)
        {
            decimal total = 0;
            string strSql = "";
            DataSet dsReturn = null;
            try
            {
                strSql = "SELECT ";
                // COALESCE takes the laudo's own boleto value when TRY_CONVERT can read it as
                // DECIMAL(10,2); otherwise it falls back to the fixed price of the inspection type
                // linked to the laudo's service order. The subquery must return at most one row
                // per ordemServico_id, or SQL Server raises an error and the method returns 0.
                strSql += " COALESCE(";
                strSql += " TRY_CONVERT(DECIMAL(10,2), laudoTO_valorBoleto),";
                strSql += " TRY_CONVERT(DECIMAL(10,2), (";
                strSql += " SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_valorFixa ";
                strSql += " FROM tblECVMAX_ServicoOs ";
                strSql += " INNER JOIN tblECVMAX_TipoVistoriaTO ";
                strSql += " ON tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id = tblECVMAX_ServicoOs.tipoVistoriaTO_id ";
                strSql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_LaudoTO.ordemServico_id";
                strSql += " ))";
                strSql += " ) AS Valor ";
                strSql += " FROM tblECVMAX_LaudoTO  ";
                strSql += " WHERE CONVERT(CHAR(10), laudoTO_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                strSql += " AND empresa_id = " + idempresa.ToString();
                strSql += " AND laudoTO_autenticado = 1";
                // NOT IN excludes rows whose mobile code is NULL, and so does the IN used by
                // GetTotalBoletoMovel, so such rows appear in neither sum.
                strSql += " AND laudoTO_mobile NOT IN (3,4,7,8) ";
                strSql += " AND laudoTO_status IN ('N','I')";
                strSql += " ";
                strSql += " UNION ALL  ";
                strSql += " ";
                strSql += " SELECT ";
                strSql += " COALESCE(";
                strSql += " TRY_CONVERT(DECIMAL(10,2), laudoSISCSV_valorBoleto),";
                strSql += " TRY_CONVERT(DECIMAL(10,2), (";
                strSql += " SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_valorFixa ";
                strSql += " FROM tblECVMAX_ServicoOs ";
                strSql += " INNER JOIN tblECVMAX_TipoVistoriaTO ";
                strSql += " ON tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id = tblECVMAX_ServicoOs.tipoVistoriaTO_id ";
                strSql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_LaudoSISCSV.ordemServico_id";
                strSql += " ))";
                strSql += " ) AS Valor ";
                strSql += " FROM tblECVMAX_LaudoSISCSV  ";
                strSql += " WHERE CONVERT(CHAR(10), laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                strSql += " AND empresa_id = " + idempresa.ToString();
                strSql += " AND laudoSISCSV_autenticado = 1";
                strSql += " AND laudoSISCSV_mobile NOT IN (3,4,7,8) ";
                strSql += " AND laudoSISCSV_status IN ('N','I')";

                dsReturn = select(strSql);

                // The empty message is irrelevant: the bare catch below turns the exception into a
                // total of 0.
                if (dsReturn == null)
                    throw new Exception("");
                // Rows whose value is NULL are skipped, because DBNull.ToString() returns an empty
                // string. For example, values 10.50, NULL and 20.00 add up to 30.50.
                for (int i = 0; i < dsReturn.Tables["TBL"].Rows.Count; i++)
                {
                    string valor = dsReturn.Tables["TBL"].Rows[i]["Valor"].ToString();
                    if (!string.IsNullOrEmpty(valor))
                        total = total + Convert.ToDecimal(valor.Replace("R$", ""));
                }
            }
            catch
            {
                total = 0;
            }

            return total;
        }
        /// <summary>
        /// Mirror of GetTotalBoletoFixo for mobile codes 3, 4, 7 and 8, falling back to
        /// tipoVistoriaTO_valorMovel. For the same company and dates, an authenticated laudo with
        /// status 'N' or 'I' and a non-null mobile code is counted in exactly one of the two sums.
        /// </summary>
        public decimal GetTotalBoletoMovel(string datai, string dataf, long idempresa)
        {
            decimal total = 0;
            string strSql = "";
            DataSet dsReturn = null;

            try
            {
                strSql = "SELECT ";
                strSql += " COALESCE(";
                strSql += " TRY_CONVERT(DECIMAL(10,2), laudoTO_valorBoleto),";
                strSql += " TRY_CONVERT(DECIMAL(10,2), (";
                strSql += " SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_valorMovel ";
                strSql += " FROM tblECVMAX_ServicoOs ";
                strSql += " INNER JOIN tblECVMAX_TipoVistoriaTO ";
                strSql += " ON tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id = tblECVMAX_ServicoOs.tipoVistoriaTO_id ";
                strSql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_LaudoTO.ordemServico_id";
                strSql += " ))";
                strSql += " ) AS Valor ";
                strSql += " FROM tblECVMAX_LaudoTO  ";
                strSql += " WHERE CONVERT(CHAR(10), laudoTO_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                strSql += " AND empresa_id = " + idempresa.ToString();
                strSql += " AND laudoTO_autenticado = 1";
                strSql += " AND laudoTO_mobile IN (3,4,7,8) ";
                strSql += " AND laudoTO_status IN ('N','I')";
                strSql += " ";
                strSql += " UNION ALL  ";
                strSql += " ";
                strSql += " SELECT ";
                strSql += " COALESCE(";
                strSql += " TRY_CONVERT(DECIMAL(10,2), laudoSISCSV_valorBoleto),";
                strSql += " TRY_CONVERT(DECIMAL(10,2), (";
                strSql += " SELECT tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_valorMovel ";
                strSql += " FROM tblECVMAX_ServicoOs ";
                strSql += " INNER JOIN tblECVMAX_TipoVistoriaTO ";
                strSql += " ON tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id = tblECVMAX_ServicoOs.tipoVistoriaTO_id ";
                strSql += " WHERE tblECVMAX_ServicoOs.ordemServico_id = tblECVMAX_LaudoSISCSV.ordemServico_id";
                strSql += " ))";
                strSql += " ) AS Valor ";
                strSql += " FROM tblECVMAX_LaudoSISCSV  ";
                strSql += " WHERE CONVERT(CHAR(10), laudoSISCSV_dataCadastro, 121) BETWEEN '" + Convert.ToDateTime(datai).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(dataf).ToString("yyyy-MM-dd") + "'";
                strSql += " AND empresa_id = " + idempresa.ToString();
                strSql += " AND laudoSISCSV_autenticado = 1";
                strSql += " AND laudoSISCSV_mobile IN (3,4,7,8) ";
                strSql += " AND laudoSISCSV_status IN ('N','I')";

                dsReturn = select(strSql);

                if (dsReturn == null)
                    throw new Exception("");

                // Each non-empty value has the "R$" text removed and is parsed with the current
                // culture; one unparseable value sends the whole sum to 0.
                for (int i = 0; i < dsReturn.Tables["TBL"].Rows.Count; i++)
                {
                    string valor = dsReturn.Tables["TBL"].Rows[i]["Valor"].ToString();
                    if (!string.IsNullOrEmpty(valor))
                        total = total + Convert.ToDecimal(valor.Replace("R$", ""));
                }
            }
            catch
            {
                total = 0;
            }
            return total;
        }


        /// <summary>
        /// Builds a per-inspector summary: for every company and inspector name pair it counts
        /// laudos by status group and by mobile code, with percentages. It returns null after
        /// logging if the query fails or yields no DataSet.
        /// </summary>
        public List<RelatorioLaudoVistoriador> GetRelatorioLaudosVistoriador(FiltroLaudosEmitidosWeb filtro)
        {
            List<RelatorioLaudoVistoriador> lsReturn = null;
            string strSql = "";
            DataSet dsReturn = null;
            try
            {
                // The CTE BaseLaudos combines both laudo tables into one row shape, so the
                // aggregation below is written once. Only the listed statuses and authenticated
                // laudos enter it.
                strSql = "WITH BaseLaudos AS (";
                strSql += " SELECT ";
                strSql += " empresa_id, ";
                strSql += " usuario_idVistoriador, ";
                strSql += " laudoSISCSV_status AS Status, ";
                strSql += " laudoSISCSV_mobile AS Mobile,";
                strSql += " laudoSISCSV_dataCadastro AS DataLaudo ";
                strSql += " FROM [dbo].[tblECVMAX_LaudoSISCSV]";
                strSql += " WHERE laudoSISCSV_status IN ('N','I','D','IA','A','P','R','S') AND laudoSISCSV_autenticado = 1";
                strSql += " UNION ALL";
                strSql += " SELECT ";
                strSql += " empresa_id, ";
                strSql += " usuario_idVistoriador, ";
                strSql += " laudoTO_status AS Status, ";
                strSql += " laudoTO_mobile AS Mobile,";
                strSql += " laudoTO_dataCadastro AS DataLaudo ";
                strSql += " FROM [dbo].[tblECVMAX_LaudoTO]";
                strSql += " WHERE laudoTO_status IN ('N','I','D','IA','A','P','R','S') AND laudoTO_autenticado = 1";
                strSql += " )";
                strSql += " SELECT ";
                strSql += " E.[empresa_nomeFantasia] AS 'empresa', ";
                strSql += " U.[usuario_nome] AS 'vistoriador', ";
                // COUNT(*) counts all rows in the group, cancelled ones included, so the three
                // status groups (conforme, nao_conforme, cancelado) add up to total. For a group
                // of 4 with 3 rows in 'N', 'A' or 'P', conforme is 3 and per_conforme is 0.75
                // shown in the 'P' percent format, whose text depends on the server language.
                strSql += " COUNT(*) AS 'total',    ";
                strSql += " SUM(CASE WHEN Status IN ('N','A','P') THEN 1 ELSE 0 END) AS 'conforme', ";
                // The CAST to FLOAT keeps the division from being integer division, which would
                // give 0; NULLIF turns a zero count into NULL instead of a division error.
                strSql += " FORMAT(CAST(SUM(CASE WHEN Status IN ('N','A','P') THEN 1 ELSE 0 END) AS FLOAT) / NULLIF(COUNT(*), 0), 'P') AS 'per_conforme',";
                strSql += " SUM(CASE WHEN Status in ('I','IA','R','S') THEN 1 ELSE 0 END) AS 'nao_conforme', ";
                strSql += " FORMAT(CAST(SUM(CASE WHEN Status in ('I','IA','R','S') THEN 1 ELSE 0 END) AS FLOAT) / NULLIF(COUNT(*), 0), 'P') AS 'per_nao_conforme',";
                strSql += " SUM(CASE WHEN Status = 'D' THEN 1 ELSE 0 END) AS 'cancelado',";
                strSql += " FORMAT(CAST(SUM(CASE WHEN Status = 'D' THEN 1 ELSE 0 END) AS FLOAT) / NULLIF(COUNT(*), 0), 'P') AS 'per_cancelado',        ";
                // The mobile codes are compared as quoted strings, so SQL Server converts between
                // types; these groupings differ from those used by the dashboard methods.
                strSql += " SUM(CASE WHEN Mobile = '3' THEN 1 ELSE 0 END) AS 'movel', ";
                strSql += " SUM(CASE WHEN Mobile IN ('4', '6') THEN 1 ELSE 0 END) AS 'retorno_fixa', ";
                strSql += " SUM(CASE WHEN Mobile IN ('5', '7', '8') THEN 1 ELSE 0 END) AS 'retorno_movel', ";
                strSql += " SUM(CASE WHEN Mobile = '0' THEN 1 ELSE 0 END) AS 'pc', ";
                strSql += " SUM(CASE WHEN Mobile = '1' THEN 1 ELSE 0 END) AS 'aplicativo',    ";
                strSql += " FORMAT(CAST(SUM(CASE WHEN Mobile = '1' THEN 1 ELSE 0 END) AS FLOAT) / NULLIF(COUNT(*), 0), 'P') AS 'per_aplicativo'";
                strSql += " FROM BaseLaudos B";
                strSql += " INNER JOIN [dbo].[tblECVMAX_Empresa] E ON B.empresa_id = E.empresa_id";
                strSql += " INNER JOIN [dbo].[tblECVMAX_Usuario] U ON B.usuario_idVistoriador = U.usuario_id";
                // The date range is applied to the CTE rows after the union, using the same
                // whole-day text comparison as the other reports.
                strSql += " WHERE CONVERT(CHAR(10), B.DataLaudo, 121) BETWEEN '" + Convert.ToDateTime(filtro.dataCadastroInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtro.dataCadastroFinal).ToString("yyyy-MM-dd") + "'";
                // projeto_id is translated into the UF text stored in empresa_projeto; ids other
                // than 1 to 4 add no project condition.
                if (filtro.projeto_id != 0)
                {
                    switch (filtro.projeto_id)
                    {
                        case 1:
                            strSql += " AND E.empresa_projeto = 'TO'";
                            break;
                        case 2:
                            strSql += " AND E.empresa_projeto = 'PA'";
                            break;
                        case 3:
                            strSql += " AND E.empresa_projeto = 'DF'";
                            break;
                        case 4:
                            strSql += " AND E.empresa_projeto = 'SP'";
                            break;
                    }

                }
                    
                if (filtro.empresa_id != 0)
                    strSql += " AND E.empresa_id = " + filtro.empresa_id.ToString();
                if (filtro.usuario_id != 0)
                    strSql += " AND U.usuario_id = " + filtro.usuario_id.ToString();
                // The status filter here is an exact match on a single status, applied before
                // grouping, so every other status group then counts zero.
                if (filtro.status != "")
                    strSql += " AND B.Status = '" + EscapeSql(filtro.status) + "'";
                // Grouping is by company and inspector names, not ids, so two companies or users
                // with the same name share one result row.
                strSql += " GROUP BY E.empresa_nomeFantasia, U.usuario_nome";
                strSql += " ORDER BY E.empresa_nomeFantasia, U.usuario_nome;";
                dsReturn = select(strSql);
                if (dsReturn == null)
                    throw new Exception("NENHUM REGISTRO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");
                lsReturn = ClsUtil.DataTableToList<RelatorioLaudoVistoriador>(dsReturn.Tables["TBL"]);
            }
            catch (Exception e)
            {
                lsReturn = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(LaudosEmitidosWeb).Namespace);
            }
            return lsReturn;
        }

        /// <summary>
        /// Doubles each single quote so that the value stays inside a T-SQL string literal; a'b
        /// becomes a''b. A null input returns null.
        /// </summary>
        private static string EscapeSql(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }
    }
}
