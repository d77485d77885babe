/*
 * Reads inspection-type records and a report id from database tables through the inherited select
 * method, reading rows from the "TBL" table of the returned DataSet. Inspection-type rows become
 * LANREDOR.TipoVistoriaTO objects through ClsUtil.ToObject. Each method builds its own SQL text,
 * runs one query and handles failure in its own way. The list lookup returns null, the single
 * lookup returns an object carrying code -7000 and the message, and the report lookup returns 0.
 * The first two also pass the exception to Err.LogError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.LAUDO
{
    public class TipoVistoriaTO : DataBase
    {
        /// <summary>
        /// Builds one object per row, in row order. A null DataSet gives null rather than an empty
        /// list, while a DataSet whose table has zero rows gives an empty list.
        /// </summary>
        public List<LANREDOR.TipoVistoriaTO> getAllTipoVistoriaTO()
        {
            List<LANREDOR.TipoVistoriaTO> list = null;
            string query = "";
            try
            {
                query = "SELECT tipoVistoriaTO_id";
                query += " ,motivoVistoria_id";
                query += " ,tipoVistoriaTO_nome";
                query += " ,tipoVistoriaTO_descricao";
                query += " ,tipoVistoriaTO_valorFixa";
                query += " ,tipoVistoriaTO_valorMovel";
                query += " ,tipoVistoriaTO_ativo";
                query += " ,projeto_id";
                query += " ,tipoVistoriaTO_dataCadastro";
                query += " ,tipoVistoriaTO_denatran";
                query += " FROM tblECVMAX_TipoVistoriaTO";

                DataSet ds = select(query);
                if (null == ds) return null;

                list = new List<LANREDOR.TipoVistoriaTO>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    list.Add(ClsUtil.ToObject<LANREDOR.TipoVistoriaTO>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                // A failure partway through mapping discards the rows already added, so callers
                // get either the whole list or null.
                list = null;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoVistoriaTO).Namespace);
            }
            return list;
        }

        public LANREDOR.TipoVistoriaTO getTipoVistoriaTOById(long idTipoVistoriaTO)
        {
            LANREDOR.TipoVistoriaTO tipoVistoriaTO = null;
            string query = "";
            try
            {
                query = "SELECT tipoVistoriaTO_id";
                query += " ,tipoVistoriaTO_nome";
                query += " ,tipoVistoriaTO_descricao";
                query += " ,tipoVistoriaTO_valorFixa";
                query += " ,tipoVistoriaTO_valorMovel";
                query += " ,tipoVistoriaTO_ativo";
                query += " ,tipoVistoriaTO_dataCadastro";
                query += " FROM tblECVMAX_TipoVistoriaTO";
                // The id is a long, so its text holds only digits and an optional minus sign.
                query += " WHERE tipoVistoriaTO_id = " + idTipoVistoriaTO.ToString();
                query += " ORDER BY tipoVistoriaTO_descricao";

                DataSet ds = select(query);
                if (null == ds) throw new Exception("OPS! NENHUM TIPO DE VISTORIA TO ENCONTRADO PARA O PARÊMTRO INFORMADO.");

                // Only the first row is mapped. If the table has no rows, Rows[0] throws and the
                // catch below builds the error object.
                tipoVistoriaTO = ClsUtil.ToObject<LANREDOR.TipoVistoriaTO>(ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // Callers tell failure from success by codigoResultado being -7000 and read the
                // exception message from descricaoResultado.
                tipoVistoriaTO = new LANREDOR.TipoVistoriaTO();
                tipoVistoriaTO.codigoResultado = -7000;
                tipoVistoriaTO.descricaoResultado = ex.Message;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(TipoVistoriaTO).Namespace);
            }
            return tipoVistoriaTO;
        }
        /// <summary>
        /// Looks in two report tables for a report registered today for the order, skipping
        /// statuses 'C' and 'D'. Returns 0 when none is found or anything fails.
        /// </summary>
        public long GetLaudoIDByOrdemServico(long ordemServico_id)
        {
            DataSet ds = null;
            string query = "";
            long idLaudo = 0;
            try
            {
                query = "SELECT TOP 1 laudoTO_id AS laudo_id, laudoTO_dataCadastro AS dataCadastro FROM tblECVMAX_LaudoTO";
                query += " WHERE ordemServico_id = " + ordemServico_id.ToString();
                query += " AND laudoTO_status NOT IN('C','D')";
                // The first ten characters of style 121 are the yyyy-mm-dd date, which is compared
                // with the application clock's date in the same format, so only rows from the
                // current day match.
                query += " AND CONVERT(CHAR(10), laudoTO_dataCadastro, 121) ='" + DateTime.Now.ToString("yyyy-MM-dd") + "'";

                query += " UNION ALL";

                query += " SELECT TOP 1 laudoSISCSV_id AS laudo_id, laudoSISCSV_dataCadastro AS dataCadastro FROM tblECVMAX_LaudoSISCSV";
                query += " WHERE ordemServico_id = " + ordemServico_id.ToString();
                query += " AND laudoSISCSV_status NOT IN('C','D')";
                query += " AND CONVERT(CHAR(10), laudoSISCSV_dataCadastro, 121) ='" + DateTime.Now.ToString("yyyy-MM-dd") + "'";

                // This ORDER BY sorts the whole union, so of at most two rows, one per table, the
                // newer comes first for Rows[0].
                query += " ORDER BY dataCadastro DESC";

                ds = select(query);

                if (null == ds) throw new Exception("Nenhum laudo encontrado para a ordem de servico informada.");

                // An empty result makes Rows[0] throw, and the catch then returns 0.
                idLaudo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["laudo_id"].ToString());
            }
            catch (Exception e)
            {
                idLaudo = 0;
            }
            return idLaudo;
        }
    }
}
