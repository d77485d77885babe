/*
 * Lists laudos for analysis from two tables, tblECVMAX_LaudoTO and tblECVMAX_LaudoSISCSV, which
 * are merged with UNION ALL, and records the result of each analysis. InsertAnaliseEmAndamento and
 * UpdateAnaliseEmAndamento write the tblECVMAX_AnaliseAndamento row that the list queries LEFT
 * JOIN to show who is analysing a laudo. SalvarAnaliseRealizada and SalvarAnaliseRealizadaWeb
 * insert the result, set the laudo's analise column to 3 or 2, and delete that in-progress row.
 * The list queries filter on that same analise column. Every statement runs through members
 * inherited from DataBase (CN, CM, select, openConnection, closeConnection). Most failures are
 * caught and returned as null, false or codigoResultado -1 instead of being thrown.
 */
using TELRERA.LOGS;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.MESAANALISE
{    
    /// <summary>
    /// Every method builds its own SQL and reassigns the inherited CM field, so nothing from one
    /// call carries into the next except the Logs object last stored in objLogs.
    /// </summary>
    public class MesaAnalise : DataBase
    {       
        /// <summary>
        /// Recreated just before each transaction-log write in SalvarAnaliseRealizada,
        /// InsertAnaliseEmAndamento and UpdateAnaliseEmAndamento; it holds no other state.
        /// </summary>
        private Logs objLogs;
        #region MesaAnalisePlataforma

        /// <summary>
        /// Builds one SQL text that is a UNION ALL of tblECVMAX_LaudoTO and tblECVMAX_LaudoSISCSV
        /// rows, each half with its own copy of the optional filters, runs it through select and
        /// maps table TBL to RelatorioLaudoTO. Any failure yields null instead of an empty list,
        /// including select returning null or a filter date that cannot be converted.
        /// </summary>
        public List<RelatorioLaudoTO> GetAllListaAnaliseByFiltro(Filtros filtros)
        {
            List<RelatorioLaudoTO> retorno = null;

            String sql = "";
            DataSet ds = null;
                   
            try
            {       
                // Column count and order here must match the SISCSV SELECT below, because UNION
                // ALL pairs columns by position and takes the result column names from this first
                // half; that is why laudoTO_mobile is aliased laudoSISCSV_mobile.
                sql = "SELECT tblECVMAX_LaudoTO.laudoTO_id";
                sql += " , tblECVMAX_LaudoTO.laudoTO_status";
                sql += " , tblECVMAX_LaudoTO.laudoTO_aprovado";
                sql += " , tblECVMAX_LaudoTO.laudoTO_dataCadastro";
                sql += " , tblECVMAX_LaudoTO.laudoTO_mobile AS laudoSISCSV_mobile";
                sql += " , tblECVMAX_LaudoTO.tipoLaudo_id";
                sql += " , tblECVMAX_LaudoTO.projeto_id";
                sql += " , tblECVMAX_LaudoTO.laudoTO_autenticado";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                // The correlated subquery supplies the type name. The INNER JOIN to
                // tblECVMAX_TipoVistoriaTO below also drops any laudo whose tipoVistoriaTO_id has
                // no matching row.
                sql += " , (SELECT tipoVistoriaTO_nome FROM tblECVMAX_TipoVistoriaTO WHERE tipoVistoriaTO_id = tblECVMAX_LaudoTO.tipoVistoriaTO_id) AS tipoVistoriaTO_nome";
                sql += " , tblECVMAX_AnaliseAndamento.usuario_id";
                sql += " , tblECVMAX_Usuario.usuario_nome";
                sql += " FROM tblECVMAX_LaudoTO";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario";
                sql += " ON tblECVMAX_LaudoTO.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO";
                sql += " ON tblECVMAX_LaudoTO.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                // The LEFT JOINs keep laudos that nobody is analysing; for those laudos,
                // usuario_id and usuario_nome come back NULL.
                sql += " LEFT JOIN tblECVMAX_AnaliseAndamento";
                sql += " ON tblECVMAX_LaudoTO.laudoTO_id = tblECVMAX_AnaliseAndamento.laudo_id";
                sql += " LEFT JOIN tblECVMAX_Usuario";
                sql += " ON tblECVMAX_AnaliseAndamento.usuario_id = tblECVMAX_Usuario.usuario_id";

                // This is the column that SetLaudoAnalisadoTO writes: 3 when the analysis was
                // saved with analiseRealizada_aprovada true, otherwise 2. With autenticado true
                // the query lists laudos at 3, otherwise laudos at 1, so laudos at 2 never appear
                // here.
                if (filtros.autenticado)
                    sql += " WHERE tblECVMAX_LaudoTO.laudoTO_analise = " + 3;
                else
                    sql += " WHERE tblECVMAX_LaudoTO.laudoTO_analise = " + 1;

                // Numeric filters treat 0 as not set and are appended without quotes; for example,
                // empresa_id 12 adds AND tblECVMAX_LaudoTO.empresa_id = 12.
                if (!filtros.empresa_id.Equals(0))
                    sql += " AND tblECVMAX_LaudoTO.empresa_id = " + filtros.empresa_id;

                // Text filters treat an empty string as not set. Each apostrophe is doubled, so a
                // value like O'B becomes 'O''B' and stays a single SQL string literal.
                if (filtros.chassi != "")
                    sql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + (filtros.chassi ?? "").Replace("'", "''") + "'";

                if (filtros.placa != "")
                    sql += " AND tblECVMAX_Veiculo.veiculo_placa = '" + (filtros.placa ?? "").Replace("'", "''") + "'";

                if (filtros.status != "")
                    sql += " AND tblECVMAX_LaudoTO.laudoTO_status = '" + (filtros.status ?? "").Replace("'", "''") + "'";

                if (!filtros.numeroLaudo.Equals(0))
                    sql += " AND tblECVMAX_LaudoTO.laudoTO_id = " + filtros.numeroLaudo;

                if (!filtros.codigoTipoVeiculo.Equals(0))
                    sql += " AND tblECVMAX_Veiculo.tipoveiculo_codigo =" + filtros.codigoTipoVeiculo;

                // codigoTipoLaudo is applied only to this half. The SISCSV half below has no
                // matching condition, so SISCSV rows are not narrowed by it.
                if (!filtros.codigoTipoLaudo.Equals(0))
                    sql += " AND tblECVMAX_LaudoTO.tipoVistoriaTO_id =" + filtros.codigoTipoLaudo;

                if (!filtros.docProprietario.Equals(0))
                    sql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtros.docProprietario;

                // The date range is always applied. Style 121 cut to CHAR(10) keeps only the
                // yyyy-mm-dd part of the stored date, which is compared as text with both filter
                // dates in the same format. Because the format is zero-padded, text order equals
                // date order, and a laudo registered at any hour on dataFinal still matches.
                sql += " AND CONVERT(CHAR(10),tblECVMAX_LaudoTO.laudoTO_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(filtros.dataInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtros.dataFinal).ToString("yyyy-MM-dd") + "'";

                // The second half applies the same filters to tblECVMAX_LaudoSISCSV. It uses a
                // fixed 'SISCSV' type name instead of the subquery and has no join to
                // tblECVMAX_TipoVistoriaTO.
                sql += " UNION ALL";
                sql += " SELECT tblECVMAX_LaudoSISCSV.laudoSISCSV_id";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_aprovado";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile";
                sql += " , tblECVMAX_LaudoSISCSV.tipoLaudo_id";
                sql += " , tblECVMAX_LaudoSISCSV.projeto_id";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_autenticado AS laudoTO_autenticado";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , 'SISCSV' AS tipoVistoriaTO_nome";
                sql += " , tblECVMAX_AnaliseAndamento.usuario_id";
                sql += " , tblECVMAX_Usuario.usuario_nome";
                sql += " FROM tblECVMAX_LaudoSISCSV";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario";
                sql += " ON tblECVMAX_LaudoSISCSV.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " LEFT JOIN tblECVMAX_AnaliseAndamento";
                sql += " ON tblECVMAX_LaudoSISCSV.laudoSISCSV_id = tblECVMAX_AnaliseAndamento.laudo_id";
                sql += " LEFT JOIN tblECVMAX_Usuario";
                sql += " ON tblECVMAX_AnaliseAndamento.usuario_id = tblECVMAX_Usuario.usuario_id";

                if (filtros.autenticado)
                    sql += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_analise = " + 3;
                else
                    sql += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_analise = " + 1;

                if (!filtros.empresa_id.Equals(0))
                    sql += " AND tblECVMAX_LaudoSISCSV.empresa_id = " + filtros.empresa_id;

                if (filtros.chassi != "")
                    sql += " AND tblECVMAX_Veiculo.veiculo_chassi = '" + (filtros.chassi ?? "").Replace("'", "''") + "'";

                if (filtros.placa != "")
                    sql += " AND tblECVMAX_Veiculo.veiculo_placa = '" + (filtros.placa ?? "").Replace("'", "''") + "'";

                if (filtros.status != "")
                    sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status = '" + (filtros.status ?? "").Replace("'", "''") + "'";

                if (!filtros.numeroLaudo.Equals(0))
                    sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_id = " + filtros.numeroLaudo;

                if (!filtros.codigoTipoVeiculo.Equals(0))
                    sql += " AND tblECVMAX_Veiculo.tipoveiculo_codigo =" + filtros.codigoTipoVeiculo;

                if (!filtros.docProprietario.Equals(0))
                    sql += " AND tblECVMAX_Proprietario.proprietario_doc = " + filtros.docProprietario;

                sql += " AND CONVERT(CHAR(10),tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro,121) BETWEEN '" + Convert.ToDateTime(filtros.dataInicial).ToString("yyyy-MM-dd") + "' AND '" + Convert.ToDateTime(filtros.dataFinal).ToString("yyyy-MM-dd") + "'";

                // The result is read from a table named TBL. A null DataSet is treated as an
                // error, and its message carries the filters serialized to JSON.
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA OS PARAMENTROS INFORMADOS.\n" + JsonConvert.SerializeObject(filtros));

                retorno = new List<RelatorioLaudoTO>();                              
                retorno = ClsUtil.DataTableToList<RelatorioLaudoTO>(ds.Tables["TBL"]);                
            }
            catch (Exception ex)
            {
                // Errors never propagate from here: the caller gets null, and the exception goes
                // to Err.LogError with this method's name and the class namespace.
                retorno = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Returns laudos from both tables that have analise = 1, a status other than 'D' and a
        /// recent registration date. The analysing user's name comes from tblECVMAX_UsuarioWeb
        /// instead of tblECVMAX_Usuario. usuarioECVWebs contributes only company ids.
        /// </summary>
        public List<RelatorioLaudoTO> GetAllListaAnaliseByWeb(List<UsuarioECVWeb> usuarioECVWebs)
        {
            List<RelatorioLaudoTO> retorno = null;

            String sql = "";
            DataSet ds = null;

            try
            {
                // Unlike GetAllListaAnaliseByFiltro, projeto_id is not selected in either half of
                // this query.
                sql = "SELECT tblECVMAX_LaudoTO.laudoTO_id";                
                sql += " , tblECVMAX_LaudoTO.laudoTO_status";
                sql += " , tblECVMAX_LaudoTO.laudoTO_aprovado";
                sql += " , tblECVMAX_LaudoTO.laudoTO_dataCadastro";
                sql += " , tblECVMAX_LaudoTO.laudoTO_mobile AS laudoSISCSV_mobile";
                sql += " , tblECVMAX_LaudoTO.tipoLaudo_id";                
                sql += " , tblECVMAX_LaudoTO.laudoTO_autenticado";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , (SELECT tipoVistoriaTO_nome FROM tblECVMAX_TipoVistoriaTO WHERE tipoVistoriaTO_id = tblECVMAX_LaudoTO.tipoVistoriaTO_id) AS tipoVistoriaTO_nome";
                sql += " , tblECVMAX_AnaliseAndamento.usuario_id";
                sql += " , tblECVMAX_UsuarioWeb.usuario_nome";
                sql += " FROM tblECVMAX_LaudoTO";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario";
                sql += " ON tblECVMAX_LaudoTO.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO";
                sql += " ON tblECVMAX_LaudoTO.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";
                sql += " LEFT JOIN tblECVMAX_AnaliseAndamento";
                sql += " ON tblECVMAX_LaudoTO.laudoTO_id = tblECVMAX_AnaliseAndamento.laudo_id";
                sql += " LEFT JOIN tblECVMAX_UsuarioWeb";
                sql += " ON tblECVMAX_AnaliseAndamento.usuario_id = tblECVMAX_UsuarioWeb.usuario_id";
                sql += " WHERE tblECVMAX_LaudoTO.laudoTO_analise = 1";
                sql += " AND tblECVMAX_LaudoTO.laudoTO_status <> 'D'";
                // DATEDIFF(DAY, ...) counts calendar-day boundaries between registration and now.
                // A limit of < 3 therefore keeps laudos registered today, yesterday or the day
                // before, whatever the hour.
                sql += " AND DATEDIFF(DAY, tblECVMAX_LaudoTO.laudoTO_dataCadastro,getdate()) < 3";

                // A null or empty list adds no company condition, so laudos of every company
                // within the date window are returned.
                if (usuarioECVWebs != null)
                {
                    if(usuarioECVWebs.Count > 0)
                    {
                        // Builds the IN list from each user's empresa_id. For companies 5, 7 and 5
                        // the loop appends 5,7,5, after IN( and Substring drops the final comma;
                        // the closing parenthesis then gives IN(5,7,5), where a repeated id
                        // changes nothing.
                        sql += " AND tblECVMAX_LaudoTO.empresa_id IN(";
                        for (int i = 0; i < usuarioECVWebs.Count; i++)
                        {
                            sql += usuarioECVWebs[i].empresa_id + ",";
                        }
                        sql = sql.Substring(0, sql.Length - 1);
                        sql += ")";
                    }
                }

                // The window, status and company conditions are repeated for
                // tblECVMAX_LaudoSISCSV. The company list is rebuilt because each half of the
                // UNION ALL has its own WHERE.
                sql += " UNION ALL";
                sql += " SELECT tblECVMAX_LaudoSISCSV.laudoSISCSV_id";                
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_aprovado";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile";
                sql += " , tblECVMAX_LaudoSISCSV.tipoLaudo_id";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_autenticado AS laudoTO_autenticado";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";
                sql += " , 'SISCSV' AS tipoVistoriaTO_nome";
                sql += " , tblECVMAX_AnaliseAndamento.usuario_id";
                sql += " , tblECVMAX_UsuarioWeb.usuario_nome";
                sql += " FROM tblECVMAX_LaudoSISCSV";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario";
                sql += " ON tblECVMAX_LaudoSISCSV.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " LEFT JOIN tblECVMAX_AnaliseAndamento";
                sql += " ON tblECVMAX_LaudoSISCSV.laudoSISCSV_id = tblECVMAX_AnaliseAndamento.laudo_id";
                sql += " LEFT JOIN tblECVMAX_UsuarioWeb";
                sql += " ON tblECVMAX_AnaliseAndamento.usuario_id = tblECVMAX_UsuarioWeb.usuario_id";
                sql += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_analise = 1";
                sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status <> 'D'";
                sql += " AND DATEDIFF(DAY, tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro,getdate()) < 3";

                if (usuarioECVWebs != null)
                {
                    if (usuarioECVWebs.Count > 0)
                    {
                        sql += " AND tblECVMAX_LaudoSISCSV.empresa_id IN(";
                        for (int i = 0; i < usuarioECVWebs.Count; i++)
                        {
                            sql += usuarioECVWebs[i].empresa_id + ",";
                        }
                        sql = sql.Substring(0, sql.Length - 1);
                        sql += ")";
                    }
                }

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA OS PARAMENTROS INFORMADOS.");

                // Rows are mapped one at a time with ClsUtil.ToObject, unlike the table-wide
                // ClsUtil.DataTableToList in GetAllListaAnaliseByFiltro. An error on any row makes
                // the whole call return null.
                retorno = new List<RelatorioLaudoTO>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    retorno.Add(ClsUtil.ToObject<RelatorioLaudoTO>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                retorno = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }        

        /// <summary>
        /// Records a finished analysis. The steps run in this order: insert into
        /// tblECVMAX_AnaliseRealizada, choose the laudo table through VerificaTipoLaudo, set that
        /// table's analise column, delete the laudo's in-progress row, then write transaction log
        /// code 23. The three helpers catch their own errors, so a failed status update or delete
        /// does not make the result false.
        /// </summary>
        public bool SalvarAnaliseRealizada(AnaliseRealizada analise)
        {           
            bool retorno = true;
            String sql = "";
            int affectedRows = 0;

            try
            {
                sql = "INSERT INTO tblECVMAX_AnaliseRealizada";
                sql += " (empresa_id";
                sql += " , usuario_id";
                sql += " , laudo_id";
                sql += " , analiseRealizada_aprovada";
                sql += " , analiseRealizada_observacao";
                sql += " , analiseRealizada_proprietario";
                sql += " , analiseRealizada_veiculo";
                sql += " , analiseRealizada_vistoria";
                sql += " , analiseRealizada_imagens";
                sql += " , analiseRealizada_resultado";
                sql += " , analiseRealizada_fotosvideos";
                sql += " , analiseRealizada_dataCadastro)";
                // OleDb binds ? markers by position, not by name, so the Parameters.Add calls
                // below must stay in the same order as this column list.
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = analise.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = analise.usuario_id;
                CM.Parameters.Add("laudo_id", OleDbType.Numeric, 18).Value = analise.laudo_id;
                CM.Parameters.Add("analiseRealizada_aprovada", OleDbType.Boolean).Value = analise.analiseRealizada_aprovada;
                CM.Parameters.Add("analiseRealizada_observacao", OleDbType.LongVarChar).Value = analise.analiseRealizada_observacao;
                CM.Parameters.Add("analiseRealizada_proprietario", OleDbType.Boolean).Value = analise.analiseRealizada_proprietario;
                CM.Parameters.Add("analiseRealizada_veiculo", OleDbType.Boolean).Value = analise.analiseRealizada_veiculo;
                CM.Parameters.Add("analiseRealizada_vistoria", OleDbType.Boolean).Value = analise.analiseRealizada_vistoria;
                CM.Parameters.Add("analiseRealizada_imagens", OleDbType.Boolean).Value = analise.analiseRealizada_imagens;
                CM.Parameters.Add("analiseRealizada_resultado", OleDbType.Boolean).Value = analise.analiseRealizada_resultado;
                CM.Parameters.Add("analiseRealizada_fotosvideos", OleDbType.Boolean).Value = analise.analiseRealizada_fotosvideos;
                // Stamped with the current local time of the machine running this code, passed as
                // formatted text.
                CM.Parameters.Add("analiseRealizada_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                affectedRows = CM.ExecuteNonQuery();
                // Zero affected rows is turned into an exception so that it reaches the catch with
                // the analysis serialized into the message.
                if (affectedRows == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR ANALISE NO DATA CENTER.\n" + JsonConvert.SerializeObject(analise));

                // VerificaTipoLaudo returns true for types flagged in tipoVistoriaTO_denatran and
                // for ids 13 and 17, and false on any lookup error, so an unknown type falls
                // through to tblECVMAX_LaudoTO.
                if (VerificaTipoLaudo(analise.tipoLaudo))
                    SetLaudoAnalisadoSISCSV(analise.laudo_id, analise.analiseRealizada_aprovada);
                else
                    SetLaudoAnalisadoTO(analise.laudo_id, analise.analiseRealizada_aprovada);

                // Deleting the in-progress row clears the analysing user that the list queries
                // show through their LEFT JOIN. If no row existed, the error is only logged.
                ExcluirAnaliseAndamento(analise.laudo_id);

                objLogs = new Logs();
                // Logged with code 23 and the same laudo_id as the code 22 entries that
                // InsertAnaliseEmAndamento and UpdateAnaliseEmAndamento write. If this call
                // throws, the method returns false even though the analysis row was already
                // inserted.
                objLogs.SalvarLogTransacao(23, analise.usuario_id, "FIM ANALISE VISTORIA", 0, analise.laudo_id);
            }
            catch (Exception ex)
            {
                retorno = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }
            finally
            {                
                // Runs on success and on failure alike, including when openConnection itself
                // threw.
                closeConnection();
            }

            return retorno;
        }

        /// <summary>
        /// Same insert and follow-up steps as SalvarAnaliseRealizada, with two differences:
        /// tipoLaudo == 1 picks the laudo table instead of VerificaTipoLaudo, and no transaction
        /// log entry is written.
        /// </summary>
        public bool SalvarAnaliseRealizadaWeb(AnaliseRealizada analise)
        {
            bool retorno = true;
            String sql = "";
            int affectedRows = 0;

            try
            {
                sql = "INSERT INTO tblECVMAX_AnaliseRealizada";
                sql += " (empresa_id";
                sql += " , usuario_id";
                sql += " , laudo_id";
                sql += " , analiseRealizada_aprovada";
                sql += " , analiseRealizada_observacao";
                sql += " , analiseRealizada_proprietario";
                sql += " , analiseRealizada_veiculo";
                sql += " , analiseRealizada_vistoria";
                sql += " , analiseRealizada_imagens";
                sql += " , analiseRealizada_resultado";
                sql += " , analiseRealizada_fotosvideos";
                sql += " , analiseRealizada_dataCadastro)";
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = analise.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = analise.usuario_id;
                CM.Parameters.Add("laudo_id", OleDbType.Numeric, 18).Value = analise.laudo_id;
                CM.Parameters.Add("analiseRealizada_aprovada", OleDbType.Boolean).Value = analise.analiseRealizada_aprovada;
                CM.Parameters.Add("analiseRealizada_observacao", OleDbType.LongVarChar).Value = analise.analiseRealizada_observacao;
                CM.Parameters.Add("analiseRealizada_proprietario", OleDbType.Boolean).Value = analise.analiseRealizada_proprietario;
                CM.Parameters.Add("analiseRealizada_veiculo", OleDbType.Boolean).Value = analise.analiseRealizada_veiculo;
                CM.Parameters.Add("analiseRealizada_vistoria", OleDbType.Boolean).Value = analise.analiseRealizada_vistoria;
                CM.Parameters.Add("analiseRealizada_imagens", OleDbType.Boolean).Value = analise.analiseRealizada_imagens;
                CM.Parameters.Add("analiseRealizada_resultado", OleDbType.Boolean).Value = analise.analiseRealizada_resultado;
                CM.Parameters.Add("analiseRealizada_fotosvideos", OleDbType.Boolean).Value = analise.analiseRealizada_fotosvideos;
                CM.Parameters.Add("analiseRealizada_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                affectedRows = CM.ExecuteNonQuery();
                if (affectedRows == 0)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR ANALISE NO DATA CENTER.\n" + JsonConvert.SerializeObject(analise));

                // tipoLaudo is compared directly: 1 updates tblECVMAX_LaudoSISCSV, and any other
                // value, 0 included, updates tblECVMAX_LaudoTO.
                if(analise.tipoLaudo == 1)
                    SetLaudoAnalisadoSISCSV(analise.laudo_id, analise.analiseRealizada_aprovada);
                else
                    SetLaudoAnalisadoTO(analise.laudo_id, analise.analiseRealizada_aprovada);
                
                ExcluirAnaliseAndamento(analise.laudo_id);
                
            }
            catch (Exception ex)
            {
                retorno = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return retorno;
        }

        /// <summary>
        /// Decides which laudo table a type belongs to for SalvarAnaliseRealizada. It reads
        /// tipoVistoriaTO_denatran for the given tipoVistoriaTO_id, returns it as a bool, and
        /// forces true for ids 13 and 17.
        /// </summary>
        private Boolean VerificaTipoLaudo(int tipoLaudo)
        {
            bool retorno = true;
            String sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT tipoVistoriaTO_denatran FROM tblECVMAX_TipoVistoriaTO WHERE tipoVistoriaTO_id = " + tipoLaudo;
                ds = select(sql);
                if (ds == null)
                    throw new Exception("ERRO AO VERIFICAR TABELA.");

                // Rows[0] throws when the id has no row, and Convert.ToBoolean throws on a NULL
                // column. Both cases end in the catch and return false, even for 13 or 17, because
                // the override below is never reached.
                retorno = Convert.ToBoolean(ds.Tables["TBL"].Rows[0]["tipoVistoriaTO_denatran"]);

                if (tipoLaudo.Equals(13) || tipoLaudo.Equals(17))
                    retorno = true;
                
            }
            catch (Exception ex)
            {
                retorno = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Writes the result of an analysis onto tblECVMAX_LaudoTO: analise becomes 3 when aprovada
        /// is true and 2 otherwise. GetAllListaAnaliseByFiltro and GetAllListaAnalisePRByUsuario
        /// filter on these values.
        /// </summary>
        private void SetLaudoAnalisadoTO(long laudo_id, bool analiseRealizada_aprovada)
        {
            string sql = "";
            int affectedRows = 0;

            try
            {                
                // The new value is bound as a parameter, while laudo_id, a long, is concatenated
                // into the WHERE clause.
                sql = "UPDATE tblECVMAX_LaudoTO SET laudoTO_analise = ? WHERE laudoTO_id = " + laudo_id;

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("laudoTO_analise", OleDbType.Integer).Value = (analiseRealizada_aprovada == true) ? 3 : 2;
                // The row count is not checked and exceptions are discarded without logging, so
                // the caller carries on whether or not a row changed.
                affectedRows = CM.ExecuteNonQuery();
            }
            catch (Exception) { }
            finally 
            {                
                closeConnection();
            }
        }

        /// <summary>
        /// Same as SetLaudoAnalisadoTO, but for tblECVMAX_LaudoSISCSV, writing laudoSISCSV_analise
        /// with the same 3 and 2 values.
        /// </summary>
        private void SetLaudoAnalisadoSISCSV(long laudo_id, bool analiseRealizada_aprovada)
        {
            string sql = "";
            int affectedRows = 0;

            try
            {
                sql = "UPDATE tblECVMAX_LaudoSISCSV SET laudoSISCSV_analise = ? WHERE laudoSISCSV_id = " + laudo_id;

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("laudoSISCSV_analise", OleDbType.Integer).Value = (analiseRealizada_aprovada == true) ? 3 : 2;
                affectedRows = CM.ExecuteNonQuery();
            }
            catch (Exception) { }
            finally
            {                
                closeConnection();
            }

        }
        #endregion

        #region AnaliseMobile
        /// <summary>
        /// Lists one vistoriador's laudos in one company from both tables: analise is 1, 2 or 3,
        /// autenticado is 0, and status is neither 'C' nor 'D'. Each row carries the latest
        /// analysis observation, a Base64 thumbnail of the newest 'TRA' image and the service-order
        /// code.
        /// </summary>
        public List<RelatorioLaudoTO> GetAllListaAnalisePRByUsuario(long empresa_id, long usuario_id)
        {
            List<RelatorioLaudoTO> retorno = null;

            String sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT tblECVMAX_LaudoTO.laudoTO_id";
                sql += " , tblECVMAX_LaudoTO.laudoTO_status";
                sql += " , tblECVMAX_LaudoTO.laudoTO_aprovado";
                // These aliases name the result columns for both halves, so the SISCSV half below
                // renames its columns to match and must keep the same order.
                sql += " , tblECVMAX_LaudoTO.laudoTO_analise AS laudo_analise";
                sql += " , tblECVMAX_LaudoTO.usuario_idVistoriador AS vistoriador_id";
                // Style 121 gives yyyy-mm-dd and style 108 gives hh:mi:ss. Each is cut to CHAR(10)
                // and the two are joined with a space, so this column is text, not a datetime.
                sql += " , (CONVERT(CHAR(10), tblECVMAX_LaudoTO.laudoTO_dataCadastro,121) + ' ' +  CONVERT(CHAR(10), tblECVMAX_LaudoTO.laudoTO_dataCadastro,108) )AS laudoTO_dataCadastro";
                sql += " , tblECVMAX_LaudoTO.laudoTO_mobile AS laudoSISCSV_mobile";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";                
                sql += " , (SELECT tipoVistoriaTO_nome FROM tblECVMAX_TipoVistoriaTO WHERE tipoVistoriaTO_id = tblECVMAX_LaudoTO.tipoVistoriaTO_id) AS tipoVistoriaTO_nome";
                // The highest analiseRealizada_id wins, so a laudo analysed more than once shows
                // the observation from its newest tblECVMAX_AnaliseRealizada row, or NULL if it
                // was never analysed.
                sql += ", (SELECT TOP 1 analiseRealizada_observacao";
                sql += " FROM tblECVMAX_AnaliseRealizada";
                sql += " WHERE laudo_id = tblECVMAX_LaudoTO.laudoTO_id";
                sql += " ORDER BY analiseRealizada_id DESC) AS analise_observacao";
                // Takes the newest image of type 'TRA' by imagemVistoria_id. The SISCSV half reads
                // the same tblECVMAX_ImagemVistoriaTO table, matching vistoriaTO_id against the
                // SISCSV id.
                sql += ", (SELECT TOP 1 imagemVistoria_imagem";
                sql += " FROM tblECVMAX_ImagemVistoriaTO";
                sql += " WHERE imagemVistoria_tipo = 'TRA'";
                sql += " AND vistoriaTO_id = tblECVMAX_LaudoTO.laudoTO_id ORDER BY tblECVMAX_ImagemVistoriaTO.imagemVistoria_id DESC) AS foto_traseira";
                sql += ", tblECVMAX_LaudoTO.ordemServico_id";
                // The service-order code is looked up only within empresa_id, so an order id that
                // belongs to another company yields NULL.
                sql += ", (SELECT ordemServico_codigo FROM tblECVMAX_OrdemServico WHERE ordemServico_id = tblECVMAX_LaudoTO.ordemServico_id AND empresa_id = " + empresa_id + ") AS ordemServico_codigo";
                sql += " FROM tblECVMAX_LaudoTO";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_LaudoTO.proprietario_id = tblECVMAX_Proprietario.proprietario_id";
                sql += " INNER JOIN tblECVMAX_TipoVistoriaTO ON tblECVMAX_LaudoTO.tipoVistoriaTO_id = tblECVMAX_TipoVistoriaTO.tipoVistoriaTO_id";                
                // IN(1,2,3) includes 1 and the two values that SetLaudoAnalisadoTO writes (2 and
                // 3). Laudos therefore stay listed after analysis until laudoTO_autenticado leaves
                // 0 or the status becomes 'C' or 'D'.
                sql += " WHERE tblECVMAX_LaudoTO.laudoTO_analise IN(1,2,3)";                
                sql += " AND tblECVMAX_LaudoTO.laudoTO_autenticado = 0";
                sql += " AND tblECVMAX_LaudoTO.empresa_id = " + empresa_id;
                sql += " AND tblECVMAX_LaudoTO.usuario_idVistoriador = " + usuario_id;
                sql += " AND tblECVMAX_LaudoTO.laudoTO_status NOT IN('C','D')";                
                sql += " UNION ALL";
                sql += " SELECT tblECVMAX_LaudoSISCSV.laudoSISCSV_id AS laudoTO_id";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_status AS laudoTO_status";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_aprovado AS laudoTO_aprovado";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_analise AS laudo_analise";
                sql += " , tblECVMAX_LaudoSISCSV.usuario_idVistoriador AS vistoriador_id";
                sql += " , (CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro,121) + ' ' +  CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro,108) )AS laudoTO_dataCadastro";
                sql += " , tblECVMAX_LaudoSISCSV.laudoSISCSV_mobile";
                sql += " , tblECVMAX_Veiculo.veiculo_placa";
                sql += " , tblECVMAX_Veiculo.veiculo_chassi";
                sql += " , tblECVMAX_Proprietario.proprietario_nomeRazao";                
                sql += " , 'SISCSV' AS tipoVistoriaTO_nome";
                sql += ", (SELECT TOP 1 analiseRealizada_observacao";
                sql += " FROM tblECVMAX_AnaliseRealizada";
                sql += " WHERE laudo_id = tblECVMAX_LaudoSISCSV.laudoSISCSV_id";
                sql += " ORDER BY analiseRealizada_id DESC) AS analise_observacao";
                sql += ", (SELECT TOP 1 imagemVistoria_imagem";
                sql += " FROM tblECVMAX_ImagemVistoriaTO";
                sql += " WHERE imagemVistoria_tipo = 'TRA'";
                sql += " AND vistoriaTO_id = tblECVMAX_LaudoSISCSV.laudoSISCSV_id  ORDER BY tblECVMAX_ImagemVistoriaTO.imagemVistoria_id DESC) AS foto_traseira";
                sql += ", tblECVMAX_LaudoSISCSV.ordemServico_id";
                sql += ", (SELECT ordemServico_codigo FROM tblECVMAX_OrdemServico WHERE ordemServico_id = tblECVMAX_LaudoSISCSV.ordemServico_id AND empresa_id = " + empresa_id + ") AS ordemServico_codigo";
                sql += " FROM tblECVMAX_LaudoSISCSV";
                sql += " INNER JOIN tblECVMAX_Veiculo ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_Proprietario ON tblECVMAX_LaudoSISCSV.proprietario_id = tblECVMAX_Proprietario.proprietario_id";                
                sql += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_analise IN(1,2,3)";                
                sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_autenticado = 0";
                sql += " AND tblECVMAX_LaudoSISCSV.empresa_id = " + empresa_id;
                sql += " AND tblECVMAX_LaudoSISCSV.usuario_idVistoriador = " + usuario_id;
                sql += " AND tblECVMAX_LaudoSISCSV.laudoSISCSV_status NOT IN('C','D')";
                
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA OS PARAMENTROS INFORMADOS.");

                retorno = new List<RelatorioLaudoTO>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    retorno.Add(ClsUtil.ToObject<RelatorioLaudoTO>(ds.Tables["TBL"].Rows[i]));

                    // For each row that has an image, Imagem.GetTumnailImage makes a thumbnail
                    // from foto_traseira and stores it as Base64 in foto_traseira64. Rows without
                    // an image leave foto_traseira64 unset.
                    if (retorno[retorno.Count - 1].foto_traseira != null)
                        retorno[retorno.Count - 1].foto_traseira64 = Convert.ToBase64String(Imagem.GetTumnailImage(retorno[retorno.Count - 1].foto_traseira));

                    // foto_traseira is cleared for every row, so only the Base64 thumbnail reaches
                    // the caller.
                    retorno[retorno.Count - 1].foto_traseira = null;
                }

            }
            catch (Exception ex)
            {
                retorno = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }

        #endregion

        #region Video em Laudo de Análise
        /// <summary>
        /// Returns both videos of a laudo in one VideoAnalise. Both helpers catch their own errors
        /// and return an empty string, so a missing video shows up as an empty field.
        /// codigoResultado -1 is set only if something outside the helpers throws.
        /// </summary>
        public VideoAnalise GetVideoAnalise(long laudo_id, long projeto_id)
        {
            VideoAnalise retorno = null;
            try
            { 
                retorno = new VideoAnalise();
                
                //video 360
                retorno.video360 = GetVideo360(laudo_id, projeto_id);

                //video panoramica
                retorno.videoPanoramica = GetVideoPanoramica(laudo_id);
            }
            catch (Exception ex)
            {
                retorno = new VideoAnalise();
                retorno.codigoResultado = -1;
                retorno.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Finds a panoramic video by the laudo's vehicle plate and registration day. A
        /// tblECVMAX_VideoPanoramica row matches when its plate equals the vehicle's and its date
        /// part (style 121 cut to CHAR(10)) equals the laudo's. The laudo id is tried against both
        /// laudo tables.
        /// </summary>
        private string GetVideoPanoramica(long laudo_id)
        {
            String retorno = "";
            String sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT tblECVMAX_VideoPanoramica.videoPanoramica_pathRemoto AS video";

                sql += " FROM tblECVMAX_LaudoSISCSV";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoSISCSV.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_VideoPanoramica";
                sql += " ON tblECVMAX_Veiculo.veiculo_placa = tblECVMAX_VideoPanoramica.veiculo_placa";
                sql += " WHERE tblECVMAX_LaudoSISCSV.laudoSISCSV_id = " + laudo_id;
                sql += " AND CONVERT(CHAR(10),tblECVMAX_VideoPanoramica.videoPanoramica_dataCadastro,121) = CONVERT(CHAR(10), tblECVMAX_LaudoSISCSV.laudoSISCSV_dataCadastro, 121)";
                sql += " UNION ALL";
                sql += " SELECT tblECVMAX_VideoPanoramica.videoPanoramica_pathRemoto AS video";
                sql += " FROM tblECVMAX_LaudoTO";
                sql += " INNER JOIN tblECVMAX_Veiculo";
                sql += " ON tblECVMAX_LaudoTO.veiculo_id = tblECVMAX_Veiculo.veiculo_id";
                sql += " INNER JOIN tblECVMAX_VideoPanoramica";
                sql += " ON tblECVMAX_Veiculo.veiculo_placa = tblECVMAX_VideoPanoramica.veiculo_placa";
                sql += " WHERE tblECVMAX_LaudoTO.laudoTO_id = " + laudo_id;
                sql += " AND CONVERT(CHAR(10),tblECVMAX_VideoPanoramica.videoPanoramica_dataCadastro,121) = CONVERT(CHAR(10), tblECVMAX_LaudoTO.laudoTO_dataCadastro, 121)";

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM VIDEO PANORÂMICO ENCONTRADO PARA O LAUDO INFORMADO.");

                // The first returned row is used. With no match, Rows[0] throws and the catch
                // returns an empty string without logging, unlike GetVideo360.
                retorno = ds.Tables["TBL"].Rows[0]["video"].ToString();               
            }
            catch (Exception)
            {
                retorno = "";                
            }

            return retorno;

        }

        /// <summary>
        /// Reads the video column of the laudo from whichever table holds that id under the given
        /// projeto_id; both halves alias the column as video.
        /// </summary>
        private String GetVideo360(long laudo_id, long projeto_id)
        {
            String retorno = "";
            String sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT laudoSISCSV_video AS video FROM tblECVMAX_LaudoSISCSV WHERE projeto_id = " + projeto_id + " AND laudoSISCSV_id = " + laudo_id;                
                sql += " UNION ALL";
                sql += " SELECT laudoTO_video AS video FROM tblECVMAX_LaudoTO WHERE projeto_id = " + projeto_id + " AND laudoTO_id = " + laudo_id;

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM VIDEO 360 ENCONTRADO PARA O LAUDO INFORMADO.");

                // A NULL video column becomes an empty string through DBNull.ToString. A missing
                // row throws on Rows[0] and is logged before an empty string is returned.
                retorno = ds.Tables["TBL"].Rows[0]["video"].ToString();                
            }
            catch (Exception ex)
            {
                retorno = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }

            return retorno;
        }
        #endregion

        #region Analise em Andamento
        /// <summary>
        /// Inserts a row marking laudo_id as being analysed by usuario_id; the list queries join
        /// this row to show the analyst. It then logs transaction code 22. It returns the same
        /// object: on failure codigoResultado is -1 and descricaoResultado holds the message, and
        /// on success those fields keep the values the caller set.
        /// </summary>
        public AnaliseAndamento InsertAnaliseEmAndamento(AnaliseAndamento analiseAndamento)
        {
            int affectedRows = 0;
            String sql = "";

            try
            {
                sql = "INSERT INTO tblECVMAX_AnaliseAndamento";
                sql += " (empresa_id";
                sql += " ,usuario_id";
                sql += " ,laudo_id";
                sql += " ,analiseAndamento_tipo";
                sql += " ,analiseAndamento_dataInicio)";
                sql += " VALUES(?,?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = analiseAndamento.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric).Value = analiseAndamento.usuario_id;
                CM.Parameters.Add("laudo_id", OleDbType.Numeric).Value = analiseAndamento.laudo_id;
                CM.Parameters.Add("analiseAndamento_tipo", OleDbType.Numeric).Value = analiseAndamento.analiseAndamento_tipo;
                // The start time is the current local time, passed as formatted text.
                CM.Parameters.Add("analiseAndamento_dataInicio", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                affectedRows = CM.ExecuteNonQuery();
                if (affectedRows == 0)
                    throw new Exception("Ocorreu um problema ao salvar analise em andamento.");

                // The log is written only after a row was inserted. If the log write throws, the
                // inserted row is not removed, but the caller still receives codigoResultado -1.
                objLogs = new LOGS.Logs();
                objLogs.SalvarLogTransacao(22, analiseAndamento.usuario_id, "INICIO ANALISE VISTORIA", analiseAndamento.tipoVistoriaTO_id, analiseAndamento.laudo_id);
            }
            catch (Exception ex)
            {
                // A null argument fails on its first property read inside the try. A new object is
                // created here so the caller still gets a result that carries the error.
                if (analiseAndamento == null)
                    analiseAndamento = new AnaliseAndamento();

                analiseAndamento.codigoResultado = -1;
                analiseAndamento.descricaoResultado = ex.Message;
            }
            finally
            {                
                closeConnection();
            }

            return analiseAndamento;

        }

        /// <summary>
        /// Rewrites every tblECVMAX_AnaliseAndamento row for the laudo with the given company, user
        /// and type, and resets the start time to now. Zero updated rows, for example when no
        /// in-progress row exists yet, is reported as codigoResultado -1, so
        /// InsertAnaliseEmAndamento must have run first for that laudo.
        /// </summary>
        public AnaliseAndamento UpdateAnaliseEmAndamento(AnaliseAndamento analiseAndamento)
        {
            int affectedRows = 0;
            String sql = "";

            try
            {
                sql = "UPDATE tblECVMAX_AnaliseAndamento SET";
                sql += " empresa_id = ?";
                sql += " ,usuario_id = ?";
                sql += " ,laudo_id = ?";
                sql += " ,analiseAndamento_tipo= ?";
                sql += " ,analiseAndamento_dataInicio = ?";
                // The laudo id is read while the SQL is built, so a null argument throws here
                // inside the try and is handled by the catch.
                sql += " WHERE laudo_id = " + analiseAndamento.laudo_id;

                openConnection();
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = analiseAndamento.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric).Value = analiseAndamento.usuario_id;
                CM.Parameters.Add("laudo_id", OleDbType.Numeric).Value = analiseAndamento.laudo_id;
                CM.Parameters.Add("analiseAndamento_tipo", OleDbType.Numeric).Value = analiseAndamento.analiseAndamento_tipo;
                CM.Parameters.Add("analiseAndamento_dataInicio", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                affectedRows = CM.ExecuteNonQuery();
                if (affectedRows == 0)
                    throw new Exception("Ocorreu um problema ao atualizar analise em andamento.");

                objLogs = new LOGS.Logs();
                // Uses the same transaction code 22 as the insert; only the description text
                // differs.
                objLogs.SalvarLogTransacao(22, analiseAndamento.usuario_id, "REINICIO ANALISE VISTORIA", analiseAndamento.tipoVistoriaTO_id, analiseAndamento.laudo_id);
            }
            catch (Exception ex)
            {
                if (analiseAndamento == null)
                    analiseAndamento = new AnaliseAndamento();

                analiseAndamento.codigoResultado = -1;
                analiseAndamento.descricaoResultado = ex.Message;
            }
            finally
            {                
                closeConnection();
            }

            return analiseAndamento;

        }

        /// <summary>
        /// Removes every in-progress row of the laudo once an analysis is saved. Finding nothing to
        /// delete is logged through Err.LogError but not thrown, so SalvarAnaliseRealizada and
        /// SalvarAnaliseRealizadaWeb can still return true.
        /// </summary>
        private void ExcluirAnaliseAndamento(long laudo_id)
        {
            int affectedRows = 0;
            String sql = "";

            try
            {
                sql = "DELETE FROM tblECVMAX_AnaliseAndamento WHERE laudo_id = " + laudo_id;

                openConnection();
                CM = new OleDbCommand(sql, CN);                
                affectedRows = CM.ExecuteNonQuery();
                if (affectedRows == 0)
                    throw new Exception("Ocorreu um problema ao remover laudo da analise em andamento.");
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(MesaAnalise).Namespace);
            }
            finally
            {                
                closeConnection();
            }
        }

        #endregion
    }
}
