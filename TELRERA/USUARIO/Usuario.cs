/*
 * Data access for users, user groups and their permission items, built on the connection (CN),
 * command (CM), adapter (DA) and select helper inherited from DataBase. validarLoginUsuario first
 * checks an administrator login read from an INI file. Otherwise it looks up an active user by
 * login and password, records an online entry, and writes a transaction log through
 * TELRERA.LOGS.Logs. SalvarItensGrupoUsuario replaces a group's permissions by deleting them and
 * then inserting the new ones. The listing methods attach fingerprints from
 * TELRERA.BIOMETRIA.Biometria to each user. Failures come back as null, false, an empty string, or
 * a result object carrying codigoResultado and descricaoResultado, not as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace TELRERA.USUARIO
{
    /// <summary>
    /// All methods share the inherited CM, DA and CN fields, and some call one another while a
    /// connection is open. Examples are getAllGrupoFuncionalidadeCadastrado calling
    /// getAllFuncionalidadeByIdGrupoCadastrado, and validarLoginUsuario calling
    /// SalvarUsuarioLogado. The inner method's closeConnection then runs before the outer method's
    /// own, so any work after such a call must not rely on the connection still being open.
    /// </summary>
    public class Usuario : DataBase
    {
        /// <summary>
        /// Returns the matching user. When the credentials match no active user, or a later step
        /// throws, it returns a Usuario with codigoResultado -1000 and the exception message in
        /// descricaoResultado. The administrator check runs first and returns early, before the
        /// user table or the online table is touched. The returned usuario_senha holds
        /// Cryptography.Encrypt of the typed password, not the stored column value.
        /// </summary>
        public LANREDOR.Usuario validarLoginUsuario(string login, string pwd) 
        {
            LANREDOR.Usuario user = null;
            string strSql = "";
            DataSet ds = new DataSet();

            try
            {                
                #region Validando Login Administrador

                // A successful admin match returns from inside the try, so the finally block still
                // calls closeConnection on this path.
                user = validarLoginAdmin(login, pwd);
                if (user != null) return user;

                #endregion

                #region verificando se o login é do usuario

                // The password is compared in SQL against usuario_senha exactly as passed in. Only
                // rows with usuario_ativo = 1 qualify, so an inactive user is reported the same
                // way as an unknown one.
                strSql = "SELECT usuario_id";
                strSql += " , empresa_id";
                strSql += " , tipoUsuario_id";
                strSql += " , grupoUsuario_id";
                strSql += " , usuario_cpf";
                strSql += " , usuario_nome";
                strSql += " , usuario_codigoDenatran";
                strSql += " , usuario_login";
                strSql += " , usuario_senha";
                strSql += " , usuario_email";
                strSql += " , usuario_ativo";
                strSql += " , usuario_assinatura";
                strSql += " , usuario_fotoPerfil";
                strSql += " , usuario_podecancelar";
                strSql += " , usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE usuario_login = ?";
                strSql += " AND usuario_senha = ?";
                strSql += " AND usuario_ativo = 1";                
                openConnection();
                
                CM = new OleDbCommand(strSql, CN);
                // Null login and password are bound as empty strings, so both positional
                // parameters always have a value. The ? markers bind in order: login first, then
                // password.
                CM.Parameters.Add("usuario_login", OleDbType.VarChar).Value = login ?? "";
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar).Value = pwd ?? "";
                DA = new OleDbDataAdapter(CM);
                // Fill names the result table USU, and the checks below look it up by that name.
                DA.Fill(ds, "USU");

                // These three checks send every failed lookup into the catch, where the exception
                // message becomes descricaoResultado.
                if (ds == null) throw new Exception("Ocorreu um problema ao buscar USUARIO do data center.\nLOGIN: " + login + "\nPWD: " + pwd);
                if (!ds.Tables.Contains("USU")) throw new Exception("Ocorreu um problema ao Buscar USUARIO do data center.\nLOGIN: " + login + "\nPWD: " + pwd);
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("Nenhum usuario encontrado no datacenter para as credenciais informadas.\nLOGIN: " + login + "\nPWD: " + pwd);
                
                user = new LANREDOR.Usuario();
                // ToObject maps the first matching row. If several rows share the same login and
                // password, the others are ignored.
                user = (LANREDOR.Usuario)ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Usuario>(ds.Tables["USU"].Rows[0]);
                user.usuario_senha = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(pwd);
                
                #endregion

                //Validando se ja existe usuario online;
                if(CheckUsuarioOnline(user)) throw new Exception("OPS! JÁ EXISTE UM USUÁRIO LOGADO PARA A CREDENCIAL INFORMADA.");

                //Inserir log usuário online;
                SalvarUsuarioLogado(user);

                //Salvando log transacao
                SalvarLogTransacao(1, user.usuario_id, "USUÁRIO REALIZOU LOGIN NA SOLUÇÃO SISECV");

            }
            catch(Exception ex)
            {
                // A new Usuario replaces whatever was partly loaded, so on failure the caller only
                // sees the -1000 code and the message.
                user = new LANREDOR.Usuario();
                user.codigoResultado = -1000;
                user.descricaoResultado = ex.Message.ToString();
            }
            finally
            {
                closeConnection();
            }

            return user;
        }
        /// <summary>
        /// Wraps Logs.SalvarLogTransacao. A logging failure is caught here and recorded through
        /// Err.LogError, so it does not abort the login, update or biometric save that called it.
        /// The two trailing zeros are passed to the log call unchanged.
        /// </summary>
        private void SalvarLogTransacao(long tipolog_id, long usuario_id, string descricao)
        {
            try
            {
                TELRERA.LOGS.Logs db = new LOGS.Logs();
                db.SalvarLogTransacao(tipolog_id, usuario_id, descricao, 0, 0);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
        }
        /// <summary>
        /// Inserts one online-session row for the given id. Any failure is swallowed by the empty
        /// catch, so the caller gets no signal either way. usuarioOnline_dataCadastro is not
        /// written by this insert, and CheckUsuarioOnline compares that column against getdate().
        /// </summary>
        public void SalvarUsuarioLogado(long usuario_id)
        {
            string strSql = "";
            try
            {
                #region Script Sql

                strSql = "INSERT INTO tblECVMAX_UsuarioOnline";
                strSql += " (usuario_id)";
                strSql += " VALUES(?)";

                #endregion               
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = usuario_id;                
                CM.ExecuteNonQuery();
            }
            catch {}
            finally
            {
                closeConnection();
            }
        }
        /// <summary>
        /// Runs the same insert as the public overload, taking the id from a Usuario.
        /// validarLoginUsuario calls it after a successful database lookup.
        /// </summary>
        private void SalvarUsuarioLogado(LANREDOR.Usuario usuario)
        {
            string strSql = "";
            try
            {
                #region Script Sql

                strSql = "INSERT INTO tblECVMAX_UsuarioOnline";
                strSql += " (usuario_id)";
                strSql += " VALUES(?)";

                #endregion               
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = usuario.usuario_id;
                CM.ExecuteNonQuery();
            }
            catch {}
            finally
            {
                closeConnection();
            }
        }
        private bool CheckUsuarioOnline(LANREDOR.Usuario usuario)
        {
            bool result = false;
			string strSql = "";
			DataSet ds = null;

            try
            {
                #region Script

                strSql = "SELECT COUNT(usuarioOnline_id) AS TOTAL";
                strSql += " FROM tblECVMAX_UsuarioOnline";
                strSql += " WHERE usuario_id = " + usuario.usuario_id.ToString();
                // DATEDIFF(minute, ...) counts the minute boundaries crossed between the entry's
                // timestamp and getdate(). Only differences of 0 to 4 pass the < 5 test, so the
                // count covers entries from roughly the last five minutes by the database clock.
                strSql += " AND DATEDIFF(minute, usuarioOnline_dataCadastro, getdate()) < 5";

                #endregion
                ds = select(strSql);
                if (ds == null) throw new Exception("OPS! NENHUMA INFORMACAO ENCONTRADA PARA O ID INFORMADO.");

                result = false;
			}
            catch (Exception)
            {
                result = false;                
			}

			return result;
        }
        /// <summary>
        /// Returns an administrator Usuario built in memory when login equals LOGIN in the [ADMIN]
        /// section of filecnfg.ini and pwd equals the decrypted PASSWORD from the same section.
        /// Otherwise, or if reading the file fails, it returns null so that validarLoginUsuario
        /// falls through to the database lookup. An empty configured LOGIN disables this path.
        /// </summary>
        private LANREDOR.Usuario validarLoginAdmin(string login, string pwd)
        {
            LANREDOR.Usuario user = null;
            try
            {
                string config = ECVMAXWS_UTIL.ClsUtil.PATHCONFIG + "filecnfg.ini";
                string adminLogin = ECVMAXWS_UTIL.INI.FileIni.IniReadValue(config, "ADMIN", "LOGIN");
                // Both comparisons use string ==, which is ordinal and case-sensitive. &&
                // short-circuits, so the stored password is read and decrypted only after the
                // login has matched.
                if (adminLogin != "" && login == adminLogin && pwd == ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(ECVMAXWS_UTIL.INI.FileIni.IniReadValue(config, "ADMIN", "PASSWORD")))
                {                    
                    user = new LANREDOR.Usuario();
                    // The administrator's ids and flags are fixed values set here instead of being
                    // read from tblECVMAX_Usuario. This path therefore works even when that table
                    // holds no matching user. usuario_id 1 is the id the transaction log records.
                    user.empresa_id = 1;
                    user.grupoUsuario_id = 1;
                    user.tipoUsuario_id = 1;
                    user.usuario_ativo = true;
                    user.usuario_codigoDenatran = 1;
                    user.usuario_cpf = 11111111111;
                    user.usuario_email = "suporte@empresa.example";
                    user.usuario_id = 1;
                    user.usuario_login = "AdminCw";
                    user.usuario_nome = "USUÁRIO ADMINISTRADOR CW";
                    user.usuario_senha = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(pwd);
                    //Salvando log transacao
                    SalvarLogTransacao(99999999999, user.usuario_id, "USUÁRIO ADMIN REALIZOU LOGIN NA SOLUÇÃO SISECV");
                }
                else
                {
                    // Throwing here only sends a non-matching login to the catch, which returns
                    // null. The caller reads that null as "not the administrator", not as an
                    // error.
                    throw new Exception("USUARIO NAO É O ADMINISTRADOR");
                }
            }
            catch (Exception)
            {
                user = null;
            }

            return user;
        }
        /// <summary>
        /// Lists user types ordered by description, mapped with DataTableToList. Returns null,
        /// without logging, when the table is empty or any step fails.
        /// </summary>
        public List<LANREDOR.TipoUsuario> getAllTipoUsuario()
        {
            List<LANREDOR.TipoUsuario> lstTipoUsuario = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT tipoUsuario_id";
                strSql += " , tipoUsuario_descricao";
                strSql += " FROM tblECVMAX_TipoUsuario";
                strSql += " ORDER BY tipoUsuario_descricao";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "TUS");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar tipo usuário no data center");
                if (!ds.Tables.Contains("TUS")) throw new Exception("Ocorreu um problema ao buscar tipo usuário no data center");
                
                //Convertendo para Lista
                if (ds.Tables["TUS"].Rows.Count == 0) throw new Exception("Nenhum tipo usuario cadastrado");
                // DataTableToList maps each row of TUS onto a TipoUsuario. It runs only after the
                // zero-row check, so an empty table never produces an empty list here.
                lstTipoUsuario = ECVMAXWS_UTIL.ClsUtil.DataTableToList<LANREDOR.TipoUsuario>(ds.Tables["TUS"]);
            }
            catch (Exception)
            {
                lstTipoUsuario = null;
            }
            finally
            {
                closeConnection();
            }
            return lstTipoUsuario;
        }
        /// <summary>
        /// Lists functionality groups ordered by id, upper-casing each description. Returns null,
        /// after logging, when no group exists or the query fails.
        /// </summary>
        public List<LANREDOR.GrupoFuncionalidade> getAllGrupoFuncionalidade()
        {
            List<LANREDOR.GrupoFuncionalidade> lstGrupo = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT grupoFuncionalidade_id";
                strSql += " , grupoFuncionalidade_descricao";
                strSql += " FROM tblECVMAX_GrupoFuncionalidade";
                strSql += " ORDER BY grupoFuncionalidade_id";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "GRU");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar grupo funcionalidade data center");
                if (!ds.Tables.Contains("GRU")) throw new Exception("Ocorreu um problema ao buscar grupo funcionalidade data center");

                if (ds.Tables["GRU"].Rows.Count == 0) throw new Exception("Nenhum grupo de funcionalidade cadastrado no data center");
                // The list is created only after the zero-row check, so an empty table ends in the
                // catch and the method returns null.
                lstGrupo = new List<LANREDOR.GrupoFuncionalidade>();
                for (int i = 0; i < ds.Tables["GRU"].Rows.Count; i++)
                {
                    LANREDOR.GrupoFuncionalidade g = new LANREDOR.GrupoFuncionalidade();
                    g.grupoFuncionalidade_id = Convert.ToInt64(ds.Tables["GRU"].Rows[i]["grupoFuncionalidade_id"]);
                    // ToUpper uses the current culture, so descriptions come back upper-cased
                    // however they are stored.
                    g.grupoFuncionalidade_descricao = ds.Tables["GRU"].Rows[i]["grupoFuncionalidade_descricao"].ToString().ToUpper();
                    lstGrupo.Add(g);
                }
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstGrupo;
        }
        /// <summary>
        /// Runs the same query as getAllGrupoFuncionalidade, but also fills each group's items
        /// through getAllFuncionalidadeByIdGrupoCadastrado. That costs one extra query per group.
        /// getAllGrupoItemFuncionalidade is the method that calls it.
        /// </summary>
        private List<LANREDOR.GrupoFuncionalidadeCadastrado> getAllGrupoFuncionalidadeCadastrado()
        {
            List<LANREDOR.GrupoFuncionalidadeCadastrado> lstGrupo = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT grupoFuncionalidade_id";
                strSql += " , grupoFuncionalidade_descricao";
                strSql += " FROM tblECVMAX_GrupoFuncionalidade";
                strSql += " ORDER BY grupoFuncionalidade_id";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "GRU");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar grupo funcionalidade data center");
                if (!ds.Tables.Contains("GRU")) throw new Exception("Ocorreu um problema ao buscar grupo funcionalidade data center");

                if (ds.Tables["GRU"].Rows.Count == 0) throw new Exception("Nenhum grupo de funcionalidade cadastrado no data center");
                lstGrupo = new List<LANREDOR.GrupoFuncionalidadeCadastrado>();
                for (int i = 0; i < ds.Tables["GRU"].Rows.Count; i++)
                {
                    LANREDOR.GrupoFuncionalidadeCadastrado g = new LANREDOR.GrupoFuncionalidadeCadastrado();
                    g.grupoFuncionalidade_id = Convert.ToInt64(ds.Tables["GRU"].Rows[i]["grupoFuncionalidade_id"]);
                    g.grupoFuncionalidade_descricao = ds.Tables["GRU"].Rows[i]["grupoFuncionalidade_descricao"].ToString().ToUpper();
                    // The nested call opens and closes the connection itself. This method's rows
                    // are already held in its own DataSet, so iterating continues unaffected. A
                    // group with no items gets null, because the helper throws on zero rows before
                    // it creates its list.
                    g.itens = getAllFuncionalidadeByIdGrupoCadastrado(g.grupoFuncionalidade_id);
                    lstGrupo.Add(g);
                }
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstGrupo;
        }
        /// <summary>
        /// Lists the items of one functionality group, with code, description and info upper-cased.
        /// Returns null, after logging, when the group has no items or the query fails.
        /// </summary>
        public List<LANREDOR.ItemGrupoFuncionalidade> getAllFuncionalidadeByIdGrupo(long idGrupo)
        {
            List<LANREDOR.ItemGrupoFuncionalidade> lstItens = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT itemFuncionalidade_id";
                strSql += " , grupoFuncionalidade_id";
                strSql += " , itemFuncionalidade_codigo";
                strSql += " , itemFuncionalidade_descricao";
                strSql += " , itemFuncionalidade_info";
                strSql += " FROM tblECVMAX_ItemGrupoFuncionalidade";
                // idGrupo is a long, so the filter is appended as plain digits.
                strSql += " WHERE grupoFuncionalidade_id = " + idGrupo.ToString();

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "ITE");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar item de grupo funcionalidade data center");
                if (!ds.Tables.Contains("ITE")) throw new Exception("Ocorreu um problema ao buscar item de grupo funcionalidade data center");

                if (ds.Tables["ITE"].Rows.Count == 0) throw new Exception("Nenhum item de grupo de funcionalidade cadastrado no data center");
                lstItens = new List<LANREDOR.ItemGrupoFuncionalidade>();
                for (int i = 0; i < ds.Tables["ITE"].Rows.Count; i++)
                {
                    LANREDOR.ItemGrupoFuncionalidade it = new LANREDOR.ItemGrupoFuncionalidade();
                    it.itemFuncionalidade_id = Convert.ToInt64(ds.Tables["ITE"].Rows[i]["itemFuncionalidade_id"]);
                    it.grupoFuncionalidade_id = Convert.ToInt64(ds.Tables["ITE"].Rows[i]["grupoFuncionalidade_id"]);
                    it.itemFuncionalidade_codigo = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_codigo"].ToString().ToUpper();
                    it.itemFuncionalidade_descricao = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_descricao"].ToString().ToUpper();
                    it.itemFuncionalidade_info = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_info"].ToString().ToUpper();
                    lstItens.Add(it);
                }
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstItens;
        }
        /// <summary>
        /// Does the same as getAllFuncionalidadeByIdGrupo but builds ItemFuncionalidadeCadastrado
        /// objects, which are nested inside GrupoFuncionalidadeCadastrado.
        /// </summary>
        private List<LANREDOR.ItemFuncionalidadeCadastrado> getAllFuncionalidadeByIdGrupoCadastrado(long idGrupo)
        {
            List<LANREDOR.ItemFuncionalidadeCadastrado> lstItens = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT itemFuncionalidade_id";
                strSql += " , grupoFuncionalidade_id";
                strSql += " , itemFuncionalidade_codigo";
                strSql += " , itemFuncionalidade_descricao";
                strSql += " , itemFuncionalidade_info";
                strSql += " FROM tblECVMAX_ItemGrupoFuncionalidade";
                strSql += " WHERE grupoFuncionalidade_id = " + idGrupo.ToString();

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "ITE");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar item de grupo funcionalidade data center");
                if (!ds.Tables.Contains("ITE")) throw new Exception("Ocorreu um problema ao buscar item de grupo funcionalidade data center");

                // Zero rows throws before lstItens is assigned, so the method returns null.
                // getAllGrupoFuncionalidadeCadastrado then stores that null as the group's itens.
                if (ds.Tables["ITE"].Rows.Count == 0) throw new Exception("Nenhum item de grupo de funcionalidade cadastrado no data center");
                lstItens = new List<LANREDOR.ItemFuncionalidadeCadastrado>();
                for (int i = 0; i < ds.Tables["ITE"].Rows.Count; i++)
                {
                    LANREDOR.ItemFuncionalidadeCadastrado it = new LANREDOR.ItemFuncionalidadeCadastrado();
                    it.itemFuncionalidade_id = Convert.ToInt64(ds.Tables["ITE"].Rows[i]["itemFuncionalidade_id"]);
                    it.grupoFuncionalidade_id = Convert.ToInt64(ds.Tables["ITE"].Rows[i]["grupoFuncionalidade_id"]);
                    it.itemFuncionalidade_codigo = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_codigo"].ToString().ToUpper();
                    it.itemFuncionalidade_descricao = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_descricao"].ToString().ToUpper();
                    it.itemFuncionalidade_info = ds.Tables["ITE"].Rows[i]["itemFuncionalidade_info"].ToString().ToUpper();
                    lstItens.Add(it);
                }
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstItens;
        }
        /// <summary>
        /// Lists user groups ordered by id, mapped with DataTableToList. Returns null, after
        /// logging, when no group exists or the query fails.
        /// </summary>
        public List<LANREDOR.GrupoUsuario> getAllGrupoUsuario()
        {
            List<LANREDOR.GrupoUsuario> lstGrupoUsuario = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT grupoUsuario_id";
                strSql += " , grupoUsuario_Descricao";
                strSql += " FROM tblECVMAX_GrupoUsuario";
                strSql += " ORDER BY grupoUsuario_id";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "GRU");

                if (ds == null) throw new Exception("Ocorreu um problema ao buscar grupo de usuário no data center");
                if (!ds.Tables.Contains("GRU")) throw new Exception("Ocorreu um problema ao buscar grupo de usuário no data center");

                //Convertendo para Lista
                if (ds.Tables["GRU"].Rows.Count == 0) throw new Exception("Nenhum grupo de usuario cadastrado");
                lstGrupoUsuario = ECVMAXWS_UTIL.ClsUtil.DataTableToList<LANREDOR.GrupoUsuario>(ds.Tables["GRU"]);
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstGrupoUsuario;
        }
        /// <summary>
        /// Wraps the nested group list in a GrupoItemFuncionalidade. The inner method catches its
        /// own errors, so a failed load leaves grupos.grupos null inside a non-null wrapper instead
        /// of reaching this catch.
        /// </summary>
        public LANREDOR.GrupoItemFuncionalidade getAllGrupoItemFuncionalidade()
        {
            LANREDOR.GrupoItemFuncionalidade grupos = null;
            try
            {
                grupos = new LANREDOR.GrupoItemFuncionalidade();
                grupos.grupos = getAllGrupoFuncionalidadeCadastrado();
            }
            catch (Exception ex)
            {
                grupos = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return grupos;
        }
        /// <summary>
        /// Creates a user group and returns it with the new id and the given description. If the
        /// description is already in use, or any step fails, it returns a GrupoUsuario with
        /// codigoResultado -10 and the exception message.
        /// </summary>
        public LANREDOR.GrupoUsuario salvarGrupoUsuario(LANREDOR.GrupoUsuario grupo)
        {
            LANREDOR.GrupoUsuario grupoResult = null;
            string strSql = "";
            long result = 0;
            try
            {
                //Verificar se grupo existe;
                if (!verificarGrupoExist(grupo.grupoUsuario_Descricao)) throw new Exception("OPS! O GRUPO INFORMADO JA ENCONTRA-SE CADASTRADO.");

                // verificarGrupoExist returns true when the description is free. The negated call
                // above therefore rejects names that already exist. The exception raised there is
                // the message the caller receives.
                strSql = "INSERT INTO tblECVMAX_GrupoUsuario";
                strSql += " (grupoUsuario_Descricao)";
                // The batch inserts the group and then selects SCOPE_IDENTITY() in SQL Server
                // syntax. ExecuteScalar therefore returns the identity created by this insert.
                strSql += " VALUES(?); SELECT SCOPE_IDENTITY()";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("grupoUsuario_Descricao", OleDbType.VarChar, 150).Value = grupo.grupoUsuario_Descricao;
                // A null scalar converts to 0, which the next line treats as a failed insert. A
                // DBNull scalar makes Convert.ToInt64 throw. Both cases end in the catch.
                result = Convert.ToInt64(CM.ExecuteScalar());
                if (result == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR GRUPO DE USUÁRIO NO DATA CENTER.");

                grupoResult = new LANREDOR.GrupoUsuario();
                grupoResult.grupoUsuario_id = result;
                grupoResult.grupoUsuario_Descricao = grupo.grupoUsuario_Descricao;
            }
            catch (Exception ex)
            {
                grupoResult = new LANREDOR.GrupoUsuario();
                grupoResult.codigoResultado = -10;
                grupoResult.descricaoResultado = ex.Message.ToString();
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return grupoResult;
        }
        /// <summary>
        /// Returns true when no group has this description. It returns false when one does or when
        /// the check fails. The duplicate case is raised as an exception only to reach the catch,
        /// so it is also logged through Err.LogError. A null description is compared as an empty
        /// string.
        /// </summary>
        private bool verificarGrupoExist(string grupo)
        {
            bool result = true;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                strSql = "SELECT COUNT (grupoUsuario_id) AS TOTAL";
                strSql += " FROM tblECVMAX_GrupoUsuario";
                strSql += " WHERE grupoUsuario_Descricao = ?";

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("grupoUsuario_Descricao", OleDbType.VarChar).Value = grupo ?? "";
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "GRU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR GRUPO EXISTENTE.");
                if (!ds.Tables.Contains("GRU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFICAR GRUPO EXISTENTE.");
                // COUNT returns exactly one row, so Rows[0] always exists here. Any total other
                // than zero means the description is taken.
                if (Convert.ToInt32(ds.Tables["GRU"].Rows[0]["TOTAL"]) != 0) throw new Exception("GRUPO INFORMADO JA ENCONTRA-SE CADASTRADO.");
            }
            catch(Exception ex)
            {
                result = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            return result;
        }
        /// <summary>
        /// Replaces a group's permission items. It deletes every item of the group named by the
        /// first element, then inserts the list in order and stops at the first failed insert.
        /// There is no restore step, so a false result can leave the group with only the items
        /// inserted before the failure. A null or empty list throws on itens[0] before anything is
        /// deleted, and the method returns false.
        /// </summary>
        public bool SalvarItensGrupoUsuario(List<LANREDOR.ItemFuncionalidadeGrupoUsuario> itens)
        {
            bool result = true;
            try
            {
                //Excluindo itens;
                deleteAllItensGrupoUsuario(itens[0].grupoUsuario_id);

                //Salvando itens;
                for (int i = 0; i < itens.Count; i++)
                {
                    // salvarItemFuncionalidadeGrupoUsuario reports failure as false, not as an
                    // exception. The break stops the remaining inserts and the method returns
                    // false.
                    if (!salvarItemFuncionalidadeGrupoUsuario(itens[i]))
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                result = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            return result;
        }
        /// <summary>
        /// Deletes every permission item of the group. Errors are logged and swallowed, so
        /// SalvarItensGrupoUsuario goes on inserting even when this delete failed.
        /// </summary>
        private void deleteAllItensGrupoUsuario(long idGrupo)
        {
            string strSql = "";
            try
            {
                strSql = "DELETE FROM tblECVMAX_ItemFuncionalidadeGrupoUsuario WHERE grupoUsuario_id = " + idGrupo.ToString();
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }
        /// <summary>
        /// Inserts one permission row that links a user group, a functionality group and an item.
        /// Returns false, after logging, when execution throws or affects no rows.
        /// </summary>
        private bool salvarItemFuncionalidadeGrupoUsuario(LANREDOR.ItemFuncionalidadeGrupoUsuario item)
        {
            bool result = true;
            string strSql = "";
            long retorno = 0;
            try
            {
                #region Script-Sql

                strSql = "INSERT INTO tblECVMAX_ItemFuncionalidadeGrupoUsuario";
                strSql += " (grupoUsuario_id";
                strSql += " , grupoFuncionalidade_id";
                strSql += " , itemFuncionalidade_id)";
                strSql += " VALUES(?,?,?)";

                #endregion
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                // The three ids are bound by position as Numeric with size 18, in the same order
                // as the column list above.
                CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = item.grupoUsuario_id;
                CM.Parameters.Add("grupoFuncionalidade_id", OleDbType.Numeric, 18).Value = item.grupoFuncionalidade_id;
                CM.Parameters.Add("itemFuncionalidade_id", OleDbType.Numeric, 18).Value = item.itemFuncionalidade_id;

                retorno = CM.ExecuteNonQuery();
                if (retorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR GRUPO DE USUÁRIO NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                result = false;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return result;
        }
        /// <summary>
        /// Lists the permission rows stored for a user group, including each row's own id. Returns
        /// null, after logging, when the group has none or the query fails.
        /// </summary>
        public List<LANREDOR.ItemFuncionalidadeGrupoUsuario> getAllItensFuncionalidadeByIdGrupo(long idGrupo)
        {
            List<LANREDOR.ItemFuncionalidadeGrupoUsuario> lstItens = null;
            string strSql = "";
            DataSet ds = new DataSet();
            try
            {
                #region Script Sql

                strSql = "SELECT itemGrupoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,grupoFuncionalidade_id";
                strSql += " ,itemFuncionalidade_id";
                strSql += " FROM tblECVMAX_ItemFuncionalidadeGrupoUsuario";
                strSql += " WHERE grupoUsuario_id = " + idGrupo.ToString();

                #endregion
                openConnection();
                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "GRU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR GRUPO DE PERMISSAO DE USUARIO.\nID: " + idGrupo.ToString());
                if (!ds.Tables.Contains("GRU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR GRUPO DE PERMISSAO DE USUARIO.\nID: " + idGrupo.ToString());
                if (ds.Tables["GRU"].Rows.Count == 0) throw new Exception("OPS! NENHUMA PERMISSAO ENCONTRADA PARA O GRUPO INFORMADO.\nID: " + idGrupo.ToString());

                lstItens = new List<LANREDOR.ItemFuncionalidadeGrupoUsuario>();

                for (int i = 0; i < ds.Tables["GRU"].Rows.Count; i++ )
                {
                    LANREDOR.ItemFuncionalidadeGrupoUsuario item = new LANREDOR.ItemFuncionalidadeGrupoUsuario();
                    // The group id is taken from the argument instead of the row. The WHERE filter
                    // guarantees the two are equal.
                    item.grupoUsuario_id = idGrupo;
                    item.grupoFuncionalidade_id = Convert.ToInt64(ds.Tables["GRU"].Rows[i]["grupoFuncionalidade_id"]);
                    item.itemFuncionalidade_id = Convert.ToInt64(ds.Tables["GRU"].Rows[i]["itemFuncionalidade_id"]);
                    item.itemGrupoUsuario = Convert.ToInt64(ds.Tables["GRU"].Rows[i]["itemGrupoUsuario_id"]);
                    lstItens.Add(item);
                }
            }
            catch(Exception ex)
            {
                lstItens = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            finally
            {
                closeConnection();
            }
            return lstItens;
        }
        /// <summary>
        /// Resolves a user group's permission rows into full item definitions by joining on
        /// itemFuncionalidade_id, then maps each row with ToObject. Unlike
        /// getAllItensFuncionalidadeByIdGrupo, a group with no rows gives an empty list when select
        /// returns a TBL table. Only a null DataSet or an exception gives null.
        /// </summary>
        public List<LANREDOR.ItemFuncionalidadeCadastrado> GetAllItensFuncionalidadeByGrupoId(long grupo_id)
        {
            List<LANREDOR.ItemFuncionalidadeCadastrado> lstItens = null;
            string strSql = "";
            DataSet ds = null;
            try
            {
                strSql = "SELECT tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_id";
                strSql += " , tblECVMAX_ItemGrupoFuncionalidade.grupoFuncionalidade_id";
                strSql += " , tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_codigo";
                strSql += " , tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_descricao";
                strSql += " , tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_info";
                strSql += " FROM tblECVMAX_ItemFuncionalidadeGrupoUsuario";
                strSql += " INNER JOIN tblECVMAX_ItemGrupoFuncionalidade ON tblECVMAX_ItemFuncionalidadeGrupoUsuario.itemFuncionalidade_id = tblECVMAX_ItemGrupoFuncionalidade.itemFuncionalidade_id";
                strSql += " WHERE tblECVMAX_ItemFuncionalidadeGrupoUsuario.grupoUsuario_id = " + grupo_id.ToString();
                
                ds = select(strSql);
                if(ds == null) throw new Exception("OPS! NENHUM ITEM ENCONTRADO PARA O GRUPO INFORMADO.\nGRUPO: " + grupo_id.ToString());

                lstItens = new List<LANREDOR.ItemFuncionalidadeCadastrado>();
                for(int i = 0; i < ds.Tables["TBL"].Rows.Count; i++ )
                {
                    lstItens.Add((LANREDOR.ItemFuncionalidadeCadastrado)ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.ItemFuncionalidadeCadastrado>(ds.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                lstItens = null;
                ECVMAXWS_UTIL.ERROR.Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(Usuario).Namespace);
            }
            return lstItens;
        }
        /// <summary>
        /// Inserts a user and returns the same object with usuario_id set to the new identity. On
        /// failure it returns a new Usuario with codigoResultado -13 and the upper-cased message.
        /// usuario_assinatura, usuario_fotoPerfil and usuario_face are not part of this insert.
        /// SalvarAssinaturaUsuario and salvarBiometriaFacialUsuario write the signature and face
        /// columns afterwards.
        /// </summary>
        public LANREDOR.Usuario salvarDadosUsuario(LANREDOR.Usuario usuario)
        {            
            string strSql = "";
            long result = 0;
            try
            {
                #region Script-Sql

                strSql = "INSERT INTO tblECVMAX_Usuario";
                strSql += " (empresa_id";
                strSql += " , tipoUsuario_id";
                strSql += " , grupoUsuario_id";
                strSql += " , usuario_cpf";
                strSql += " , usuario_nome";
                strSql += " , usuario_codigoDenatran";
                strSql += " , usuario_login";
                strSql += " , usuario_senha";
                strSql += " , usuario_email";
                strSql += " , usuario_ativo";
                strSql += " , usuario_podecancelar";
                strSql += " , usuario_podereenviar)";
                // Twelve placeholders match the twelve columns and the twelve parameters below,
                // all bound by position. The trailing SCOPE_IDENTITY() makes ExecuteScalar return
                // the new usuario_id.
                strSql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = usuario.empresa_id;
                CM.Parameters.Add("tipoUsuario_id", OleDbType.Numeric, 18).Value = usuario.tipoUsuario_id;
                CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = usuario.grupoUsuario_id;
                CM.Parameters.Add("usuario_cpf", OleDbType.Numeric, 18).Value = usuario.usuario_cpf;
                CM.Parameters.Add("usuario_nome", OleDbType.VarChar, 150).Value = usuario.usuario_nome;
                CM.Parameters.Add("usuario_codigoDenatran", OleDbType.Numeric, 18).Value = usuario.usuario_codigoDenatran;
                CM.Parameters.Add("usuario_login", OleDbType.VarChar, 50).Value = usuario.usuario_login;
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar, 10).Value = usuario.usuario_senha;
                CM.Parameters.Add("usuario_email", OleDbType.VarChar, 150).Value = usuario.usuario_email;
                CM.Parameters.Add("usuario_ativo", OleDbType.Boolean).Value = usuario.usuario_ativo;
                CM.Parameters.Add("usuario_podecancelar", OleDbType.Boolean).Value = usuario.usuario_podecancelar;
                CM.Parameters.Add("usuario_podereenviar", OleDbType.Boolean).Value = usuario.usuario_podereenviar;                

                result = Convert.ToInt64(CM.ExecuteScalar());
                if (result == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR DADOS DO USUÁRIO.");

                // The caller's object is changed in place, so the new id is also visible through
                // the reference the caller passed in.
                usuario.usuario_id = result;
            }
            catch(Exception ex)
            {
                usuario = new LANREDOR.Usuario();
                usuario.codigoResultado = -13;
                usuario.descricaoResultado = ex.Message.ToUpper();
            }
            finally
            {
                closeConnection();
            }
            return usuario;
        }
        /// <summary>
        /// Overwrites every editable column of the user identified by usuario.usuario_id.
        /// Afterwards it logs a deactivation (type 20) or a reactivation (type 21) when
        /// usuario_ativo changed. The previous state must be read before the update, because a read
        /// afterwards would already see the new value. On failure it returns a new Usuario with
        /// codigoResultado -13.
        /// </summary>
        public LANREDOR.Usuario AtualizarDadosUsuario(LANREDOR.Usuario usuario)
        {
            string strSql = "";
            long result = 0;
            int situacaoUsuario = 0;//1-ATIVO  2-INATIVO
            try
            {
                #region Script-Sql

                strSql = "UPDATE tblECVMAX_Usuario SET";
                strSql += " empresa_id=?";
                strSql += " , tipoUsuario_id=?";
                strSql += " , grupoUsuario_id=?";
                strSql += " , usuario_cpf=?";
                strSql += " , usuario_nome=?";
                strSql += " , usuario_codigoDenatran=?";
                strSql += " , usuario_login=?";
                strSql += " , usuario_senha=?";
                strSql += " , usuario_email=?";
                strSql += " , usuario_ativo=?";
                strSql += " , usuario_podecancelar=?";
                strSql += " , usuario_podereenviar=?";                
                // The id only selects the row. It is not among the columns being set.
                strSql += " WHERE usuario_id = " + usuario.usuario_id.ToString();

                #endregion

                //VERIFICA SITUAÇÃO DO USUARIO (ATIVO/INATIVO)
                //Caso sua situação for diferente da atual, irá realizar lógica necessárias no app (Solicitar Login;)
                situacaoUsuario = VerificaSituacaoUsuario(usuario.usuario_id);

                // VerificaSituacaoUsuario goes through getUsuarioById, which opens and closes the
                // connection itself. The connection is opened here only after that read has
                // finished.
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = usuario.empresa_id;
                CM.Parameters.Add("tipoUsuario_id", OleDbType.Numeric, 18).Value = usuario.tipoUsuario_id;
                CM.Parameters.Add("grupoUsuario_id", OleDbType.Numeric, 18).Value = usuario.grupoUsuario_id;
                CM.Parameters.Add("usuario_cpf", OleDbType.Numeric, 18).Value = usuario.usuario_cpf;
                CM.Parameters.Add("usuario_nome", OleDbType.VarChar, 150).Value = usuario.usuario_nome;
                CM.Parameters.Add("usuario_codigoDenatran", OleDbType.Numeric, 18).Value = usuario.usuario_codigoDenatran;
                CM.Parameters.Add("usuario_login", OleDbType.VarChar, 50).Value = usuario.usuario_login;
                CM.Parameters.Add("usuario_senha", OleDbType.VarChar, 10).Value = usuario.usuario_senha;
                CM.Parameters.Add("usuario_email", OleDbType.VarChar, 150).Value = usuario.usuario_email;
                CM.Parameters.Add("usuario_ativo", OleDbType.Boolean).Value = usuario.usuario_ativo;
                CM.Parameters.Add("usuario_podecancelar", OleDbType.Boolean).Value = usuario.usuario_podecancelar;
                CM.Parameters.Add("usuario_podereenviar", OleDbType.Boolean).Value = usuario.usuario_podereenviar;
                
                // An id that matches no row affects 0 rows and is reported as a failed update.
                result = CM.ExecuteNonQuery();
                if (result == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO USUÁRIO.");
                
                // Example: a stored state of active (1) with usuario_ativo now false logs type 20.
                // A stored state of inactive (2) with usuario_ativo now true logs type 21. An
                // unchanged state logs nothing.
                if (situacaoUsuario == 1 && !usuario.usuario_ativo)//Antiga era "Ativo", agora está "Inativo"
                    SalvarLogTransacao(20, usuario.usuario_id, "USUÁRIO DESATIVADO.");
                else if (situacaoUsuario == 2 && usuario.usuario_ativo)
                    SalvarLogTransacao(21, usuario.usuario_id, "USUÁRIO REATIVADO.");
            }
            catch (Exception ex)
            {
                usuario = new LANREDOR.Usuario();
                usuario.codigoResultado = -13;
                usuario.descricaoResultado = ex.Message.ToUpper();
            }
            finally
            {
                closeConnection();
            }
            return usuario;
        }
        /// <summary>
        /// Loads one user by id through ToObject, including the assinatura, fotoPerfil and face
        /// columns. A missing id or any failure returns a Usuario with codigoResultado -13 and the
        /// upper-cased message, never null. Callers have to check codigoResultado to tell a failure
        /// from a real user.
        /// </summary>
        public LANREDOR.Usuario getUsuarioById(long idUsuario)
        {            
            string strSql = "";
            DataSet ds = new DataSet();
            LANREDOR.Usuario user = null;
            try
            {                
                #region Script Sql

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_assinatura";
                strSql += " ,usuario_fotoPerfil";
                strSql += " ,usuario_face";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE usuario_id = " + idUsuario.ToString();

                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "USU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nID USUARIO: " + idUsuario.ToString());
                if (!ds.Tables.Contains("USU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nID USUARIO: " + idUsuario.ToString());
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("OPS! NENHUM USUÁRIO ENCONTRADO PARA O PARÂMETRO INFORMADO.\nIDUSUARIO: " + idUsuario.ToString());

                user = new LANREDOR.Usuario();
                // The object created on the line above is replaced by the one ToObject returns.
                user = (LANREDOR.Usuario)ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Usuario>(ds.Tables["USU"].Rows[0]);
            }
            catch(Exception ex)
            {
                user = new LANREDOR.Usuario();
                user.codigoResultado = -13;
                user.descricaoResultado = ex.Message.ToUpper();
            }
            finally
            {
                closeConnection();
            }
            return user;
        }
        /// <summary>
        /// Loads the first user with the given CPF and maps the columns by hand. assinatura,
        /// fotoPerfil and face are not selected, so those members stay unset. A missing CPF or any
        /// failure returns the -13 error object.
        /// </summary>
        public LANREDOR.Usuario getUsuarioByCPF(long cpfUsuario)
        {            
            string strSql = "";
            DataSet ds = new DataSet();
            LANREDOR.Usuario usuario = null;
            try
            {              
                #region Script Sql

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE usuario_cpf = " + cpfUsuario.ToString();

                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "USU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nCPF USUARIO: " + cpfUsuario.ToString());
                if (!ds.Tables.Contains("USU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nCPF USUARIO: " + cpfUsuario.ToString());
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("OPS! NENHUM USUÁRIO ENCONTRADO PARA O PARÂMETRO INFORMADO.\nCPF USUARIO: " + cpfUsuario.ToString());

                //Convertendo dataTable em objeto;
                usuario = new LANREDOR.Usuario();
                // Convert.ToInt64 and Convert.ToBoolean throw on DBNull. A null value in any of
                // these columns therefore turns the whole lookup into the -13 error object.
                usuario.empresa_id = Convert.ToInt64(ds.Tables["USU"].Rows[0]["empresa_id"]);
                usuario.grupoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[0]["grupoUsuario_id"]);
                usuario.tipoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[0]["tipoUsuario_id"]);
                usuario.usuario_ativo = Convert.ToBoolean(ds.Tables["USU"].Rows[0]["usuario_ativo"]);
                usuario.usuario_codigoDenatran = Convert.ToInt64(ds.Tables["USU"].Rows[0]["usuario_codigoDenatran"]);
                usuario.usuario_cpf = Convert.ToInt64(ds.Tables["USU"].Rows[0]["usuario_cpf"]);
                usuario.usuario_email = ds.Tables["USU"].Rows[0]["usuario_email"].ToString();
                usuario.usuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[0]["usuario_id"]);
                usuario.usuario_login = ds.Tables["USU"].Rows[0]["usuario_login"].ToString();
                usuario.usuario_nome = ds.Tables["USU"].Rows[0]["usuario_nome"].ToString();
                usuario.usuario_senha = ds.Tables["USU"].Rows[0]["usuario_senha"].ToString();
                usuario.usuario_podecancelar = Convert.ToBoolean(ds.Tables["USU"].Rows[0]["usuario_podecancelar"]);
                usuario.usuario_podereenviar = Convert.ToBoolean(ds.Tables["USU"].Rows[0]["usuario_podereenviar"]);
            }
            catch (Exception ex)
            {
                usuario = new LANREDOR.Usuario();
                usuario.codigoResultado = -13;
                usuario.descricaoResultado = ex.Message.ToUpper();
            }
            finally
            {
                closeConnection();
            }
            return usuario;
        }
        /// <summary>
        /// Lists a company's users ordered by name, each with its fingerprints from
        /// Biometria.GetAllDigitaisByIdUsuario, which adds one extra lookup per user. Returns null,
        /// without logging, when the company has no users or any step fails.
        /// </summary>
        public List<LANREDOR.Usuario> getAllUsuariosByIdEmpresa(long idEmpresa)
        {            
            string strSql = "";
            DataSet ds = new DataSet();
            List<LANREDOR.Usuario> lstUsuario = null;
            try
            {           
                #region Script Sql

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE empresa_id = " + idEmpresa.ToString();
                strSql += " ORDER BY usuario_nome";
                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "USU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nID EMPRESA: " + idEmpresa.ToString());
                if (!ds.Tables.Contains("USU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.\nID EMPRESA: " + idEmpresa.ToString());
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("OPS! NENHUM USUÁRIO ENCONTRADO PARA O PARÂMETRO INFORMADO.\nID EMPRESA: " + idEmpresa.ToString());

                lstUsuario = new List<LANREDOR.Usuario>();
                // A single Biometria instance serves every user in the loop.
                TELRERA.BIOMETRIA.Biometria biometria = new BIOMETRIA.Biometria();
                for (int i = 0; i < ds.Tables["USU"].Rows.Count; i++)
                {
                    LANREDOR.Usuario usuario = new LANREDOR.Usuario();                    
                    // ToObject maps every selected column. The face, signature and profile photo
                    // are not selected here, so those members stay unset.
                    usuario = (LANREDOR.Usuario)ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Usuario>(ds.Tables["USU"].Rows[i]);
                    usuario.digitais = biometria.GetAllDigitaisByIdUsuario(usuario.usuario_id);
                    lstUsuario.Add(usuario);
                }

            }
            catch(Exception)
            {
                lstUsuario = null;
            }
            finally
            {
                closeConnection();
            }
            return lstUsuario;
        }
        /// <summary>
        /// Works like the company listing but keeps only active users with tipoUsuario_id 2, and
        /// also loads usuario_face. Returns null, without logging, when none match or any step
        /// fails.
        /// </summary>
        public List<LANREDOR.Usuario> getAllVistoriadoresByIdEmpresa(long idEmpresa)
        {
            string strSql = "";
            DataSet ds = new DataSet();
            List<LANREDOR.Usuario> lstUsuario = null;
            try
            {
                #region Script Sql

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_face";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE empresa_id = " + idEmpresa.ToString();
                strSql += " AND tipoUsuario_id = 2";
                strSql += " AND usuario_ativo = 1";                
                strSql += " ORDER BY usuario_nome";
                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "USU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR VISTORIADORES NO DATA CENTER.\nID EMPRESA: " + idEmpresa.ToString());
                if (!ds.Tables.Contains("USU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR VISTORIADORES NO DATA CENTER.\nID EMPRESA: " + idEmpresa.ToString());
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("OPS! NENHUM VISTORIADOR ENCONTRADO PARA O PARÂMETRO INFORMADO.\nID EMPRESA: " + idEmpresa.ToString());

                lstUsuario = new List<LANREDOR.Usuario>();
                TELRERA.BIOMETRIA.Biometria biometria = new BIOMETRIA.Biometria();
                for (int i = 0; i < ds.Tables["USU"].Rows.Count; i++)
                {
                    LANREDOR.Usuario usuario = new LANREDOR.Usuario();
                    usuario.empresa_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["empresa_id"]);
                    usuario.grupoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["grupoUsuario_id"]);
                    usuario.tipoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["tipoUsuario_id"]);
                    usuario.usuario_ativo = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_ativo"]);
                    usuario.usuario_podecancelar = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_podecancelar"]);
                    usuario.usuario_podereenviar = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_podereenviar"]);
                    usuario.usuario_codigoDenatran = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_codigoDenatran"]);
                    usuario.usuario_cpf = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_cpf"]);
                    usuario.usuario_email = ds.Tables["USU"].Rows[i]["usuario_email"].ToString();
                    usuario.usuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_id"]);
                    usuario.usuario_login = ds.Tables["USU"].Rows[i]["usuario_login"].ToString();
                    usuario.usuario_nome = ds.Tables["USU"].Rows[i]["usuario_nome"].ToString();
                    usuario.usuario_senha = ds.Tables["USU"].Rows[i]["usuario_senha"].ToString();
                    // A DBNull face converts to an empty string, so the byte[] cast is attempted
                    // only when the column holds a value. Otherwise usuario_face is left unset.
                    if (ds.Tables["USU"].Rows[i]["usuario_face"].ToString() != "")
                        usuario.usuario_face = (byte[])ds.Tables["USU"].Rows[i]["usuario_face"];
                    usuario.digitais = biometria.GetAllDigitaisByIdUsuario(usuario.usuario_id);
                    lstUsuario.Add(usuario);
                }

            }
            catch (Exception)
            {
                lstUsuario = null;
            }
            finally
            {
                closeConnection();
            }
            return lstUsuario;
        }        
        /// <summary>
        /// Lists the users of every company, ordered by name, with their fingerprints attached.
        /// Returns null, without logging, when the table is empty or any step fails.
        /// </summary>
        public List<LANREDOR.Usuario> getAllUsuarios()
        {
            string strSql = "";
            DataSet ds = new DataSet();
            List<LANREDOR.Usuario> lstUsuario = null;
            try
            {
                #region Script Sql

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";                
                strSql += " ORDER BY usuario_nome";
                #endregion

                openConnection();

                CM = new OleDbCommand(strSql, CN);
                DA = new OleDbDataAdapter(CM);
                DA.Fill(ds, "USU");

                if (ds == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.");
                if (!ds.Tables.Contains("USU")) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR DADOS DO USUARIO NO DATA CENTER.");
                if (ds.Tables["USU"].Rows.Count == 0) throw new Exception("OPS! NENHUM USUÁRIO ENCONTRADO PARA O PARÂMETRO INFORMADO.");

                lstUsuario = new List<LANREDOR.Usuario>();
                TELRERA.BIOMETRIA.Biometria biometria = new BIOMETRIA.Biometria();
                for (int i = 0; i < ds.Tables["USU"].Rows.Count; i++)
                {
                    LANREDOR.Usuario usuario = new LANREDOR.Usuario();
                    usuario.empresa_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["empresa_id"]);
                    usuario.grupoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["grupoUsuario_id"]);
                    usuario.tipoUsuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["tipoUsuario_id"]);
                    usuario.usuario_ativo = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_ativo"]);
                    usuario.usuario_podecancelar = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_podecancelar"]);
                    usuario.usuario_podereenviar = Convert.ToBoolean(ds.Tables["USU"].Rows[i]["usuario_podereenviar"]);
                    usuario.usuario_codigoDenatran = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_codigoDenatran"]);
                    usuario.usuario_cpf = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_cpf"]);
                    usuario.usuario_email = ds.Tables["USU"].Rows[i]["usuario_email"].ToString();
                    usuario.usuario_id = Convert.ToInt64(ds.Tables["USU"].Rows[i]["usuario_id"]);
                    usuario.usuario_login = ds.Tables["USU"].Rows[i]["usuario_login"].ToString();
                    usuario.usuario_nome = ds.Tables["USU"].Rows[i]["usuario_nome"].ToString();
                    usuario.usuario_senha = ds.Tables["USU"].Rows[i]["usuario_senha"].ToString();

                    // Each user's fingerprints come from one Biometria call, so the cost grows
                    // with the number of users.
                    usuario.digitais = biometria.GetAllDigitaisByIdUsuario(usuario.usuario_id);
                    lstUsuario.Add(usuario);
                }

            }
            catch (Exception)
            {
                lstUsuario = null;
            }
            finally
            {
                closeConnection();
            }
            return lstUsuario;
        }
        /// <summary>
        /// Stores the face bytes in usuario_face for the user and then writes transaction log type
        /// 6. Returns false when the face array is null, no row matches, or any step fails.
        /// </summary>
        public bool salvarBiometriaFacialUsuario(long usuario_id, byte[] face)
        {
            string strSql = "";
            int retorno = 0;
            bool result = true;
            try
            {
                strSql = "UPDATE tblECVMAX_Usuario SET usuario_face = ? WHERE usuario_id = " + usuario_id.ToString();
                
                openConnection();

                CM = new OleDbCommand(strSql, CN);
                // face.Length sets the size of the LongVarBinary parameter. A null face throws
                // here and ends in the catch.
                CM.Parameters.Add("usuario_face", OleDbType.LongVarBinary, face.Length).Value = face;
                retorno = CM.ExecuteNonQuery();
                if (retorno == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR BIOMETRIA FACIAL DO USUÁRIO.");
               
                // The log is written only after the update affected a row. A logging failure is
                // handled inside SalvarLogTransacao and does not change the result.
                SalvarLogTransacao(6, usuario_id, "USUÁRIO REALIZOU CADASTRO DE BIOMETRIA FACIAL NA SOLUCAO SISECV");
            }
            catch
            {
                result = false;
            }
            finally
            {
                closeConnection();
            }
            return result;
        }
        /// <summary>
        /// Reads the stored face and writes its bytes to a new, randomly named .bmp file under
        /// ClsUtil.PATHIMAGE, then returns the full path. It returns an empty string when the user
        /// or face is missing or the write fails. Each call creates a new file, and this method
        /// never deletes it.
        /// </summary>
        public string GetPathBiometriaFacial(long usuario_id)
        {
            string strSql = "";
            DataSet ds = null;
            string path = "";
            try
            {
                #region Recuperando Face
                
                strSql = "SELECT usuario_face";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE usuario_id = " + usuario_id.ToString();

                ds = select(strSql);
                if (ds == null) throw new Exception("NENHUMA FACE ENCONTRADA PARA O ID INFORMADO.");

                // A DBNull face fails this cast, as does a missing row, and the method returns an
                // empty path.
                byte[] facebytes = (byte[])ds.Tables["TBL"].Rows[0]["usuario_face"];
                #endregion

                #region Gravando face em arquivo
                 
                using (MemoryStream ms = new MemoryStream(facebytes))
                {
                    // GetRandomFileName returns a random name that already has an extension.
                    // Appending .bmp produces a name such as xkf3a2p1.qz0.bmp.
                    string tempPath = System.IO.Path.GetRandomFileName();
                    string fullPath = System.IO.Path.Combine(ECVMAXWS_UTIL.ClsUtil.PATHIMAGE, tempPath + ".bmp");
                    FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write);
                    ms.WriteTo(fs);                    
                    fs.Close();
                    ms.Close();
                    // The path is set only after the bytes were written and both streams closed,
                    // so a failure before this point leaves the empty string.
                    path = fullPath;
                }

                #endregion
            }
            catch(Exception)
            {
                path = "";
            }
            return path;
        }        
        /// <summary>
        /// Returns the raw usuario_face bytes for the user. It returns null when no row exists, the
        /// value is DBNull, or the query fails.
        /// </summary>
        public byte[] GetPathBiometriaFacialArray(long usuario_id)
        {
            string strSql = "";
            DataSet ds = null;            
            byte[] retorno = null;
            try
            {
                strSql = "SELECT usuario_face";
                strSql += " FROM tblECVMAX_Usuario";
                strSql += " WHERE usuario_id = " + usuario_id.ToString();

                ds = select(strSql);
                if (ds == null) throw new Exception("NENHUMA FACE ENCONTRADA PARA O ID INFORMADO.");

                retorno = (byte[])ds.Tables["TBL"].Rows[0]["usuario_face"];
            }
            catch (Exception)
            {
                retorno = null;
            }
            return retorno;
        }
        /// <summary>
        /// Lists a company's users that have a face stored. Each full row, face included, is mapped
        /// with ToObject. Returns null on failure, and an empty list when the TBL table has no
        /// rows.
        /// </summary>
        public List<LANREDOR.Usuario> GetPathBiometriaFacialByEmpresa(long empresa_id)
        {
            string strSql = "";
            DataSet ds = null;
            string path = "";
            List<LANREDOR.Usuario> faces = null;
            try
            {
                #region Recuperando Faces

                strSql = "SELECT usuario_id";
                strSql += " ,empresa_id";
                strSql += " ,tipoUsuario_id";
                strSql += " ,grupoUsuario_id";
                strSql += " ,usuario_cpf";
                strSql += " ,usuario_nome";
                strSql += " ,usuario_codigoDenatran";
                strSql += " ,usuario_login";
                strSql += " ,usuario_senha";
                strSql += " ,usuario_email";
                strSql += " ,usuario_ativo";
                strSql += " ,usuario_assinatura";
                strSql += " ,usuario_fotoPerfil";
                strSql += " ,usuario_face";
                strSql += " ,usuario_podecancelar";
                strSql += " ,usuario_podereenviar";
                strSql += " FROM tblECVMAX_Usuario";
                // IS NOT NULL keeps only users whose face column holds a value, so every mapped
                // user carries face bytes.
                strSql += " WHERE usuario_face IS NOT NULL";
                strSql += " AND empresa_id = " + empresa_id.ToString();

                ds = select(strSql);
                if (ds == null) throw new Exception("NENHUMA FACE ENCONTRADA PARA O ID INFORMADO.");

                faces = new List<LANREDOR.Usuario>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    faces.Add((LANREDOR.Usuario)ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.Usuario>(ds.Tables["TBL"].Rows[i]));
                }
                #endregion
            }
            catch (Exception)
            {
                faces = null;
            }
            return faces;
        }
        /// <summary>
        /// Stores the signature text in usuario_assinatura. Returns false when sign is null, no row
        /// matches, or any step fails. sign.Length sets the size of the LongVarChar parameter, so a
        /// null sign throws before the update runs.
        /// </summary>
        public bool SalvarAssinaturaUsuario(long usuario_id, string sign)
        {
            bool retorno = true;
            string strSql = "";

            int result = 0;
            try
            {
                #region Salvando Assinatura
                strSql = "UPDATE tblECVMAX_Usuario SET usuario_assinatura = ? WHERE usuario_id = " + usuario_id.ToString();
                openConnection();
                CM = new OleDbCommand(strSql, CN);
                CM.Parameters.Add("usuario_assinatura", OleDbType.LongVarChar, sign.Length).Value = sign;
                result = CM.ExecuteNonQuery();
                if (result == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR ASSINATURA DO VISTORIADOR.\nUSUARIO_ID:" + usuario_id.ToString() + "\nSIGN:" + sign);
                #endregion
            }
            catch(Exception)
            {
                retorno = false;
            }
            finally
            {
                closeConnection();
            }
            return retorno;
        }
        /// <summary>
        /// Returns the stored signature text. A DBNull value returns an empty string, because
        /// ToString of DBNull is empty. A missing user or any failure also returns an empty string.
        /// </summary>
        public string GetAssinaturaUsuario(long usuario_id)
        {
            string retorno = "";
            string strSql = "";
            DataSet ds = null;
            try
            {
                strSql = "SELECT usuario_assinatura FROM tblECVMAX_Usuario WHERE usuario_id = " + usuario_id.ToString();
                ds = select(strSql);

                if (ds == null) throw new Exception("OPS! NENHUM ASSINATURA ENCONTRADA PARA O USUARIO INFORMADO:\nUSUARIO: " + usuario_id.ToString());
                retorno = ds.Tables["TBL"].Rows[0]["usuario_assinatura"].ToString();
            }
            catch(Exception)
            {
                retorno = "";
            }
            return retorno;
        }

        /// <summary>
        /// Maps the stored usuario_ativo flag to 1 for active and 2 for inactive, which
        /// AtualizarDadosUsuario compares against the new value. getUsuarioById reports a missing
        /// user through its result object instead of throwing. The flag read here then comes from
        /// that error object. The catch only rethrows, so any exception here surfaces in
        /// AtualizarDadosUsuario's catch as its -13 result.
        /// </summary>
        private int VerificaSituacaoUsuario(long usuario_id)
        {
            int retorno = 0;
            try
            {
                LANREDOR.Usuario user = getUsuarioById(usuario_id);
                if (user.usuario_ativo)
                    retorno = 1;//"Ativo";
                else
                    retorno = 2;//"Inativo";
            }
            catch(Exception)
            {
                throw;
            }
            return retorno;
        }
    }
}
