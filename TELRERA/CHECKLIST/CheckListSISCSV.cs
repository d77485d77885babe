/*
 * Reads and writes vehicle inspection checklists, organised as groups, items and conditions, in
 * two saved variants: tblECVMAX_CheckListVistoria, used by the SISCSV methods, and
 * tblECVMAX_CheckListVistoriaTO, used by the TO methods. Catalogue queries join the
 * classification, group and item tables, turn the sorted flat rows into a CheckList tree and fetch
 * conditions with one extra query per item. Laudo queries rebuild the tree from saved rows, either
 * grouped in memory from a single query or through a cascade of per-group and per-item queries
 * that also return descriptions. Saves replace a laudo's whole checklist inside one transaction: a
 * delete, then one insert per condition. Exceptions are logged through Err.LogError, and the
 * method then returns null, false or an empty string.
 */
using LANREDOR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.CHECKLIST
{
    /// <summary>
    /// Inherits select and openConnection from DataBase. Every reader here treats a null DataSet
    /// from select as a failure.
    /// </summary>
    public class CheckListSISCSV : DataBase
    {
        /// <summary>
        /// Builds the catalogue checklist for one vehicle classification, with active groups and
        /// items only and every condition defined for each item. Rows arrive sorted by group and
        /// then item, and a new CheckList starts whenever the group code changes. Example: rows
        /// (group 1, item 10), (1, 11), (2, 5) give two entries, group 1 with items 10 and 11 and
        /// group 2 with item 5. The result is an empty list when nothing matches and null if
        /// anything throws.
        /// </summary>
        public List<LANREDOR.CheckList> getCheckListSISCSVByClassificacaoCodigo(long codigo)
        {
            List<LANREDOR.CheckList> lista = null;
            string sql = "";
            DataSet retorno = null;
            // Group code of the previous row. It is compared with each row to find the group
            // boundaries that the ORDER BY makes contiguous.
            long antigo = 0;
            try
            {
                sql = "SELECT ";
                sql += " DISTINCT tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo";
                sql += " , tblECVMAX_ClassificacaoAplicavel.classificacaoVeiculo_codigo";
                sql += " , tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo";
                sql += " , tblECVMAX_GrupoItensVistoria.grupoItensVistoria_descricao";
                sql += " , tblECVMAX_ItensVistoria.itensVistoria_descricao";
                sql += " FROM tblECVMAX_ClassificacaoAplicavel";
                sql += " INNER JOIN tblECVMAX_GrupoItensVistoria ON tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo = tblECVMAX_GrupoItensVistoria.grupoItensVistoria_codigo";
                sql += " INNER JOIN tblECVMAX_ItensVistoria ON tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo = tblECVMAX_ItensVistoria.itensVistoria_codigo";
                sql += " AND tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo = tblECVMAX_ItensVistoria.grupoItensVistoria_codigo";
                // The classification must equal the argument and also be non-zero, so passing 0
                // produces an empty list.
                sql += " WHERE tblECVMAX_ClassificacaoAplicavel.classificacaoVeiculo_codigo = " + codigo;
                sql += " AND tblECVMAX_ClassificacaoAplicavel.classificacaoVeiculo_codigo <> 0";
                sql += " AND tblECVMAX_GrupoItensVistoria.grupoItensVistoria_ativo=1";
                sql += " AND tblECVMAX_ItensVistoria.itensVistoria_ativo=1";
                sql += " ORDER BY tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo, tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo";
                retorno = select(sql);
                // A null DataSet is turned into an exception so the catch logs the classification
                // code.
                if (retorno == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CHECKLISTSISCSV."
                        + "\nCLASSIFICACAO CODIGO: " + codigo);
                lista = new List<LANREDOR.CheckList>();
                LANREDOR.CheckList check = null;
                for (int i = 0; i < retorno.Tables[0].Rows.Count; i++)
                {
                    // A new group code starts a new CheckList and adds that row as its first item.
                    // The following rows of the same group take the else branch and append to this
                    // same check object.
                    if (antigo != Convert.ToInt64(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]))
                    {
                        check = new LANREDOR.CheckList();
                        check.grupo = new LANREDOR.GrupoItensVistoria();
                        check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]);
                        check.grupo.grupoItensVistoria_descricao = retorno.Tables[0].Rows[i]["grupoItensVistoria_descricao"].ToString();
                        check.itens = new List<LANREDOR.ItemCheckList>();
                        LANREDOR.ItemCheckList item = new LANREDOR.ItemCheckList();
                        item.item = new LANREDOR.ItensVistoria();
                        item.item.grupoItensVistoria_codigo = check.grupo.grupoItensVistoria_codigo;
                        item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["itensVistoria_codigo"]);
                        item.item.itensVistoria_descricao = retorno.Tables[0].Rows[i]["itensVistoria_descricao"].ToString();
                        check.itens.Add(item);
                        //Buscavimos as condições desse item                          
                        check.itens[check.itens.Count - 1].condicoes = getCondicoesItemByIdGrupoIdItem(check.grupo.grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                        antigo = Convert.ToInt32(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]);
                        lista.Add(check);
                    }
                    else
                    {
                        // Relies on check still pointing at the group opened by an earlier row,
                        // which the group-then-item sort guarantees.
                        LANREDOR.ItemCheckList item = new LANREDOR.ItemCheckList();
                        item.item = new LANREDOR.ItensVistoria();
                        item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["itensVistoria_codigo"]);
                        item.item.itensVistoria_descricao = retorno.Tables[0].Rows[i]["itensVistoria_descricao"].ToString();
                        item.item.grupoItensVistoria_codigo = check.grupo.grupoItensVistoria_codigo;
                        check.itens.Add(item);
                        //Buscavimos as condições desse item                          
                        check.itens[check.itens.Count - 1].condicoes = getCondicoesItemByIdGrupoIdItem(check.grupo.grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                    }
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Groups rows like the per-classification method but has no WHERE clause, so it reads
        /// every classification and includes inactive groups and items. A group/item pair linked to
        /// several classifications appears once per classification, adjacent after sorting.
        /// Example: group 3 item 7 under classifications 1 and 2 still yields a single item 7 in
        /// group 3, because the Exists test in the else branch drops the repeat.
        /// </summary>
        public List<LANREDOR.CheckList> getAllCheckList()
        {
            List<LANREDOR.CheckList> lista = null;
            string sql = "";
            DataSet retorno = null;
            long antigo = 0;
            try
            {
                sql = "SELECT ";
                sql += " DISTINCT tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo";
                sql += " , tblECVMAX_ClassificacaoAplicavel.classificacaoVeiculo_codigo";
                sql += " , tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo";
                sql += " , tblECVMAX_GrupoItensVistoria.grupoItensVistoria_descricao";
                sql += " , tblECVMAX_ItensVistoria.itensVistoria_descricao";
                sql += " FROM tblECVMAX_ClassificacaoAplicavel";
                sql += " INNER JOIN tblECVMAX_GrupoItensVistoria ON tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo = tblECVMAX_GrupoItensVistoria.grupoItensVistoria_codigo";
                sql += " INNER JOIN tblECVMAX_ItensVistoria ON tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo = tblECVMAX_ItensVistoria.itensVistoria_codigo";
                sql += " AND tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo = tblECVMAX_ItensVistoria.grupoItensVistoria_codigo";
                sql += " ORDER BY tblECVMAX_ClassificacaoAplicavel.grupoItensVistoria_codigo, tblECVMAX_ClassificacaoAplicavel.itensVistoria_codigo";
                retorno = select(sql);
                if (retorno == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR CHECKLIST.");

                lista = new List<LANREDOR.CheckList>();
                LANREDOR.CheckList check = null;
                for (int i = 0; i < retorno.Tables[0].Rows.Count; i++)
                {
                    if (antigo != Convert.ToInt64(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]))
                    {
                        check = new LANREDOR.CheckList();
                        check.grupo = new LANREDOR.GrupoItensVistoria();
                        check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]);
                        check.grupo.grupoItensVistoria_descricao = retorno.Tables[0].Rows[i]["grupoItensVistoria_descricao"].ToString();
                        check.itens = new List<LANREDOR.ItemCheckList>();
                        LANREDOR.ItemCheckList item = new LANREDOR.ItemCheckList();
                        item.item = new LANREDOR.ItensVistoria();
                        item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["itensVistoria_codigo"]);
                        item.item.itensVistoria_descricao = retorno.Tables[0].Rows[i]["itensVistoria_descricao"].ToString();
                        check.itens.Add(item);
                        //Buscavimos as condições desse item                       
                        check.itens[check.itens.Count - 1].condicoes = getCondicoesItemByIdGrupoIdItem(check.grupo.grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                        antigo = Convert.ToInt32(retorno.Tables[0].Rows[i]["grupoItensVistoria_codigo"]);
                        lista.Add(check);
                    }
                    else
                    {
                        LANREDOR.ItemCheckList item = new LANREDOR.ItemCheckList();
                        item.item = new LANREDOR.ItensVistoria();
                        item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables[0].Rows[i]["itensVistoria_codigo"]);
                        item.item.itensVistoria_descricao = retorno.Tables[0].Rows[i]["itensVistoria_descricao"].ToString();
                        // Skips an item already in the current group, so the condition query below
                        // runs once per distinct item instead of once per classification.
                        if (check.itens.Exists(c => c.item.itensVistoria_codigo == item.item.itensVistoria_codigo)) continue;
                        check.itens.Add(item);
                        //Buscavimos as condições desse item                      
                        check.itens[check.itens.Count - 1].condicoes = getCondicoesItemByIdGrupoIdItem(check.grupo.grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                    }
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Lists the code and description of each condition defined for one group/item pair,
        /// matching on both keys, in database order since there is no ORDER BY. The result is an
        /// empty list when none exist and null, after logging, when the query fails.
        /// </summary>
        public List<LANREDOR.CondicaoItem> getCondicoesItemByIdGrupoIdItem(long idGrupo, long idItem)
        {
            List<LANREDOR.CondicaoItem> lista = null;
            string sql;
            DataSet var = null;
            try
            {
                sql = "SELECT ";
                sql += "condicaoItem_codigo";
                sql += " , condicaoItem_descricao";
                sql += " FROM tblECVMAX_CondicaoItem";
                sql += " WHERE itensVistoria_codigo = " + idItem;
                sql += " AND grupoItensVistoria_codigo = " + idGrupo;
                var = select(sql);
                if (var == null)
                    throw new Exception("OCORREU UM ERRO AO BUSCAR CONDICOES DO ITEM."
                        + "\nIDGRUPO: " + idGrupo
                        + "\nIDITEM: " + idItem);
                lista = new List<LANREDOR.CondicaoItem>();
                for (int i = 0; i < var.Tables[0].Rows.Count; i++)
                {
                    LANREDOR.CondicaoItem c = new LANREDOR.CondicaoItem();
                    // The code is converted with ToInt32 before being stored.
                    c.condicaoItem_codigo = Convert.ToInt32(var.Tables[0].Rows[i]["condicaoItem_codigo"]);
                    c.condicaoItem_descricao = var.Tables[0].Rows[i]["condicaoItem_descricao"].ToString();
                    lista.Add(c);
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Replaces the saved checklist of one vistoria. Inside one transaction it deletes every
        /// existing row for idVistoria, then inserts one row per condition of every item of every
        /// group. Example: 2 groups holding 3 items with 2 conditions each produce 6 inserts. An
        /// item with an empty condition list writes nothing, and an empty lista leaves the vistoria
        /// with no rows. Returns true after commit and false after rollback.
        /// </summary>
        public bool salvarCheckListVistoriaSISCSV(long idVistoria, List<LANREDOR.CheckList> lista)
        {
            bool retorno = true;
            string sql = "";
            int var = 0;
            OleDbTransaction TR = null;
            try
            {
                openConnection();
                TR = CN.BeginTransaction();
                // The delete runs on the same transaction, so a rollback undoes it together with
                // the inserts. It logs and swallows its own exceptions, so a failed delete does
                // not by itself stop the inserts.
                deleteAllCheckListVistoria(idVistoria, TR);
                sql = "INSERT INTO tblECVMAX_CheckListVistoria";
                sql += " (vistoria_id";
                sql += " , grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo)";
                // OleDb binds ? placeholders by position, not by name, so the four Parameters.Add
                // calls below must keep this column order.
                sql += " VALUES(?,?,?,?)";
                for (int i = 0; i < lista.Count; i++)
                {
                    for (int j = 0; j < lista[i].itens.Count; j++)
                    {
                        for (int h = 0; h < lista[i].itens[j].condicoes.Count; h++)
                        {
                            // A new command is built for each row, and every one is enlisted in
                            // TR.
                            CM = new OleDbCommand(sql, CN, TR);
                            CM.Parameters.Add("vistoria_id", OleDbType.Numeric, 18).Value = idVistoria;
                            CM.Parameters.Add("grupoItensVistoria_codigo", OleDbType.Numeric, 18).Value = lista[i].grupo.grupoItensVistoria_codigo;
                            CM.Parameters.Add("itensVistoria_codigo", OleDbType.Numeric, 18).Value = lista[i].itens[j].item.itensVistoria_codigo;
                            CM.Parameters.Add("condicaoItem_codigo", OleDbType.Numeric, 18).Value = lista[i].itens[j].condicoes[h].condicaoItem_codigo;
                            var = CM.ExecuteNonQuery();
                            // A count of zero affected rows is treated as a failure. The throw
                            // reaches the catch, which rolls back the delete and all earlier
                            // inserts.
                            if (var == 0)
                                throw new Exception("OCORREU UM PROBLEMA AO SALVAR CHECKLIST VISTORIA.");
                        }
                    }
                }
                // Commit is reached only after every insert has reported a row.
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                // TR is null only when the failure came before BeginTransaction, such as in
                // openConnection, so there is nothing to roll back.
                if (TR != null) TR.Rollback();
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Removes every checklist row of one vistoria through the caller's transaction. The
        /// affected count is not checked, so deleting zero rows, as for a new vistoria, is normal.
        /// </summary>
        private void deleteAllCheckListVistoria(long idVistoria, OleDbTransaction TR)
        {
            string sql = "";
            int var = 0;
            try
            {
                sql = "DELETE FROM ";
                sql += "tblECVMAX_CheckListVistoria ";
                sql += " WHERE vistoria_id = " + idVistoria;
                CM = new OleDbCommand(sql, CN, TR);
                var = CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
        }

        /// <summary>
        /// Follows the same replace-in-one-transaction steps as salvarCheckListVistoriaSISCSV, but
        /// writes to tblECVMAX_CheckListVistoriaTO and clears it through
        /// deleteAllCheckListVistoriaTO.
        /// </summary>
        public bool salvarCheckListVistoriaTO(long idVistoria, List<LANREDOR.CheckList> lista)
        {
            bool retorno = true;
            string sql = "";
            int var = 0;
            OleDbTransaction TR = null;
            try
            {
                openConnection();
                TR = CN.BeginTransaction();
                deleteAllCheckListVistoriaTO(idVistoria, TR);
                sql = "INSERT INTO tblECVMAX_CheckListVistoriaTO";
                sql += " (vistoria_id";
                sql += " , grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo)";
                sql += " VALUES(?,?,?,?)";
                for (int i = 0; i < lista.Count; i++)
                {
                    for (int j = 0; j < lista[i].itens.Count; j++)
                    {
                        for (int h = 0; h < lista[i].itens[j].condicoes.Count; h++)
                        {
                            CM = new OleDbCommand(sql, CN, TR);
                            CM.Parameters.Add("vistoria_id", OleDbType.Numeric, 18).Value = idVistoria;
                            CM.Parameters.Add("grupoItensVistoria_codigo", OleDbType.Numeric, 18).Value = lista[i].grupo.grupoItensVistoria_codigo;
                            CM.Parameters.Add("itensVistoria_codigo", OleDbType.Numeric, 18).Value = lista[i].itens[j].item.itensVistoria_codigo;
                            CM.Parameters.Add("condicaoItem_codigo", OleDbType.Numeric, 18).Value = lista[i].itens[j].condicoes[h].condicaoItem_codigo;
                            var = CM.ExecuteNonQuery();
                            if (var == 0)
                                throw new Exception("OCORREU UM PROBLEMA AO SALVAR CHECKLIST VISTORIA TO.");
                        }
                    }
                }
                TR.Commit();
            }
            catch (Exception ex)
            {
                retorno = false;
                if (TR != null) TR.Rollback();
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Rebuilds the saved tree of one laudo from a single query, grouping in memory with
        /// DataTable.Select instead of relying on row order. Only codes are filled and descriptions
        /// are not set. Example: rows (1,10,100), (1,10,101), (1,11,100), (2,5,1) give group 1 with
        /// item 10 [100, 101] and item 11 [100], then group 2 with item 5 [1]. Groups keep the
        /// order in which they first appear.
        /// </summary>
        public List<LANREDOR.CheckList> getCheckListSISCSVByLaudoID(long idLaudo)
        {
            List<LANREDOR.CheckList> listaCheck = null;

            string sql;
            DataSet retorno;
            DataRow[] rowCheck, rowItens;
            string filter = "";
            try
            {
                sql = "SELECT";
                sql += " grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE vistoria_id = " + idLaudo;

                retorno = select(sql);
                // A null DataSet returns null without logging, while a later exception is logged
                // and also returns null.
                if (retorno == null)
                    return null;

                listaCheck = new List<CheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CheckList check = new CheckList();
                    check.grupo = new GrupoItensVistoria();
                    check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_codigo"]);
                    // Any later row of an already built group is skipped, because that group's
                    // first row collected all of its rows through the filter below.
                    if (listaCheck.Exists(c => c.grupo.grupoItensVistoria_codigo == check.grupo.grupoItensVistoria_codigo)) continue;
                    check.itens = new List<ItemCheckList>();

                    filter = "grupoItensVistoria_codigo = " + check.grupo.grupoItensVistoria_codigo;
                    rowCheck = retorno.Tables["TBL"].Select(filter);
                    for (int j = 0; j < rowCheck.Length; j++)
                    {
                        ItemCheckList item = new ItemCheckList();
                        item.item = new ItensVistoria();
                        item.item.itensVistoria_codigo = Convert.ToInt64(rowCheck[j]["itensVistoria_codigo"]);
                        if (check.itens.Exists(c => c.item.itensVistoria_codigo == item.item.itensVistoria_codigo)) continue;
                        item.condicoes = new List<CondicaoItem>();

                        // The second filter narrows the rows to one group/item pair, and each
                        // matching row adds one condition code, duplicates included.
                        filter = "grupoItensVistoria_codigo = " + check.grupo.grupoItensVistoria_codigo + " AND itensVistoria_codigo =" + item.item.itensVistoria_codigo;
                        rowItens = retorno.Tables["TBL"].Select(filter);

                        // The item is added before its conditions are filled, and the loop below
                        // writes through check.itens[Count - 1], which is this item.
                        check.itens.Add(item);

                        for (int h = 0; h < rowItens.Length; h++)
                        {
                            CondicaoItem condicao = new CondicaoItem();
                            condicao.condicaoItem_codigo = Convert.ToInt64(rowItens[h]["condicaoItem_codigo"]);
                            check.itens[check.itens.Count - 1].condicoes.Add(condicao);
                        }
                    }
                    listaCheck.Add(check);
                }
            }
            catch (Exception ex)
            {
                listaCheck = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCheck;
        }

        /// <summary>
        /// Returns the raw saved rows of a laudo without building objects. The caller gets null
        /// both when select returns null and when it throws.
        /// </summary>
        public DataSet getDataSetCheckListSISCSVByLaudoID(long idLaudo)
        {
            string sql;
            DataSet retorno;
            try
            {
                sql = "SELECT";
                sql += " grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE vistoria_id = " + idLaudo;
                retorno = select(sql);
                if (retorno == null)
                    return null;
            }
            catch (Exception ex)
            {
                retorno = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Returns the saved SISCSV rows of a laudo, with each code's description fetched by a
        /// correlated subquery. Sorting is by group only, so rows within a group keep database
        /// order. A code with no matching catalogue row leaves its description column NULL.
        /// </summary>
        public DataSet GetCheckListNCSISCSV(long laudo_id)
        {
            string sql;
            DataSet checklist;
            try
            {
                sql = "SELECT";
                sql += " grupoItensVistoria_codigo";
                sql += " , (SELECT grupoItensVistoria_descricao FROM tblECVMAX_GrupoItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoria.grupoItensVistoria_codigo) AS grupoItensVistoria_descricao";
                sql += " , itensVistoria_codigo";
                sql += " , (SELECT itensVistoria_descricao FROM tblECVMAX_ItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoria.grupoItensVistoria_codigo AND itensVistoria_codigo = tblECVMAX_CheckListVistoria.itensVistoria_codigo) AS itensVistoria_descricao";
                sql += " , condicaoItem_codigo";
                sql += " ,(SELECT condicaoItem_descricao FROM tblECVMAX_CondicaoItem WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoria.grupoItensVistoria_codigo AND itensVistoria_codigo = tblECVMAX_CheckListVistoria.itensVistoria_codigo AND condicaoItem_codigo = tblECVMAX_CheckListVistoria.condicaoItem_codigo) AS condicaoItem_descricao";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE tblECVMAX_CheckListVistoria.vistoria_id = " + laudo_id;
                sql += " ORDER BY grupoItensVistoria_codigo";
                checklist = select(sql);
                if (checklist == null)
                    return null;
            }
            catch (Exception ex)
            {
                checklist = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return checklist;
        }

        /// <summary>
        /// Builds the printable tree with descriptions through a cascade of queries: one for the
        /// laudo's distinct groups, then GetItensGrupoImpressao per group, which calls
        /// GetCondicoesItensGrupoImpressao per item. Example: 3 groups holding 10 items in total
        /// cost 1 + 3 + 10 = 14 queries. A failing inner level leaves its list null while the outer
        /// levels continue. There is no ORDER BY, so group order is whatever the database returns.
        /// </summary>
        public List<LANREDOR.CheckList> GetCheckListSISCSVImpressaoByLaudoID(long idLaudo)
        {
            List<LANREDOR.CheckList> listaCheck = null;
            try
            {
                string sql = " SELECT DISTINCT grupoItensVistoria_codigo";
                sql += " , (SELECT grupoItensVistoria_descricao FROM tblECVMAX_GrupoItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoria.grupoItensVistoria_codigo) AS grupoItensVistoria_descricao";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE vistoria_id = " + idLaudo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaCheck = new List<CheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CheckList check = new CheckList();
                    check.grupo = new GrupoItensVistoria();
                    check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_codigo"]);
                    check.grupo.grupoItensVistoria_descricao = retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_descricao"].ToString();
                    // The laudo id is passed down so item lookups stay limited to this laudo's
                    // saved rows.
                    check.itens = GetItensGrupoImpressao(idLaudo, check.grupo.grupoItensVistoria_codigo);
                    listaCheck.Add(check);
                }
            }
            catch (Exception ex)
            {
                listaCheck = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCheck;
        }

        /// <summary>
        /// Same three-level cascade as GetCheckListSISCSVImpressaoByLaudoID, reading
        /// tblECVMAX_CheckListVistoriaTO through the TO item and condition helpers.
        /// </summary>
        public List<LANREDOR.CheckList> GetCheckListTOImpressaoByLaudoID(long idLaudo)
        {
            List<LANREDOR.CheckList> listaCheck = null;
            try
            {
                string sql = " SELECT DISTINCT grupoItensVistoria_codigo";
                sql += " , (SELECT grupoItensVistoria_descricao FROM tblECVMAX_GrupoItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo) AS grupoItensVistoria_descricao";
                sql += " FROM tblECVMAX_CheckListVistoriaTO";
                sql += " WHERE vistoria_id = " + idLaudo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaCheck = new List<CheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CheckList check = new CheckList();
                    check.grupo = new GrupoItensVistoria();
                    check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_codigo"]);
                    check.grupo.grupoItensVistoria_descricao = retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_descricao"].ToString();
                    check.itens = GetItensGrupoImpressaoTO(idLaudo, check.grupo.grupoItensVistoria_codigo);
                    listaCheck.Add(check);
                }
            }
            catch (Exception ex)
            {
                listaCheck = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCheck;
        }

        /// <summary>
        /// Returns the distinct item codes saved for one laudo and group. Each description is taken
        /// with TOP 1 from the item catalogue for that group, so several catalogue matches still
        /// yield a single value.
        /// </summary>
        private List<ItemCheckList> GetItensGrupoImpressao(long idLaudo, long grupoItensVistoria_codigo)
        {
            List<ItemCheckList> listaItem = null;
            try
            {
                string sql = "SELECT DISTINCT itensVistoria_codigo";
                sql += " , (SELECT TOP 1 itensVistoria_descricao FROM tblECVMAX_ItensVistoria WHERE itensVistoria_codigo = tblECVMAX_CheckListVistoria.itensVistoria_codigo AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo + ") AS itensVistoria_descricao";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE vistoria_id = " + idLaudo;
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaItem = new List<ItemCheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    ItemCheckList item = new ItemCheckList();
                    item.item = new ItensVistoria();
                    item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["itensVistoria_codigo"]);
                    item.item.itensVistoria_descricao = retorno.Tables["TBL"].Rows[i]["itensVistoria_descricao"].ToString();
                    // Conditions are looked up with the same laudo and group, keeping all three
                    // keys aligned with the row that produced this item.
                    item.condicoes = GetCondicoesItensGrupoImpressao(idLaudo, grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                    listaItem.Add(item);
                }
            }
            catch (Exception ex)
            {
                listaItem = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaItem;
        }

        /// <summary>
        /// TO counterpart of GetItensGrupoImpressao, reading tblECVMAX_CheckListVistoriaTO and
        /// calling the TO condition lookup.
        /// </summary>
        private List<ItemCheckList> GetItensGrupoImpressaoTO(long idLaudo, long grupoItensVistoria_codigo)
        {
            List<ItemCheckList> listaItem = null;
            try
            {
                string sql = "SELECT DISTINCT itensVistoria_codigo";
                sql += " , (SELECT TOP 1 itensVistoria_descricao FROM tblECVMAX_ItensVistoria WHERE itensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.itensVistoria_codigo AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo + ") AS itensVistoria_descricao";
                sql += " FROM tblECVMAX_CheckListVistoriaTO";
                sql += " WHERE vistoria_id = " + idLaudo;
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaItem = new List<ItemCheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    ItemCheckList item = new ItemCheckList();
                    item.item = new ItensVistoria();
                    item.item.itensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["itensVistoria_codigo"]);
                    item.item.itensVistoria_descricao = retorno.Tables["TBL"].Rows[i]["itensVistoria_descricao"].ToString();
                    item.condicoes = GetCondicoesItensGrupoImpressaoTO(idLaudo, grupoItensVistoria_codigo, item.item.itensVistoria_codigo);
                    listaItem.Add(item);
                }
            }
            catch (Exception ex)
            {
                listaItem = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaItem;
        }

        /// <summary>
        /// Returns the distinct condition codes saved for one laudo, group and item. Each is
        /// described with TOP 1 from tblECVMAX_CondicaoItem, filtered by all three codes.
        /// </summary>
        private List<CondicaoItem> GetCondicoesItensGrupoImpressao(long idLaudo, long grupoItensVistoria_codigo, long itensVistoria_codigo)
        {
            List<CondicaoItem> listaCondicoes = null;
            try
            {
                string sql = "SELECT DISTINCT condicaoItem_codigo";
                sql += " , (SELECT TOP 1 condicaoItem_descricao FROM tblECVMAX_CondicaoItem WHERE condicaoItem_codigo = tblECVMAX_CheckListVistoria.condicaoItem_codigo";
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;
                sql += " AND itensVistoria_codigo = " + itensVistoria_codigo + ") AS condicaoItem_descricao";
                sql += " FROM tblECVMAX_CheckListVistoria";
                sql += " WHERE vistoria_id = " + idLaudo;
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;
                sql += " AND itensVistoria_codigo = " + itensVistoria_codigo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaCondicoes = new List<CondicaoItem>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CondicaoItem condicao = new CondicaoItem();
                    condicao.condicaoItem_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["condicaoItem_codigo"]);
                    condicao.condicaoItem_descricao = retorno.Tables["TBL"].Rows[i]["condicaoItem_descricao"].ToString();
                    listaCondicoes.Add(condicao);
                }
            }
            catch (Exception ex)
            {
                listaCondicoes = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCondicoes;
        }

        /// <summary>
        /// TO counterpart of GetCondicoesItensGrupoImpressao, with the same filters applied to
        /// tblECVMAX_CheckListVistoriaTO.
        /// </summary>
        private List<CondicaoItem> GetCondicoesItensGrupoImpressaoTO(long idLaudo, long grupoItensVistoria_codigo, long itensVistoria_codigo)
        {
            List<CondicaoItem> listaCondicoes = null;
            try
            {
                string sql = "SELECT DISTINCT condicaoItem_codigo";
                sql += " , (SELECT TOP 1 condicaoItem_descricao";
                sql += " FROM tblECVMAX_CondicaoItem WHERE condicaoItem_codigo = tblECVMAX_CheckListVistoriaTO.condicaoItem_codigo";
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;
                sql += " AND itensVistoria_codigo = " + itensVistoria_codigo + ") AS condicaoItem_descricao";
                sql += " FROM tblECVMAX_CheckListVistoriaTO";
                sql += " WHERE vistoria_id = " + idLaudo;
                sql += " AND grupoItensVistoria_codigo = " + grupoItensVistoria_codigo;
                sql += " AND itensVistoria_codigo = " + itensVistoria_codigo;

                DataSet retorno = select(sql);
                if (retorno == null)
                    return null;
                listaCondicoes = new List<CondicaoItem>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CondicaoItem condicao = new CondicaoItem();
                    condicao.condicaoItem_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["condicaoItem_codigo"]);
                    condicao.condicaoItem_descricao = retorno.Tables["TBL"].Rows[i]["condicaoItem_descricao"].ToString();
                    listaCondicoes.Add(condicao);
                }
            }
            catch (Exception ex)
            {
                listaCondicoes = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCondicoes;
        }

        /// <summary>
        /// Clears the TO checklist of one vistoria inside the caller's transaction. As with the
        /// SISCSV delete, errors are logged and not rethrown.
        /// </summary>
        private void deleteAllCheckListVistoriaTO(long idVistoria, OleDbTransaction TR)
        {
            string sql = "";
            int var = 0;
            try
            {
                sql = "DELETE FROM ";
                sql += "tblECVMAX_CheckListVistoriaTO ";
                sql += " WHERE vistoria_id = " + idVistoria;
                CM = new OleDbCommand(sql, CN, TR);
                var = CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
        }

        /// <summary>
        /// Groups rows in memory exactly like getCheckListSISCSVByLaudoID, but reads
        /// tblECVMAX_CheckListVistoriaTO, and it also fills codes only.
        /// </summary>
        public List<CheckList> getCheckListVistoriaTOByLaudoID(long idLaudo)
        {
            List<CheckList> listaCheck = null;

            string sql;
            DataSet retorno;
            DataRow[] rowCheck, rowItens;
            string filter = "";
            try
            {
                sql = "SELECT";
                sql += " grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo";
                sql += " FROM tblECVMAX_CheckListVistoriaTO";
                sql += " WHERE vistoria_id = " + idLaudo;

                retorno = select(sql);
                if (retorno == null)
                    return null;

                listaCheck = new List<CheckList>();
                for (int i = 0; i < retorno.Tables["TBL"].Rows.Count; i++)
                {
                    CheckList check = new CheckList();
                    check.grupo = new GrupoItensVistoria();
                    check.grupo.grupoItensVistoria_codigo = Convert.ToInt64(retorno.Tables["TBL"].Rows[i]["grupoItensVistoria_codigo"]);
                    if (listaCheck.Exists(c => c.grupo.grupoItensVistoria_codigo == check.grupo.grupoItensVistoria_codigo)) continue;
                    check.itens = new List<ItemCheckList>();

                    filter = "grupoItensVistoria_codigo = " + check.grupo.grupoItensVistoria_codigo;
                    rowCheck = retorno.Tables["TBL"].Select(filter);
                    for (int j = 0; j < rowCheck.Length; j++)
                    {
                        ItemCheckList item = new ItemCheckList();
                        item.item = new ItensVistoria();
                        item.item.itensVistoria_codigo = Convert.ToInt64(rowCheck[j]["itensVistoria_codigo"]);
                        if (check.itens.Exists(c => c.item.itensVistoria_codigo == item.item.itensVistoria_codigo)) continue;
                        item.condicoes = new List<CondicaoItem>();

                        filter = "grupoItensVistoria_codigo = " + check.grupo.grupoItensVistoria_codigo + " AND itensVistoria_codigo =" + item.item.itensVistoria_codigo;
                        rowItens = retorno.Tables["TBL"].Select(filter);

                        check.itens.Add(item);

                        for (int h = 0; h < rowItens.Length; h++)
                        {
                            CondicaoItem condicao = new CondicaoItem();
                            condicao.condicaoItem_codigo = Convert.ToInt64(rowItens[h]["condicaoItem_codigo"]);
                            check.itens[check.itens.Count - 1].condicoes.Add(condicao);
                        }
                    }
                    listaCheck.Add(check);
                }
            }
            catch (Exception ex)
            {
                listaCheck = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return listaCheck;
        }

        /// <summary>
        /// Gathers the full group, item and condition catalogues as three flat lists, inactive
        /// entries included. Each helper catches its own errors, so a failed list leaves its
        /// property null while the other two are still filled.
        /// </summary>
        public LANREDOR.CheckListSync GetCheckListSync()
        {
            LANREDOR.CheckListSync check = null;
            try
            {
                check = new CheckListSync();
                check.grupoItens = GetAllGrupoItens();
                check.itensVistorias = GetAllItensGrupo();
                check.condicaoItems = GetAllCondicoesItensGrupo();
            }
            catch (Exception ex)
            {
                check = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return check;
        }

        /// <summary>
        /// Reads every condition row with its id, both parent codes and its active flag, and
        /// ClsUtil.ToObject turns each DataRow into a CondicaoItem. CONVERT with style 121 into
        /// CHAR(10) keeps only the year-month-day part of the registration date.
        /// </summary>
        private List<CondicaoItem> GetAllCondicoesItensGrupo()
        {
            List<CondicaoItem> lista = null;
            DataSet ds = null;
            string sql = "";
            try
            {
                sql = "SELECT ";
                sql += "condicaoItem_id";
                sql += " ,grupoItensVistoria_codigo";
                sql += " ,itensVistoria_codigo";
                sql += " ,condicaoItem_codigo";
                sql += " ,condicaoItem_descricao";
                sql += " ,condicaoItem_ativo";
                sql += " ,CONVERT(CHAR(10), condicaoItem_dataCadastro,121) AS condicaoItem_dataCadastro";
                sql += " FROM tblECVMAX_CondicaoItem";
                ds = select(sql);
                // The message speaks of nothing found, but it is raised only when select returns
                // null. An empty table instead produces an empty list.
                if (ds == null)
                    throw new Exception("OPS! NENHUMA CONDICAO DE ITEM DE GRUPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lista = new List<CondicaoItem>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lista.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<CondicaoItem>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Reads every catalogue item with the same date trimming and row-to-object mapping as the
        /// condition list.
        /// </summary>
        private List<ItensVistoria> GetAllItensGrupo()
        {
            List<ItensVistoria> lista = null;
            DataSet ds = null;
            string sql = "";
            try
            {
                sql = "SELECT ";
                sql += "itensVistoria_id";
                sql += " ,itensVistoria_codigo";
                sql += " ,grupoItensVistoria_codigo";
                sql += " ,itensVistoria_descricao";
                sql += " ,itensVistoria_ativo";
                sql += " ,CONVERT(CHAR(10), itensVistoria_dataCadastro, 121) AS itensVistoria_dataCadastro";
                sql += " FROM tblECVMAX_ItensVistoria";
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM ITEM DE GRUPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lista = new List<ItensVistoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lista.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<ItensVistoria>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Reads every group, active or not, and maps each row through ClsUtil.ToObject.
        /// </summary>
        private List<GrupoItensVistoria> GetAllGrupoItens()
        {
            List<GrupoItensVistoria> lista = null;
            DataSet ds = null;
            string sql = "";
            try
            {
                sql = "SELECT ";
                sql += "grupoItensVistoria_id";
                sql += " ,grupoItensVistoria_codigo";
                sql += " ,grupoItensVistoria_descricao";
                sql += " ,grupoItensVistoria_ativo";
                sql += " ,CONVERT(CHAR(10), grupoItensVistoria_dataCadastro, 121) AS grupoItensVistoria_dataCadastro";
                sql += " FROM tblECVMAX_GrupoItensVistoria";
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM GRUPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lista = new List<LANREDOR.GrupoItensVistoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    lista.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<GrupoItensVistoria>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                lista = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return lista;
        }

        /// <summary>
        /// Returns the raw TO rows of a laudo. Null covers both a null select result and an
        /// exception.
        /// </summary>
        public DataSet getDataSetCheckListTOByLaudoID(long idLaudo)
        {
            string sql;
            DataSet retorno;
            try
            {
                sql = "SELECT";
                sql += " grupoItensVistoria_codigo";
                sql += " , itensVistoria_codigo";
                sql += " , condicaoItem_codigo";
                sql += " FROM tblECVMAX_CheckListVistoriaTO";
                sql += " WHERE vistoria_id = " + idLaudo;
                retorno = select(sql);
                if (retorno == null)
                    return null;
            }
            catch (Exception ex)
            {
                retorno = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// Produces the same row shape as GetCheckListNCSISCSV, but from the TO checklist table.
        /// projeto_id 4 takes descriptions from the *SP lookup tables, whose columns are Codigo,
        /// grupo_codigo, item_codigo and Descricao, and any other project uses the standard
        /// catalogue tables. Both branches use the same three aliases, so callers read identical
        /// column names.
        /// </summary>
        public DataSet GetCheckListNC(long laudo_id, long projeto_id)
        {
            string sql;
            DataSet checklist;
            try
            {
                switch (projeto_id)
                {
                    case 4:
                        sql = "SELECT";
                        sql += " grupoItensVistoria_codigo";
                        sql += " , (SELECT Descricao FROM tblECVMAX_GruposItensVistoriasSP WHERE Codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo) AS grupoItensVistoria_descricao";
                        sql += " , itensVistoria_codigo";
                        sql += " , (SELECT Descricao FROM tblECVMAX_ItensVistoriaSP WHERE grupo_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo AND Codigo = tblECVMAX_CheckListVistoriaTO.itensVistoria_codigo) AS itensVistoria_descricao";
                        sql += " , condicaoItem_codigo";
                        sql += " , (SELECT Descricao FROM tblECVMAX_CondicoesItensVistoriaSP WHERE grupo_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo AND item_codigo = tblECVMAX_CheckListVistoriaTO.itensVistoria_codigo AND Codigo = tblECVMAX_CheckListVistoriaTO.condicaoItem_codigo) AS condicaoItem_descricao";
                        sql += " FROM tblECVMAX_CheckListVistoriaTO";
                        sql += " WHERE tblECVMAX_CheckListVistoriaTO.vistoria_id = " + laudo_id;
                        sql += " ORDER BY grupoItensVistoria_codigo";
                        break;
                    default:
                        sql = "SELECT";
                        sql += " grupoItensVistoria_codigo";
                        sql += " , (SELECT grupoItensVistoria_descricao FROM tblECVMAX_GrupoItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo) AS grupoItensVistoria_descricao";
                        sql += " , itensVistoria_codigo";
                        sql += " , (SELECT itensVistoria_descricao FROM tblECVMAX_ItensVistoria WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo AND itensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.itensVistoria_codigo) AS itensVistoria_descricao";
                        sql += " , condicaoItem_codigo";
                        sql += " , (SELECT condicaoItem_descricao FROM tblECVMAX_CondicaoItem WHERE grupoItensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.grupoItensVistoria_codigo AND itensVistoria_codigo = tblECVMAX_CheckListVistoriaTO.itensVistoria_codigo AND condicaoItem_codigo = tblECVMAX_CheckListVistoriaTO.condicaoItem_codigo) AS condicaoItem_descricao";
                        sql += " FROM tblECVMAX_CheckListVistoriaTO";
                        sql += " WHERE tblECVMAX_CheckListVistoriaTO.vistoria_id = " + laudo_id;
                        sql += " ORDER BY grupoItensVistoria_codigo";
                        break;
                }

                checklist = select(sql);
                if (checklist == null)
                    return null;
            }
            catch (Exception ex)
            {
                checklist = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
            }
            return checklist;
        }

        /// <summary>
        /// Joins group, item and condition to build one line of the form "GRUPO: g - ITEM: i -
        /// CONDIÇÃO: c" from the first matching row. A null result, a missing TBL table or zero
        /// rows each throw with the SQL attached, so the log shows the exact query, and the method
        /// then returns an empty string.
        /// </summary>
        public string GetDescricaoGrupoItemCondicao(int grupo_codigo, int item_codigo, int condicao_codigo)
        {
            string descricao = "";
            string sql = "";
            DataSet ds = null;
            try
            {
                sql = "SELECT tblECVMAX_GrupoItensVistoria.grupoItensVistoria_descricao";
                sql += " , tblECVMAX_ItensVistoria.itensVistoria_descricao";
                sql += " , tblECVMAX_CondicaoItem.condicaoItem_descricao";
                sql += " FROM tblECVMAX_GrupoItensVistoria";
                sql += " INNER JOIN tblECVMAX_ItensVistoria ON tblECVMAX_GrupoItensVistoria.grupoItensVistoria_codigo = tblECVMAX_ItensVistoria.grupoItensVistoria_codigo";
                sql += " INNER JOIN tblECVMAX_CondicaoItem ON tblECVMAX_ItensVistoria.itensVistoria_codigo = tblECVMAX_CondicaoItem.itensVistoria_codigo";
                sql += " AND tblECVMAX_ItensVistoria.grupoItensVistoria_codigo = tblECVMAX_CondicaoItem.grupoItensVistoria_codigo";
                sql += " WHERE tblECVMAX_GrupoItensVistoria.grupoItensVistoria_codigo = " + grupo_codigo;
                sql += " AND tblECVMAX_ItensVistoria.itensVistoria_codigo = " + item_codigo;
                sql += " AND tblECVMAX_CondicaoItem.condicaoItem_codigo = " + condicao_codigo;
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM ITEM ENCONTRADO PARA OS PARAMETROS INFORMADOS.\n" + sql);
                if (!ds.Tables.Contains("TBL"))
                    throw new Exception("OPS! NENHUM ITEM ENCONTRADO PARA OS PARAMETROS INFORMADOS.\n" + sql);
                if (ds.Tables["TBL"].Rows.Count == 0)
                    throw new Exception("OPS! NENHUM ITEM ENCONTRADO PARA OS PARAMETROS INFORMADOS.\n" + sql);
                // Only row 0 is read, so if several rows match, the rest are ignored.
                descricao = "GRUPO: " + ds.Tables["TBL"].Rows[0]["grupoItensVistoria_descricao"].ToString() + " - ";
                descricao += "ITEM: " + ds.Tables["TBL"].Rows[0]["itensVistoria_descricao"].ToString() + " - ";
                descricao += "CONDIÇÃO: " + ds.Tables["TBL"].Rows[0]["condicaoItem_descricao"].ToString();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(CheckListSISCSV).Namespace);
                descricao = "";
            }
            return descricao;
        }
    }
}
