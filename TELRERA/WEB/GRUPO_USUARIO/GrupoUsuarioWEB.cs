/*
 * Manages web-portal user groups stored in tblECVMAX_GrupoUsuario, kept apart by
 * grupoUsuario_tipo. The public UGC and ECV methods are one-line wrappers that pass the matching
 * kind constant to shared private helpers. Writes use OleDb commands with positional parameters on
 * the connection opened by openConnection and always closed in finally, while reads go through the
 * inherited select and map the "TBL" table. Reading one group also loads its granted features,
 * grouped by feature group, and saving features replaces a group's whole set inside one
 * transaction. Errors are logged and reported as codigoResultado -1, a null list or false.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.WEB.GRUPO_USUARIO
{
    /// <summary>
    /// GRUPOS DE USUARIO DO PORTAL WEB (tblECVMAX_GrupoUsuario), POR UGC OU POR ECV, E AS FUNCIONALIDADES
    /// (tblECVMAX_GrupoFuncionalidade / tblECVMAX_ItemGrupoFuncionalidade) LIBERADAS A CADA GRUPO
    /// (tblECVMAX_ItemFuncionalidadeGrupoUsuario). ugc_id E O ID DA UGC OU DA ECV DONA DO GRUPO.
    /// </summary>
    public class GrupoUsuarioWEB : DataBase
    {
        /// <summary>
        /// Stored in grupoUsuario_tipo and added to every group WHERE clause, so a call of one kind
        /// never reads or updates a group of the other kind, even when the id matches.
        /// </summary>
        private const long GRUPO_UGC = 1;
        private const long GRUPO_ECV = 2;

        #region UGC
        public GrupoUsuarioWeb InsertGrupoUsuario(GrupoUsuarioWeb grupo) { return InsertGrupo(grupo, GRUPO_UGC); }
        public GrupoUsuarioWeb UpdateGrupoUsuario(GrupoUsuarioWeb grupo) { return UpdateGrupo(grupo, GRUPO_UGC); }
        public List<GrupoUsuarioWeb> GetAllGrupoUsuarioByEmpresaID(long empresa_id) { return GetAllGrupos(empresa_id, GRUPO_UGC); }
        public GrupoUsuarioWeb GetGrupoUsuarioByID(long grupoUsuario_id) { return GetGrupo(grupoUsuario_id, GRUPO_UGC); }
        /// <summary>
        /// false asks for the features not yet granted to the group.
        /// </summary>
        public List<GrupoFuncionalidadeWeb> GetGrupoFuncionalidadeDisponivel(long grupoUsuario_id) { return GetFuncionalidades(grupoUsuario_id, false); }
        public bool SaveFuncionalidadesGrupoUsuario(List<GrupoUsuarioItemWeb> itens) { return SaveFuncionalidades(itens); }
        #endregion

        #region ECV
        public GrupoUsuarioWeb InsertGrupoUsuarioECV(GrupoUsuarioWeb grupo) { return InsertGrupo(grupo, GRUPO_ECV); }
        public GrupoUsuarioWeb UpdateGrupoUsuarioECV(GrupoUsuarioWeb grupo) { return UpdateGrupo(grupo, GRUPO_ECV); }
        public List<GrupoUsuarioWeb> GetAllGrupoUsuarioByEmpresaIDECV(long empresa_id) { return GetAllGrupos(empresa_id, GRUPO_ECV); }
        public GrupoUsuarioWeb GetGrupoUsuarioByIDECV(long grupoUsuario_id) { return GetGrupo(grupoUsuario_id, GRUPO_ECV); }
        /// <summary>
        /// Runs the same query as the UGC variant; feature lookups and saves take no kind and work
        /// on grupoUsuario_id alone.
        /// </summary>
        public List<GrupoFuncionalidadeWeb> GetGrupoFuncionalidadeDisponivelECV(long grupoUsuario_id) { return GetFuncionalidades(grupoUsuario_id, false); }
        public bool SaveFuncionalidadesGrupoUsuarioECV(List<GrupoUsuarioItemWeb> itens) { return SaveFuncionalidades(itens); }
        #endregion

        #region METODOS PARTICULARES

        /// <summary>
        /// Column list shared by GetAllGrupos and GetGrupo, which append their own WHERE;
        /// grupoUsuario_Descricao is aliased to grupoUsuario_nome, the name the result is read back
        /// under.
        /// </summary>
        private string SelectGrupo()
        {
            string sql = "SELECT grupoUsuario_id";
            sql = sql + " ,ugc_id";
            sql = sql + " ,grupoUsuario_Descricao AS grupoUsuario_nome";
            sql = sql + " ,grupoUsuario_ativo";
            sql = sql + " ,grupoUsuario_dataCadastro";
            sql = sql + " FROM tblECVMAX_GrupoUsuario";
            return sql;
        }

        /// <summary>
        /// Inserts the group with the given kind and the current timestamp, and returns the same
        /// object with grupoUsuario_id set to the new identity.
        /// </summary>
        private GrupoUsuarioWeb InsertGrupo(GrupoUsuarioWeb grupo, long grupoUsuario_tipo)
        {
            string sql = "";
            long IDENTITY = 0;
            try
            {
                sql = "INSERT INTO tblECVMAX_GrupoUsuario";
                sql = sql + " (grupoUsuario_Descricao";
                sql = sql + " , ugc_id";
                sql = sql + " , grupoUsuario_tipo";
                sql = sql + " , grupoUsuario_ativo";
                sql = sql + " , grupoUsuario_dataCadastro)";
                // The batch ends in SELECT SCOPE_IDENTITY(), so ExecuteScalar returns the id
                // generated by this insert.
                sql = sql + " VALUES(?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                openConnection();

                // OleDb binds ? markers by position, so the Add calls must follow the column order
                // above; the parameter names play no part in binding.
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("grupoUsuario_Descricao", OleDbType.VarChar, 150).Value = grupo.grupoUsuario_nome ?? "";
                CM.Parameters.Add("ugc_id", OleDbType.Numeric, 18).Value = grupo.ugc_id;
                CM.Parameters.Add("grupoUsuario_tipo", OleDbType.Numeric, 18).Value = grupoUsuario_tipo;
                CM.Parameters.Add("grupoUsuario_ativo", OleDbType.Boolean).Value = grupo.grupoUsuario_ativo;
                // The timestamp comes from the web server's local clock and is sent as text, not
                // taken from the database clock.
                CM.Parameters.Add("grupoUsuario_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                IDENTITY = Convert.ToInt64(CM.ExecuteScalar());

                // An id of 0 is treated as a failed insert.
                if (IDENTITY == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR GRUPO DE USUÁRIO NO SERVIDOR.");

                grupo.grupoUsuario_id = IDENTITY;
            }
            catch (Exception ex)
            {
                // A null grupo makes the parameter step throw; a fresh object is created here so
                // the error can still be returned instead of null.
                if (grupo == null)
                    grupo = new GrupoUsuarioWeb();
                grupo.codigoResultado = -1;
                grupo.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioWEB).Namespace);
            }
            finally
            {
                // Runs on both success and failure, so the connection is released either way.
                closeConnection();
            }

            return grupo;
        }

        /// <summary>
        /// Changes only the name, owner and active flag; grupoUsuario_tipo appears only in the
        /// WHERE, so a group cannot change kind, and an id of the other kind updates nothing.
        /// </summary>
        private GrupoUsuarioWeb UpdateGrupo(GrupoUsuarioWeb grupo, long grupoUsuario_tipo)
        {
            string sql = "";
            long ret = 0;
            try
            {
                sql = "UPDATE tblECVMAX_GrupoUsuario SET";
                sql = sql + " grupoUsuario_Descricao = ?";
                sql = sql + " , ugc_id = ?";
                sql = sql + " , grupoUsuario_ativo = ?";
                sql = sql + " WHERE grupoUsuario_id = " + grupo.grupoUsuario_id;
                sql = sql + " AND grupoUsuario_tipo = " + grupoUsuario_tipo;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("grupoUsuario_Descricao", OleDbType.VarChar, 150).Value = grupo.grupoUsuario_nome ?? "";
                CM.Parameters.Add("ugc_id", OleDbType.Numeric, 18).Value = grupo.ugc_id;
                CM.Parameters.Add("grupoUsuario_ativo", OleDbType.Boolean).Value = grupo.grupoUsuario_ativo;

                ret = CM.ExecuteNonQuery();

                // Zero rows means no group exists with that id and kind; this is reported as an
                // error on the returned object.
                if (ret == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO ATUALIZAR GRUPO DE USUÁRIO NO SERVIDOR.");
            }
            catch (Exception ex)
            {
                if (grupo == null)
                    grupo = new GrupoUsuarioWeb();
                grupo.codigoResultado = -1;
                grupo.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioWEB).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return grupo;
        }

        private List<GrupoUsuarioWeb> GetAllGrupos(long empresa_id, long grupoUsuario_tipo)
        {
            List<GrupoUsuarioWeb> grupos = null;
            DataSet ds = null;
            try
            {
                // empresa_id is compared with ugc_id, the owning UGC or ECV; the groups come back
                // sorted by name.
                ds = select(SelectGrupo() + " WHERE ugc_id = " + empresa_id + " AND grupoUsuario_tipo = " + grupoUsuario_tipo + " ORDER BY grupoUsuario_Descricao");

                if (ds == null)
                    throw new Exception("NENHUM GRUPO DE USUÁRIO ENCONTRADO PARA O PARÂMETRO INFORMADO.");

                grupos = ClsUtil.DataTableToList<GrupoUsuarioWeb>(ds.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                grupos = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioWEB).Namespace);
            }

            return grupos;
        }

        private GrupoUsuarioWeb GetGrupo(long grupoUsuario_id, long grupoUsuario_tipo)
        {
            GrupoUsuarioWeb grupo = null;
            DataSet ds = null;
            try
            {
                ds = select(SelectGrupo() + " WHERE grupoUsuario_id = " + grupoUsuario_id + " AND grupoUsuario_tipo = " + grupoUsuario_tipo);

                if (ds == null)
                    throw new Exception("NENHUM GRUPO DE USUÁRIO ENCONTRADO PARA O ID INFORMADO.");

                // Rows[0] assumes at least one row; an empty table throws and becomes the -1
                // result.
                grupo = ClsUtil.ToObject<GrupoUsuarioWeb>(ds.Tables["TBL"].Rows[0]);
                // Loads the granted features. If this throws, the catch below marks the
                // already-filled group with -1 rather than creating a new one.
                grupo.grupoFuncionalidades = GetFuncionalidades(grupoUsuario_id, true);
            }
            catch (Exception ex)
            {
                if (grupo == null)
                    grupo = new GrupoUsuarioWeb();
                grupo.codigoResultado = -1;
                grupo.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioWEB).Namespace);
            }

            return grupo;
        }

        // funcionalidades liberadas ao grupo (liberadas = true) ou ainda disponiveis para ele (liberadas = false)
        private List<GrupoFuncionalidadeWeb> GetFuncionalidades(long grupoUsuario_id, bool liberadas)
        {
            // Starts empty and is returned as is when the query yields no DataSet; this method has
            // no catch, so query exceptions go to the caller.
            List<GrupoFuncionalidadeWeb> grupos = new List<GrupoFuncionalidadeWeb>();
            string sql = "";
            DataSet ds = null;

            sql = "SELECT tblECVMAX_GrupoFuncionalidade.grupoFuncionalidade_id";
            sql = sql + " ,tblECVMAX_GrupoFuncionalidade.grupoFuncionalidade_descricao";
            sql = sql + " ,tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_id";
            sql = sql + " ,tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_descricao";
            sql = sql + " FROM tblECVMAX_ItemGrupoFuncionalidade";
            sql = sql + " INNER JOIN tblECVMAX_GrupoFuncionalidade ON tblECVMAX_GrupoFuncionalidade.grupoFuncionalidade_id = tblECVMAX_ItemGrupoFuncionalidade.grupoFuncionalidade_id";
            // liberadas = true keeps the items already linked to the group (IN); false keeps the
            // remaining ones (NOT IN).
            sql = sql + " WHERE tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_id" + (liberadas ? " IN" : " NOT IN");
            sql = sql + " (SELECT itemFuncionalidade_id FROM tblECVMAX_ItemFuncionalidadeGrupoUsuario WHERE grupoUsuario_id = " + grupoUsuario_id + ")";
            // The grouping loop below depends on this order: it opens a new group only when the
            // group id differs from the previous row's.
            sql = sql + " ORDER BY tblECVMAX_GrupoFuncionalidade.grupoFuncionalidade_id, tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_id";

            ds = select(sql);

            if (ds == null)
                return grupos;

            for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
            {
                DataRow row = ds.Tables["TBL"].Rows[i];
                long grupoFuncionalidade_id = Convert.ToInt64(row["grupoFuncionalidade_id"]);

                // Example: rows (1,10), (1,11), (2,20) give group 1 with items 10 and 11, then
                // group 2 with item 20. Unsorted rows would split one group into several entries.
                if (grupos.Count == 0 || grupos[grupos.Count - 1].grupoFuncionalidade_id != grupoFuncionalidade_id)
                {
                    GrupoFuncionalidadeWeb grupo = new GrupoFuncionalidadeWeb();
                    grupo.grupoFuncionalidade_id = grupoFuncionalidade_id;
                    grupo.grupoFuncionalidade_nome = row["grupoFuncionalidade_descricao"].ToString();
                    grupo.itemFuncionalidades = new List<ItemFuncionalidadeWeb>();
                    grupos.Add(grupo);
                }

                ItemFuncionalidadeWeb item = new ItemFuncionalidadeWeb();
                item.itemFuncionalidade_id = Convert.ToInt64(row["itemFuncionalidade_id"]);
                item.grupoFuncionalidade_id = grupoFuncionalidade_id;
                item.itemFuncionalidade_nome = row["itemFuncionalidade_descricao"].ToString();
                // Each item goes into the group added most recently, which is the one for this
                // row.
                grupos[grupos.Count - 1].itemFuncionalidades.Add(item);
            }

            return grupos;
        }

        // substitui as funcionalidades do grupo pelas informadas (todos os itens de um mesmo grupo)
        private bool SaveFuncionalidades(List<GrupoUsuarioItemWeb> itens)
        {
            bool ret = true;
            string sql = "";
            OleDbTransaction TR = null;
            try
            {
                openConnection();

                // The delete and the inserts share this transaction, so any failure rolls back to
                // the previous set of items.
                TR = CN.BeginTransaction();

                // The whole list is taken as belonging to the group of itens[0]; an empty or null
                // list throws here, and the method returns false.
                CM = new OleDbCommand("DELETE FROM tblECVMAX_ItemFuncionalidadeGrupoUsuario WHERE grupoUsuario_id = " + itens[0].grupoUsuario_id, CN, TR);
                CM.ExecuteNonQuery();

                sql = "INSERT INTO tblECVMAX_ItemFuncionalidadeGrupoUsuario";
                sql = sql + " (grupoUsuario_id";
                sql = sql + " , grupoFuncionalidade_id";
                sql = sql + " , itemFuncionalidade_id)";
                sql = sql + " VALUES(?,?,?)";

                for (int i = 0; i < itens.Count; i++)
                {
                    CM = new OleDbCommand(sql, CN, TR);
                    // Every row uses itens[0].grupoUsuario_id; the grupoUsuario_id of the other
                    // items is never read.
                    CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = itens[0].grupoUsuario_id;
                    CM.Parameters.Add("grupoFuncionalidade_id", OleDbType.Numeric, 18).Value = itens[i].grupoFuncionalidade_id;
                    CM.Parameters.Add("itemFuncionalidade_id", OleDbType.Numeric, 18).Value = itens[i].itemFuncionalidade_id;

                    // A zero row count aborts the loop and rolls back the delete as well.
                    if (CM.ExecuteNonQuery() == 0)
                        throw new Exception("OCORREU UM PROBLEMA AO SALVAR FUNCIONALIDADE DO GRUPO DE USUÁRIO.");
                }

                TR.Commit();
            }
            catch (Exception ex)
            {
                ret = false;
                // TR is null when opening the connection or starting the transaction failed, so
                // there is nothing to roll back.
                if (TR != null)
                    TR.Rollback();
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(GrupoUsuarioWEB).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ret;
        }

        #endregion
    }
}
