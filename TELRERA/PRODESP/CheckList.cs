/*
 * Keeps a local copy of the SP checklist hierarchy in five tables and reads it back: groups,
 * items, item conditions, inspection modes per item, and vehicle types per mode.
 * SyncronizaCheckListProdeSP empties all five tables and reinserts the received tree inside one
 * transaction. It does this through Executar, which relies on the transacaoSync field being set
 * first. GetCheckListSP rebuilds the groups and items for one vehicle type and mode from a sorted
 * join and attaches conditions from a second query. GetAllModalidadesVistoria lists the distinct
 * modes. Errors are logged and reported through codigoResultado -1 or a null list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using LANREDOR.PRODESP;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.PRODESP
{
    /// <summary>
    /// CHECKLIST DA PRODESP (SP): GRUPOS, ITENS, CONDICOES, E EM QUE MODALIDADE E TIPO DE VEICULO CADA ITEM SE APLICA
    /// </summary>
    public class CheckList : DataBase
    {
        /// <summary>
        /// SUBSTITUI O CHECKLIST SP GRAVADO PELO CHECKLIST RECEBIDO DA PRODESP
        /// </summary>
        public CheckListProdesp SyncronizaCheckListProdeSP(CheckListProdesp checkList)
        {
            try
            {
                // Validation happens before the connection opens, so a missing tree fails without
                // touching the stored data.
                if (checkList == null || checkList.GruposItensVistorias == null)
                    throw new Exception("OPS! CHECKLIST PRODESP NÃO INFORMADO.");

                openConnection();
                // Every delete and insert below runs in this transaction. Any exception skips
                // Commit, so none of the changes are committed.
                transacaoSync = CN.BeginTransaction();

                // Deletes run from the deepest level (vehicle types) up to the groups, the reverse
                // of the insert order.
                Executar("DELETE FROM tblECVMAX_TiposVeiculosSP");
                Executar("DELETE FROM tblECVMAX_ModalidadesVistoriaSP");
                Executar("DELETE FROM tblECVMAX_CondicoesItensVistoriaSP");
                Executar("DELETE FROM tblECVMAX_ItensVistoriaSP");
                Executar("DELETE FROM tblECVMAX_GruposItensVistoriasSP");

                foreach (GruposItensVistoria grupo in checkList.GruposItensVistorias)
                {
                    Executar("INSERT INTO tblECVMAX_GruposItensVistoriasSP (Codigo, Descricao) VALUES(?,?)", grupo.Codigo, grupo.Descricao);

                    // A null child list is treated as empty, so a group without items still gets
                    // its own row.
                    foreach (ItensVistoria item in grupo.ItensVistoria ?? new List<ItensVistoria>())
                    {
                        // Each child row stores the codes of all its parents. For example, a
                        // vehicle type row holds the group, item and mode codes, because the
                        // tables are linked by these codes and not by generated ids.
                        Executar("INSERT INTO tblECVMAX_ItensVistoriaSP (grupo_codigo, Codigo, Descricao) VALUES(?,?,?)", grupo.Codigo, item.Codigo, item.Descricao);

                        foreach (CondicoesItensVistoria condicao in item.CondicoesItensVistoria ?? new List<CondicoesItensVistoria>())
                            Executar("INSERT INTO tblECVMAX_CondicoesItensVistoriaSP (grupo_codigo, item_codigo, Codigo, Descricao) VALUES(?,?,?,?)", grupo.Codigo, item.Codigo, condicao.Codigo, condicao.Descricao);

                        foreach (ModalidadesVistoria modalidade in item.ModalidadesVistoria ?? new List<ModalidadesVistoria>())
                        {
                            Executar("INSERT INTO tblECVMAX_ModalidadesVistoriaSP (grupo_codigo, item_codigo, Codigo, Descricao) VALUES(?,?,?,?)", grupo.Codigo, item.Codigo, modalidade.Codigo, modalidade.Descricao);

                            foreach (TiposVeiculos tipo in modalidade.TiposVeiculos ?? new List<TiposVeiculos>())
                                Executar("INSERT INTO tblECVMAX_TiposVeiculosSP (grupo_codigo, item_codigo, modalidade_codigo, Codigo, Descricao) VALUES(?,?,?,?,?)", grupo.Codigo, item.Codigo, modalidade.Codigo, tipo.Codigo, tipo.Descricao);
                        }
                    }
                }

                transacaoSync.Commit();
                // codigoResultado 0 marks success. The object that was passed in is returned with
                // only its result fields changed.
                checkList.codigoResultado = 0;
                checkList.descricaoResultado = "CHECKLIST PRODESP SINCRONIZADO COM SUCESSO.";
            }
            catch (Exception ex)
            {
                // The error path works even when the input was null, so callers always get an
                // object carrying the result code.
                if (checkList == null) checkList = new CheckListProdesp();
                checkList.codigoResultado = -1;
                checkList.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckList).Namespace);
            }
            finally
            {
                // Clearing the field means a later Executar call made outside a sync attaches no
                // transaction.
                if (transacaoSync != null) transacaoSync.Dispose();
                transacaoSync = null;
                closeConnection();
            }

            return checkList;
        }

        /// <summary>
        /// GRUPOS E ITENS QUE SE APLICAM AO TIPO DE VEICULO NA MODALIDADE DE VISTORIA, COM AS CONDICOES DE CADA ITEM
        /// </summary>
        public CheckListProdesp GetCheckListSP(long tipoVeiculo_codigo, long modalidadeVistoria_codigo)
        {
            CheckListProdesp checkList = null;
            string sql = "";
            DataSet itens = null;
            DataSet condicoes = null;

            try
            {
                // DISTINCT collapses repeated (group, item) pairs. An item reached through several
                // matching vehicle-type rows appears once.
                sql = "SELECT DISTINCT tblECVMAX_GruposItensVistoriasSP.Codigo AS grupo_codigo";
                sql += " , tblECVMAX_GruposItensVistoriasSP.Descricao AS grupo_descricao";
                sql += " , tblECVMAX_ItensVistoriaSP.Codigo AS item_codigo";
                sql += " , tblECVMAX_ItensVistoriaSP.Descricao AS item_descricao";
                sql += " FROM tblECVMAX_TiposVeiculosSP";
                sql += " INNER JOIN tblECVMAX_ItensVistoriaSP ON tblECVMAX_TiposVeiculosSP.grupo_codigo = tblECVMAX_ItensVistoriaSP.grupo_codigo";
                sql += " AND tblECVMAX_TiposVeiculosSP.item_codigo = tblECVMAX_ItensVistoriaSP.Codigo";
                sql += " INNER JOIN tblECVMAX_GruposItensVistoriasSP ON tblECVMAX_ItensVistoriaSP.grupo_codigo = tblECVMAX_GruposItensVistoriasSP.Codigo";
                // The mode and vehicle type codes filter the vehicle-type rows, and these then
                // pick out their items and groups.
                sql += " WHERE tblECVMAX_TiposVeiculosSP.modalidade_codigo = " + modalidadeVistoria_codigo.ToString();
                sql += " AND tblECVMAX_TiposVeiculosSP.Codigo = " + tipoVeiculo_codigo.ToString();
                // Sorting by group code lets the loop below start a new group only when the code
                // changes. Without it, rows of one group could split into several group entries.
                sql += " ORDER BY grupo_codigo, item_codigo";

                itens = select(sql);
                if (itens == null)
                    throw new Exception("OPS! NENHUM ITEM DE VISTORIA SP ENCONTRADO PARA O TIPO DE VEÍCULO E A MODALIDADE INFORMADOS.");

                sql = "SELECT grupo_codigo, item_codigo, Codigo, Descricao";
                sql += " FROM tblECVMAX_CondicoesItensVistoriaSP";
                sql += " ORDER BY grupo_codigo, item_codigo, Codigo";

                // All conditions are loaded once and matched to each item in memory. A null result
                // leaves every item with an empty condition list.
                condicoes = select(sql);

                checkList = new CheckListProdesp();
                checkList.GruposItensVistorias = new List<GruposItensVistoria>();
                GruposItensVistoria grupo = null;

                foreach (DataRow row in itens.Tables["TBL"].Rows)
                {
                    // Example: rows with (group, item) (1,10), (1,11), (2,5) create group 1
                    // holding items 10 and 11, then group 2 holding item 5.
                    if (grupo == null || grupo.Codigo != Convert.ToInt64(row["grupo_codigo"]))
                    {
                        grupo = new GruposItensVistoria();
                        grupo.Codigo = Convert.ToInt64(row["grupo_codigo"]);
                        grupo.Descricao = row["grupo_descricao"].ToString();
                        grupo.ItensVistoria = new List<ItensVistoria>();
                        checkList.GruposItensVistorias.Add(grupo);
                    }

                    ItensVistoria item = new ItensVistoria();
                    item.grupo_codigo = grupo.Codigo;
                    item.Codigo = Convert.ToInt64(row["item_codigo"]);
                    item.Descricao = row["item_descricao"].ToString();
                    item.CondicoesItensVistoria = new List<CondicoesItensVistoria>();

                    if (condicoes != null)
                    {
                        // DataTable.Select filters the loaded conditions by this item's group and
                        // item codes, which are both numbers written into the filter text.
                        foreach (DataRow condicao in condicoes.Tables["TBL"].Select("grupo_codigo = " + item.grupo_codigo + " AND item_codigo = " + item.Codigo))
                            item.CondicoesItensVistoria.Add(ClsUtil.ToObject<CondicoesItensVistoria>(condicao));
                    }

                    grupo.ItensVistoria.Add(item);
                }
            }
            catch (Exception ex)
            {
                // If the first query found nothing, checkList is still null and a new object
                // carries the error. A failure partway through the build instead returns the
                // partial tree with the error fields set.
                if (checkList == null) checkList = new CheckListProdesp();
                checkList.codigoResultado = -1;
                checkList.descricaoResultado = ex.Message;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckList).Namespace);
            }

            return checkList;
        }

        /// <summary>
        /// MODALIDADES DE VISTORIA DO CHECKLIST SP
        /// </summary>
        public List<ModalidadesVistoria> GetAllModalidadesVistoria()
        {
            List<ModalidadesVistoria> modalidades = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                // DISTINCT is needed because the sync writes one mode row per item, so the same
                // mode code repeats across items.
                sql = "SELECT DISTINCT Codigo, Descricao";
                sql += " FROM tblECVMAX_ModalidadesVistoriaSP";
                sql += " ORDER BY Codigo";

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUMA MODALIDADE DE VISTORIA SP ENCONTRADA NO DATA CENTER.");

                modalidades = ClsUtil.DataTableToList<ModalidadesVistoria>(ds.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                modalidades = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckList).Namespace);
            }

            return modalidades;
        }

        /// <summary>
        /// Transaction shared by SyncronizaCheckListProdeSP and Executar. It is set when a sync
        /// begins and cleared in that method's finally.
        /// </summary>
        private OleDbTransaction transacaoSync;

        /// <summary>
        /// Runs on the inherited CN, so the connection must already be open. Each value becomes a
        /// positional parameter: strings as VarChar, anything else as Numeric, and null as DBNull.
        /// A null value is not a string, so its parameter is typed Numeric.
        /// </summary>
        private void Executar(string sql, params object[] valores)
        {
            CM = new OleDbCommand(sql, CN);
            CM.Transaction = transacaoSync;
            for (int i = 0; i < valores.Length; i++)
                CM.Parameters.Add("", valores[i] is string ? OleDbType.VarChar : OleDbType.Numeric).Value = valores[i] ?? DBNull.Value;
            CM.ExecuteNonQuery();
        }
    }
}
