/*
 * Stores and loads web user records in tblECVMAX_UsuarioWeb through OleDb commands, and keeps each
 * user's rows in tblECVMAX_UsuarioECVWeb in step with the list the caller sends. Insert and update
 * bind every column as a positional parameter. When the user object carries a link list, they pass
 * it to VincularUsuarioECV, which deletes that user's link rows and inserts one row per entry. The
 * single-user reads (by id, or by CPF and password) map the first row to a UsuarioWeb and then
 * fill in the user-type description, a group chosen by usuario_tipo, and the linked rows from
 * GetEcvsUsuario. Failures reach the caller in two ways: single-object methods set codigoResultado
 * to -1 and descricaoResultado to the exception message, while the list reads return null.
 */
using TELRERA.UGC;
using TELRERA.WEB.GRUPO_USUARIO;
using TELRERA.WEB.TIPOUSUARIO;
using TipoUsuario = TELRERA.WEB.TIPOUSUARIO.TipoUsuario;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace TELRERA.WEB.USUARIO
{
    /// <summary>
    /// Relies on openConnection, closeConnection and select from DataBase. Each helper below opens
    /// and closes the connection around its own command, so a nested call also closes it when it
    /// finishes.
    /// </summary>
    public class Usuario : DataBase
    {
        UGC.UGC objUgcCredenciada = null;
        /// <summary>
        /// Reassigned with a new TipoUsuario before every user-type lookup, so a value left by an
        /// earlier call is never used.
        /// </summary>
        TipoUsuario objTipoUsuario = null;

        #region POST
        /// <summary>
        /// Adds one user row, reads back the generated key into usuario_id, and then replaces the
        /// user's link rows if a list was sent. The same object is returned in every case, and the
        /// result fields tell success from failure.
        /// </summary>
        public UsuarioWeb InsertUsuario(UsuarioWeb usuario)
        {
            string sql = "";
            long IDENTITY = 0;
            try
            {
                sql = "INSERT INTO tblECVMAX_UsuarioWeb";
                sql = sql + " (empresa_id";
                sql = sql + " , usuario_tipo";
                sql = sql + " , grupoUsuario_id";
                sql = sql + " , usuario_cpf";
                sql = sql + " , usuario_nome";
                sql = sql + " , usuario_email";
                sql = sql + " , usuario_telefone";
                sql = sql + " , usuario_senha";
                sql = sql + " , usuario_foto";
                sql = sql + " , usuario_ativo";
                sql = sql + " , tipoUsuario_id";
                sql = sql + " , usuario_certificado";
                sql = sql + " , usuario_senhaCertificado";
                sql = sql + " , usuario_dataAdmissao";
                sql = sql + " , usuario_dataDesligamento";
                sql = sql + " , usuario_motivoSuspensao";
                sql = sql + " , usuario_dataCadastro)";
                // Seventeen columns and seventeen placeholders. OleDb matches "?" by position, not
                // by the names given to Parameters.Add, so the Add calls below must keep exactly
                // this column order.
                sql = sql + " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
                // Appending SELECT @@IDENTITY to the same batch makes ExecuteScalar return the key
                // generated by this insert instead of a row count.
                sql = sql + " SELECT @@IDENTITY AS 'IDENTITY';";

                openConnection();

                CM = new OleDbCommand(sql, CN);
                // Parameter order from here down mirrors the column list above. Inserting or
                // moving one Add call shifts every later value into the wrong column.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = usuario.empresa_id;
                CM.Parameters.Add("usuario_tipo", OleDbType.Numeric, 18).Value = usuario.usuario_tipo;
                CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = usuario.grupoUsuario_id;
                CM.Parameters.Add("usuario_cpf", OleDbType.Numeric, 18).Value = usuario.usuario_cpf;
                CM.Parameters.Add("usuario_nome", OleDbType.VarChar, 250).Value = usuario.usuario_nome;
                CM.Parameters.Add("usuario_email", OleDbType.VarChar, 250).Value = usuario.usuario_email;
                CM.Parameters.Add("usuario_telefone", OleDbType.VarChar, 20).Value = usuario.usuario_telefone;
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar, 50).Value = usuario.usuario_senha;
                // Photo and certificate are bound as LongVarChar with no size, so their length is
                // not cut at this point.
                CM.Parameters.Add("usuario_foto", OleDbType.LongVarChar).Value = usuario.usuario_foto;
                CM.Parameters.Add("usuario_ativo", OleDbType.Boolean).Value = usuario.usuario_ativo;
                CM.Parameters.Add("tipoUsuario_id", OleDbType.Numeric, 18).Value = usuario.tipoUsuario_id;
                CM.Parameters.Add("usuario_certificado", OleDbType.LongVarChar).Value = usuario.usuario_certificado;
                CM.Parameters.Add("usuario_senhaCertificado", OleDbType.VarChar, 50).Value = usuario.usuario_senhaCertificado;
                // A null or empty admission date is stored as 1901-01-01. Any other text goes
                // through Convert.ToDateTime under the current culture and is sent as yyyy-MM-dd,
                // so "05/03/2020" under a day-first culture becomes "2020-03-05". Unparseable text
                // throws and ends in the catch block before anything is written.
                if (usuario.usuario_dataAdmissao != null)
                    CM.Parameters.Add("usuario_dataAdmissao", OleDbType.Date).Value = usuario.usuario_dataAdmissao == "" ? "1901-01-01" : Convert.ToDateTime(usuario.usuario_dataAdmissao).ToString("yyyy-MM-dd");
                else
                    CM.Parameters.Add("usuario_dataAdmissao", OleDbType.Date).Value = "1901-01-01";
                // Same rule as the admission date: null or empty becomes 1901-01-01, and other
                // text is parsed and reformatted.
                if (usuario.usuario_dataDesligamento != null)
                    CM.Parameters.Add("usuario_dataDesligamento", OleDbType.Date).Value = usuario.usuario_dataDesligamento == "" ? "1901-01-01" : Convert.ToDateTime(usuario.usuario_dataDesligamento).ToString("yyyy-MM-dd");
                else
                    CM.Parameters.Add("usuario_dataDesligamento", OleDbType.Date).Value = "1901-01-01";
                // A null suspension reason is stored as an empty string, so this column never
                // receives a database null from this method.
                if (usuario.usuario_motivoSuspensao == null)
                    CM.Parameters.Add("usuario_motivoSuspensao", OleDbType.LongVarChar).Value = "";
                else
                    CM.Parameters.Add("usuario_motivoSuspensao", OleDbType.LongVarChar).Value = usuario.usuario_motivoSuspensao;
                // The registration timestamp comes from the server's local clock, with second
                // precision. Any value the caller put in the object is ignored.
                CM.Parameters.Add("usuario_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // ExecuteScalar returns the first column of the first row, here the identity from
                // the appended SELECT. A null result converts to 0, which the next check treats as
                // a failed insert.
                IDENTITY = Convert.ToInt64(CM.ExecuteScalar());

                if (IDENTITY == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO USUÁRIO NO SERVIDOR.");

                // The key must be on the object before linking, because VincularUsuarioECV and
                // InsertUsuarioECV read usuario_id from it.
                usuario.usuario_id = IDENTITY;

                // A null list leaves existing links untouched. An empty list still runs
                // VincularUsuarioECV, which deletes every link and inserts none.
                if (usuario.usuarioECVWebs != null)
                {
                    if (!VincularUsuarioECV(usuario)) throw new Exception("OCORREU UM PROBLEMA AO VINCULAR USUÁRIO ÀS ECVS SELECIONADAS.");
                }
            }
            catch (Exception ex)
            {
                // A null argument fails on the first property read inside try, so the caller gets
                // a new empty UsuarioWeb carrying that exception's message.
                if (usuario == null)
                    usuario = new UsuarioWeb();
                usuario.codigoResultado = -1;
                usuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                // Runs after success or failure. It also runs after VincularUsuarioECV's helpers
                // have already opened and closed the connection themselves.
                closeConnection();
            }

            return usuario;

        }
        #endregion


        #region PUT
        /// <summary>
        /// Overwrites every column of the row matching usuario.usuario_id, except that the
        /// registration date is filled only while it is null. It then replaces the link rows when a
        /// list is present and reports errors through the result fields, like InsertUsuario.
        /// </summary>
        public UsuarioWeb UpdateUsuario(UsuarioWeb usuario)
        {
            string sql = "";
            long ret = 0;

            try
            {
                sql = "UPDATE tblECVMAX_UsuarioWeb SET";
                sql = sql + " empresa_id = ?";
                sql = sql + " , usuario_tipo = ?";
                sql = sql + " , grupoUsuario_id = ?";
                sql = sql + " , usuario_cpf = ?";
                sql = sql + " , usuario_nome = ?";
                sql = sql + " , usuario_email = ?";
                sql = sql + " , usuario_telefone = ?";
                sql = sql + " , usuario_senha = ?";
                sql = sql + " , usuario_foto = ?";
                sql = sql + " , usuario_ativo = ?";
                sql = sql + " , tipoUsuario_id = ?";
                sql = sql + " , usuario_certificado = ?";
                sql = sql + " , usuario_senhaCertificado = ?";
                sql = sql + " , usuario_dataAdmissao = ?";
                sql = sql + " , usuario_dataDesligamento = ?";
                sql = sql + " , usuario_motivoSuspensao = ?";
                // COALESCE keeps an existing registration date. The current timestamp bound last
                // is used only when the column is still NULL, yet it must always be bound because
                // it fills the seventeenth placeholder.
                sql = sql + " , usuario_dataCadastro = COALESCE(usuario_dataCadastro, ?)";
                // The id is written into the SQL text rather than bound, so the seventeen "?"
                // placeholders match the seventeen parameters below one to one.
                sql = sql + " WHERE usuario_id = " + usuario.usuario_id;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = usuario.empresa_id;
                CM.Parameters.Add("usuario_tipo", OleDbType.Numeric, 18).Value = usuario.usuario_tipo;
                CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = usuario.grupoUsuario_id;
                CM.Parameters.Add("usuario_cpf", OleDbType.Numeric, 18).Value = usuario.usuario_cpf;
                CM.Parameters.Add("usuario_nome", OleDbType.VarChar, 250).Value = usuario.usuario_nome;
                CM.Parameters.Add("usuario_email", OleDbType.VarChar, 250).Value = usuario.usuario_email;
                CM.Parameters.Add("usuario_telefone", OleDbType.VarChar, 20).Value = usuario.usuario_telefone;
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar, 50).Value = usuario.usuario_senha;
                CM.Parameters.Add("usuario_foto", OleDbType.LongVarChar).Value = usuario.usuario_foto;
                CM.Parameters.Add("usuario_ativo", OleDbType.Boolean).Value = usuario.usuario_ativo;
                CM.Parameters.Add("tipoUsuario_id", OleDbType.Numeric, 18).Value = usuario.tipoUsuario_id;
                CM.Parameters.Add("usuario_certificado", OleDbType.LongVarChar).Value = usuario.usuario_certificado;
                CM.Parameters.Add("usuario_senhaCertificado", OleDbType.VarChar, 50).Value = usuario.usuario_senhaCertificado;
                // IsNullOrEmpty joins the null and empty cases that InsertUsuario checks
                // separately, giving the same 1901-01-01 default.
                CM.Parameters.Add("usuario_dataAdmissao", OleDbType.Date).Value = string.IsNullOrEmpty(usuario.usuario_dataAdmissao) ? "1901-01-01" : Convert.ToDateTime(usuario.usuario_dataAdmissao).ToString("yyyy-MM-dd");
                CM.Parameters.Add("usuario_dataDesligamento", OleDbType.Date).Value = string.IsNullOrEmpty(usuario.usuario_dataDesligamento) ? "1901-01-01" : Convert.ToDateTime(usuario.usuario_dataDesligamento).ToString("yyyy-MM-dd");
                // A null suspension reason becomes an empty string, the same as on insert.
                CM.Parameters.Add("usuario_motivoSuspensao", OleDbType.LongVarChar).Value = usuario.usuario_motivoSuspensao ?? "";
                CM.Parameters.Add("usuario_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // ExecuteNonQuery returns the number of rows changed. Zero means no row has that
                // usuario_id, and the method then fails before any link row is touched.
                ret = Convert.ToInt64(CM.ExecuteNonQuery());

                if (ret == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO USUÁRIO NO SERVIDOR.");

                // Same link rule as insert: null keeps the current links, and an empty list
                // removes them all.
                if (usuario.usuarioECVWebs != null)
                {
                    if (!VincularUsuarioECV(usuario)) throw new Exception("OCORREU UM PROBLEMA AO VINCULAR USUÁRIO ÀS ECVS SELECIONADAS.");
                }

            }
            catch (Exception ex)
            {
                // A null argument throws while the SQL text is built, and the caller receives a
                // new object that carries the message.
                if (usuario == null)
                    usuario = new UsuarioWeb();
                usuario.codigoResultado = -1;
                usuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return usuario;
        }
        #endregion

        #region GET

        /// <summary>
        /// Loads one user by key and then adds the user-type description, the group and the linked
        /// rows. On failure it returns an object with codigoResultado -1 instead of null.
        /// </summary>
        public UsuarioWeb GetUsuarioById(long usuario_id)
        {
            string sql = "";
            DataSet ds = null;
            UsuarioWeb usuario = null;

            try
            {
                sql = "SELECT usuario_id";
                sql = sql + " ,empresa_id";
                sql = sql + " ,usuario_tipo";
                sql = sql + " ,grupoUsuario_id";
                sql = sql + " ,tipoUsuario_id";
                sql = sql + " ,usuario_cpf";
                sql = sql + " ,usuario_nome";
                sql = sql + " ,usuario_email";
                sql = sql + " ,usuario_telefone";
                sql = sql + " ,usuario_senha";
                sql = sql + " ,usuario_foto";
                sql = sql + " ,usuario_ativo";
                sql = sql + " ,usuario_certificado";
                sql = sql + " ,usuario_senhaCertificado";
                sql = sql + " , usuario_dataAdmissao";
                sql = sql + " , usuario_dataDesligamento";
                sql = sql + " , usuario_motivoSuspensao";
                sql = sql + " ,usuario_dataCadastro";
                sql = sql + " FROM tblECVMAX_UsuarioWeb";
                sql = sql + " WHERE usuario_id = " + usuario_id;

                ds = select(sql);

                // Only a null DataSet is checked here. If select returns a TBL table with no rows,
                // Rows[0] on the next line throws, and the catch reports that exception's message.
                if (ds == null)
                    throw new Exception("NENHUM USUÁRIO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                // Consulta se deu tudo OK para retornar usuário
                usuario = ClsUtil.ToObject<UsuarioWeb>(ds.Tables["TBL"].Rows[0]);

                //TIPO USUÁRIO
                #region TIPO USUÁRIO

                objTipoUsuario = new TipoUsuario();
                // Looks up the type by the stored tipoUsuario_id. When nothing is found, the id
                // stays as read and tipoUsuario_descricao stays unset.
                TipoUsuarioWeb tipoUsuario = objTipoUsuario.GetTiposUsuarioById(usuario.tipoUsuario_id);
                if (tipoUsuario != null)
                {
                    usuario.tipoUsuario_id = tipoUsuario.tipoUsuario_id;
                    usuario.tipoUsuario_descricao = tipoUsuario.tipoUsuario_descricao;
                }

                #endregion

                //GRUPO USUÁRIO
                #region REGION GRUPO USUÁRIO

                switch (usuario.usuario_tipo)
                {
                    // Types 1 and 4 load the group through GetGrupoUsuarioByID, and types 2 and 3
                    // through GetGrupoUsuarioByIDECV. Any other usuario_tipo leaves grupoUsuario
                    // unset. The group helpers catch their own errors and return a group object
                    // with codigoResultado -1, so a failed group lookup does not fail the user
                    // read.
                    case 1:
                        usuario.grupoUsuario = GetGrupoUsuarioUGCCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 2:
                        usuario.grupoUsuario = GetGrupoUsuarioCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 3:
                        usuario.grupoUsuario = GetGrupoUsuarioCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 4:
                        usuario.grupoUsuario = GetGrupoUsuarioUGCCredenciada(usuario.grupoUsuario_id);
                        break;
                    default:
                        break;
                }


                #endregion

                // ECVS
                usuario.usuarioECVWebs = GetEcvsUsuario(usuario.usuario_id);

            }
            catch (Exception ex)
            {
                // If failure happens after the row was mapped, the partly filled user is returned
                // with the error fields set.
                if (usuario == null)
                    usuario = new UsuarioWeb();
                usuario.codigoResultado = -1;
                usuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return usuario;
        }

        /// <summary>
        /// Lists users of one usuario_tipo ordered by name, limited to one company unless
        /// empresa_id is 0. Each item gets only its type description, with no group and no link
        /// rows. It returns null on any failure.
        /// </summary>
        public List<UsuarioWeb> GetAllUsuariosByEmpresaID(long empresa_id, long usuario_tipo)
        {
            string sql = "";

            DataSet ds = null;

            List<UsuarioWeb> usuario = null;

            try
            {
                sql = "SELECT usuario_id";
                sql = sql + " ,empresa_id";
                sql = sql + " ,usuario_tipo";
                sql = sql + " ,grupoUsuario_id";
                sql = sql + " ,tipoUsuario_id";
                sql = sql + ", usuario_cpf";
                sql = sql + " ,usuario_nome";
                sql = sql + " ,usuario_email";
                sql = sql + " ,usuario_telefone";
                sql = sql + " ,usuario_senha";
                sql = sql + " ,usuario_foto";
                sql = sql + " ,usuario_ativo";
                sql = sql + " ,usuario_certificado";
                sql = sql + " ,usuario_senhaCertificado";
                sql = sql + " , usuario_dataAdmissao";
                sql = sql + " , usuario_dataDesligamento";
                sql = sql + " , usuario_motivoSuspensao";
                sql = sql + " ,usuario_dataCadastro";
                sql = sql + " FROM tblECVMAX_UsuarioWeb";
                sql = sql + " WHERE usuario_tipo = " + usuario_tipo;

                // Example: (0, 2) gives WHERE usuario_tipo = 2 ORDER BY usuario_nome, covering
                // every company. (5, 2) adds AND empresa_id = 5 before the ORDER BY.
                if (empresa_id != 0)
                    sql = sql + " AND empresa_id = " + empresa_id;

                sql = sql + " ORDER BY usuario_nome";

                ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM USUÁRIO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                usuario = new List<UsuarioWeb>();
                // Each row is mapped and enriched on its own, so a table of n users makes n type
                // lookups, each with its own new TipoUsuario.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    // Consulta se deu tudo OK para retornar usuário
                    UsuarioWeb item = ClsUtil.ToObject<UsuarioWeb>(ds.Tables["TBL"].Rows[i]);

                    //TIPO USUÁRIO
                    #region REGION TIPO USUÁRIO

                    objTipoUsuario = new TipoUsuario();
                    TipoUsuarioWeb tipoUsuario = objTipoUsuario.GetTiposUsuarioById(item.tipoUsuario_id);
                    if (tipoUsuario != null)
                    {
                        item.tipoUsuario_id = tipoUsuario.tipoUsuario_id;
                        item.tipoUsuario_descricao = tipoUsuario.tipoUsuario_descricao;
                    }

                    #endregion 

                    // Items keep the row order from the query, so the list stays sorted by
                    // usuario_nome.
                    usuario.Add(item);
                }


            }
            catch (Exception ex)
            {
                // A null return means failure and differs from an empty list, which means the
                // query worked but found no users.
                usuario = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return usuario;
        }

        /// <summary>
        /// Lists rows from tblECVMAX_Usuario rather than the web user table, always filtered by
        /// company, even when empresa_id is 0, and ordered by name. Each row is mapped to
        /// UsuarioWeb with no enrichment.
        /// </summary>
        public List<UsuarioWeb> GetAllVistoriadoresByEmpresaID(long empresa_id, long usuario_tipo)
        {
            string sql = "";

            DataSet ds = null;

            List<UsuarioWeb> usuario = null;

            try
            {
                sql = "SELECT usuario_id";
                sql = sql + " ,empresa_id";
                sql = sql + " ,tipoUsuario_id";
                sql = sql + " ,grupoUsuario_id";
                sql = sql + " ,usuario_cpf";
                sql = sql + " ,usuario_nome";
                sql = sql + " ,usuario_codigoDenatran";
                sql = sql + " ,usuario_login";
                sql = sql + " ,usuario_senha";
                sql = sql + " ,usuario_email";
                sql = sql + " ,usuario_ativo";
                sql = sql + " ,usuario_fotoPerfil";
                sql = sql + " ,usuario_assinatura";
                sql = sql + " ,usuario_face";
                sql = sql + " FROM tblECVMAX_Usuario";
                sql = sql + " WHERE empresa_id = " + empresa_id;
                // Here the usuario_tipo argument is compared with the tipoUsuario_id column, while
                // GetAllUsuariosByEmpresaID compares it with the usuario_tipo column.
                sql = sql + " AND tipoUsuario_id = " + usuario_tipo;
                sql = sql + " ORDER BY usuario_nome";

                ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM USUÁRIO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                usuario = new List<UsuarioWeb>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    // Consulta se deu tudo OK para retornar usuário
                    UsuarioWeb item = ClsUtil.ToObject<UsuarioWeb>(ds.Tables["TBL"].Rows[i]);

                    usuario.Add(item);
                }


            }
            catch (Exception ex)
            {
                // Failure returns null, the same convention as GetAllUsuariosByEmpresaID.
                usuario = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return usuario;
        }
        
        #endregion

        #region VALIDAÇÃO LOGIN USUÁRIO
        /// <summary>
        /// Finds the user whose CPF and password both match, rejects inactive users, and then
        /// enriches the result the same way GetUsuarioById does. Failures come back in
        /// codigoResultado and descricaoResultado.
        /// </summary>
        public UsuarioWeb ValidarLoginUsuario(long usuario_cpf, string usuario_senha)
        {
            DataSet ds = new DataSet();
            UsuarioWeb usuario = null;
            try
            {
                string sql = "SELECT usuario_id";
                sql = sql + " ,empresa_id";
                sql = sql + " ,usuario_tipo";
                sql = sql + " ,grupoUsuario_id";
                sql = sql + " ,tipoUsuario_id";
                sql = sql + " ,usuario_cpf";
                sql = sql + " ,usuario_nome";
                sql = sql + " ,usuario_email";
                sql = sql + " ,usuario_telefone";
                sql = sql + " ,usuario_senha";
                sql = sql + " ,usuario_foto";
                sql = sql + " ,usuario_ativo";
                sql = sql + " ,usuario_certificado";
                sql = sql + " ,usuario_senhaCertificado";
                sql = sql + " , usuario_dataAdmissao";
                sql = sql + " , usuario_dataDesligamento";
                sql = sql + " , usuario_motivoSuspensao";
                sql = sql + " ,usuario_dataCadastro";
                sql = sql + " FROM tblECVMAX_UsuarioWeb";
                // Unlike the other reads, the CPF and password here are bound as OleDb parameters
                // in this order, not concatenated into the SQL.
                sql = sql + " WHERE usuario_cpf = ?";
                sql = sql + " AND usuario_senha = ?";

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("usuario_cpf", OleDbType.Numeric).Value = usuario_cpf;
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar).Value = usuario_senha;

                // Fills a table named "TBL" through an adapter on the parameterized command, so
                // the Tables["TBL"] lookups match the other reads.
                DA = new OleDbDataAdapter(CM);

                DA.Fill(ds, "TBL");

                if (ds == null)
                    throw new Exception("NENHUM USUÁRIO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                // Consulta se deu tudo OK para retornar usuário
                if (ds.Tables["TBL"].Rows.Count == 0)
                    throw new Exception("NENHUM USUÁRIO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                // When several rows match, only the first one is used.
                usuario = ClsUtil.ToObject<UsuarioWeb>(ds.Tables["TBL"].Rows[0]);

                // The active flag is checked only after a match, so the caller can tell a
                // deactivated user apart from wrong credentials.
                if (!usuario.usuario_ativo)
                    throw new Exception("USUÁRIO ENCONTRADO. PORÉM O USUÁRIO INFORMADO ESTA DESATIVADO.");

                //TIPO USUÁRIO
                #region TIPO USUÁRIO

                objTipoUsuario = new TipoUsuario();
                // Type lookup, group choice and link loading below follow the same rules as in
                // GetUsuarioById.
                TipoUsuarioWeb tipoUsuario = objTipoUsuario.GetTiposUsuarioById(usuario.tipoUsuario_id);
                if (tipoUsuario != null)
                {
                    usuario.tipoUsuario_id = tipoUsuario.tipoUsuario_id;
                    usuario.tipoUsuario_descricao = tipoUsuario.tipoUsuario_descricao;
                }

                #endregion

                //GRUPO USUÁRIO
                #region REGION GRUPO USUÁRIO

                switch (usuario.usuario_tipo)
                {
                    case 1:
                        usuario.grupoUsuario = GetGrupoUsuarioUGCCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 2:
                        usuario.grupoUsuario = GetGrupoUsuarioCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 3:
                        usuario.grupoUsuario = GetGrupoUsuarioCredenciada(usuario.grupoUsuario_id);
                        break;
                    case 4:
                        usuario.grupoUsuario = GetGrupoUsuarioUGCCredenciada(usuario.grupoUsuario_id);
                        break;
                    default:
                        break;
                }


                #endregion

                // ECVS
                usuario.usuarioECVWebs = GetEcvsUsuario(usuario.usuario_id);
                
            }
            catch (Exception ex)
            {
                // This catch does not call Err.LogError, so a failed login shows up only in the
                // returned result fields.
                if (usuario == null)
                    usuario = new UsuarioWeb();
                usuario.codigoResultado = -1;
                usuario.descricaoResultado = ex.Message;
            }
            finally
            {
                // Closes the connection opened before the adapter fill, whether or not the login
                // succeeded.
                closeConnection();
            }
            return usuario;
        }
        #endregion

        #region METODOS PARTICULARES

        /// <summary>
        /// Fetches a group through GetGrupoUsuarioByID. Any exception becomes a GrupoUsuarioWeb
        /// with codigoResultado -1 and the message, instead of being passed up.
        /// </summary>
        private GrupoUsuarioWeb GetGrupoUsuarioDetran(long grupoUsuario_id)
        {
            GrupoUsuarioWeb grupoUsuario = null;

            try
            {
                GrupoUsuarioWEB objGrupoUsuario = new GrupoUsuarioWEB();
                grupoUsuario = objGrupoUsuario.GetGrupoUsuarioByID(grupoUsuario_id);
            }
            catch (Exception ex)
            {
                // The assignment is the last statement in try, so grupoUsuario is still null
                // whenever the catch runs, and the error always goes on a new object.
                if (grupoUsuario == null)
                    grupoUsuario = new GrupoUsuarioWeb();
                grupoUsuario.codigoResultado = -1;
                grupoUsuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return grupoUsuario;
        }

        /// <summary>
        /// The only group helper that calls GetGrupoUsuarioByIDECV. GetUsuarioById and
        /// ValidarLoginUsuario use it for usuario_tipo 2 and 3.
        /// </summary>
        private GrupoUsuarioWeb GetGrupoUsuarioCredenciada(long grupoUsuario_id)
        {
            GrupoUsuarioWeb grupoUsuario = null;

            try
            {
                GrupoUsuarioWEB objGrupoUsuario = new GrupoUsuarioWEB();
                grupoUsuario = objGrupoUsuario.GetGrupoUsuarioByIDECV(grupoUsuario_id);
            }
            catch (Exception ex)
            {
                if (grupoUsuario == null)
                    grupoUsuario = new GrupoUsuarioWeb();
                grupoUsuario.codigoResultado = -1;
                grupoUsuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return grupoUsuario;
        }

        /// <summary>
        /// Used for usuario_tipo 1 and 4. Its body matches GetGrupoUsuarioDetran and
        /// GetGrupoUsuarioOCD and calls GetGrupoUsuarioByID.
        /// </summary>
        private GrupoUsuarioWeb GetGrupoUsuarioUGCCredenciada(long grupoUsuario_id)
        {
            GrupoUsuarioWeb grupoUsuario = null;

            try
            {
                GrupoUsuarioWEB objGrupoUsuario = new GrupoUsuarioWEB();
                grupoUsuario = objGrupoUsuario.GetGrupoUsuarioByID(grupoUsuario_id);
            }
            catch (Exception ex)
            {
                if (grupoUsuario == null)
                    grupoUsuario = new GrupoUsuarioWeb();
                grupoUsuario.codigoResultado = -1;
                grupoUsuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return grupoUsuario;
        }

        /// <summary>
        /// Same lookup and error wrapping as GetGrupoUsuarioUGCCredenciada.
        /// </summary>
        private GrupoUsuarioWeb GetGrupoUsuarioOCD(long grupoUsuario_id)
        {
            GrupoUsuarioWeb grupoUsuario = null;

            try
            {
                GrupoUsuarioWEB objGrupoUsuario = new GrupoUsuarioWEB();
                grupoUsuario = objGrupoUsuario.GetGrupoUsuarioByID(grupoUsuario_id);
            }
            catch (Exception ex)
            {
                if (grupoUsuario == null)
                    grupoUsuario = new GrupoUsuarioWeb();
                grupoUsuario.codigoResultado = -1;
                grupoUsuario.descricaoResultado = ex.Message;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return grupoUsuario;
        }

        /// <summary>
        /// Replaces the user's links in two steps: first delete every link row for usuario_id, then
        /// insert one row per list entry. It returns false on the first failed insert.
        /// </summary>
        private bool VincularUsuarioECV(UsuarioWeb usuarioWeb)
        {
            // DesvinculaUsuarioECV catches and logs its own errors, so a failed delete does not
            // stop step 2 from running.
            bool ret = true;
            try
            {
                /*  1 - DESVINCULA TODAS ECVS VINCULADA AO USUARIO
                 *  2 - VINCULA AS ECVS DO USUÁRIO
                 */

                // PASSO 1
                DesvinculaUsuarioECV(usuarioWeb.usuario_id);

                // PASSO 2
                for (int ind = 0; ind < usuarioWeb.usuarioECVWebs.Count; ind++)
                {
                    // Example: with three entries where the second insert fails, the first link
                    // row stays, the third is never tried, and the method returns false.
                    if (!InsertUsuarioECV(usuarioWeb.usuario_id, usuarioWeb.usuarioECVWebs[ind])) throw new Exception("OCORREU UM ERRO AO VINCULAR USUARIO À ECV.");
                }

            }
            catch (Exception)
            {
                // The exception text is dropped here. The caller learns only false and throws its
                // own generic message.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Inserts one link row using usuario_id and the entry's empresa_id. No other field of the
        /// entry is stored. It returns false and logs the error on failure.
        /// </summary>
        private bool InsertUsuarioECV(long usuario_id, UsuarioECVWeb usuarioECVWeb)
        {

            bool ret = true;
            string sql = "";
            int i = 0;
            try
            {
                sql = "INSERT INTO tblECVMAX_UsuarioECVWeb";
                sql = sql + " (usuario_id";
                sql = sql + " , empresa_id)";
                sql = sql + " VALUES(?,?)";

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric).Value = usuario_id;
                CM.Parameters.Add("empresa_id", OleDbType.Numeric).Value = usuarioECVWeb.empresa_id;

                i = CM.ExecuteNonQuery();

                // Zero rows affected counts as a failure, the same as an exception.
                if (i == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR USUARIO ECV WEB.");
            }
            catch (Exception ex)
            {
                ret = false;

                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                // Closes the connection after each single insert, so every list entry opens and
                // closes it again.
                closeConnection();
            }

            return ret;

        }

        /// <summary>
        /// Deletes all link rows of one user. Errors are only logged and never reach the caller,
        /// and deleting zero rows counts as normal.
        /// </summary>
        private void DesvinculaUsuarioECV(long usuario_id)
        {
            string sql = "";
            try
            {
                sql = "DELETE FROM tblECVMAX_UsuarioECVWeb WHERE usuario_id = " + usuario_id;

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Returns the user's link rows together with the matching company's empresa_projeto. It
        /// returns an empty list when the user has none and null on failure.
        /// </summary>
        private List<UsuarioECVWeb> GetEcvsUsuario(long usuario_id)
        {
            List<UsuarioECVWeb> ecvs = null;
            string sql = "";
            DataSet ds = null;
            try
            {
                sql = "SELECT tblECVMAX_UsuarioECVWeb.usuarioEcv_id";
                sql = sql + " ,tblECVMAX_UsuarioECVWeb.usuario_id";
                sql = sql + " ,tblECVMAX_UsuarioECVWeb.empresa_id";
                sql = sql + " ,tblECVMAX_Empresa.empresa_projeto";
                sql = sql + " FROM tblECVMAX_UsuarioECVWeb";
                // The inner join drops any link whose empresa_id has no row in tblECVMAX_Empresa,
                // so the result can hold fewer entries than were inserted.
                sql = sql + " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_Empresa.empresa_id = tblECVMAX_UsuarioECVWeb.empresa_id";
                sql = sql + " WHERE tblECVMAX_UsuarioECVWeb.usuario_id = " + usuario_id;

                ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM REGISTRO ENCOTRADO PARA O PARÂMETRO INFORMADO.");

                ecvs = new List<UsuarioECVWeb>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    ecvs.Add(ClsUtil.ToObject<UsuarioECVWeb>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception ex)
            {
                // Null tells the caller the query failed. GetUsuarioById and ValidarLoginUsuario
                // store it in usuarioECVWebs unchanged.
                ecvs = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }

            return ecvs;
        }

        #endregion
    }
}
