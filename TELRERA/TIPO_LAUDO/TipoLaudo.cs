/*
 * Reads and writes rows of tblECVMAX_TipoVistoriaTO and reads rows of tblECVMAX_MotivoVistoriaDF,
 * using the connection, command and select helpers of the DataBase base class. The writes open the
 * shared connection, bind positional OleDb parameters on the CM command and execute it. The reads
 * build SQL text, pass it to select and turn each row of the table named "TBL" into an object with
 * ClsUtil.ToObject. Failures come back in two ways: list readers return null, and single-object
 * methods return an object whose codigoResultado is -1 and whose descricaoResultado holds the
 * exception message.
 */
using LANREDOR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace TELRERA.TIPO_LAUDO
{
    public class TipoLaudo : DataBase
    {

        #region OPERACOES no BD
        /// <summary>
        /// Inserts tl as a new row and returns the same instance. On success nothing on tl is
        /// changed here, so tipoVistoriaTO_id does not receive the new key. On failure,
        /// codigoResultado and descricaoResultado carry the error.
        /// </summary>
        public TipoVistoriaTO SalvarTipoLaudoTO(TipoVistoriaTO tl)
        {
            string SQL = "";
            int qtdeREG = 0;
            try
            {
                SQL = "INSERT INTO tblECVMAX_TipoVistoriaTO";
                SQL += " (motivoVistoria_id";
                SQL += " , tipoVistoriaTO_nome";
                SQL += " , tipoVistoriaTO_descricao";
                SQL += " , tipoVistoriaTO_valorFixa";
                SQL += " , tipoVistoriaTO_valorMovel";
                SQL += " , tipoVistoriaTO_ativo";
                SQL += " , tipoVistoriaTO_dataCadastro";
                SQL += " , tipoVistoriaTO_denatran";
                SQL += " , projeto_id)";
                // OleDb binds ? markers by position and not by the names given to Parameters.Add,
                // so the nine Add calls below must stay in the same order as the nine columns
                // listed here.
                SQL += " VALUES(?,?,?,?,?,?,?,?,?)";

                // The connection is opened before the command is built on CN, and the finally
                // block closes it whether the insert succeeds or throws.
                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("motivoVistoria_id", OleDbType.Numeric, 18).Value = tl.motivoVistoria_id;
                CM.Parameters.Add("tipoVistoriaTO_nome", OleDbType.VarChar, 100).Value = tl.tipoVistoriaTO_nome;
                CM.Parameters.Add("tipoVistoriaTO_descricao", OleDbType.VarChar, 300).Value = tl.tipoVistoriaTO_descricao;
                CM.Parameters.Add("tipoVistoriaTO_valorFixa", OleDbType.Decimal, 18).Value = tl.tipoVistoriaTO_valorFixa;
                CM.Parameters.Add("tipoVistoriaTO_valorMovel", OleDbType.Decimal, 18).Value = tl.tipoVistoriaTO_valorMovel;
                CM.Parameters.Add("tipoVistoriaTO_ativo", OleDbType.Boolean).Value = tl.tipoVistoriaTO_ativo;
                // The registration time comes from the server clock at the moment of the call, not
                // from tl. It is sent as text in year-month-day hour:minute:second form.
                CM.Parameters.Add("tipoVistoriaTO_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                CM.Parameters.Add("tipoVistoriaTO_denatran", OleDbType.Boolean).Value = tl.tipoVistoriaTO_denatran;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = tl.projeto_id;

                qtdeREG = CM.ExecuteNonQuery();
                // Zero affected rows is turned into an exception so that it is reported through
                // the same codigoResultado path as a database error.
                if (qtdeREG == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR TIPO DE VISTORIA");

            }
            catch (Exception ex)
            {
                // -1 marks failure for the caller. The exception is not rethrown, so the caller
                // gets back its own object with the message attached.
                tl.codigoResultado = -1;
                tl.descricaoResultado = ex.Message;
            }
            finally
            {
                closeConnection();
            }
            return tl;
        }

        /// <summary>
        /// Overwrites every column of the row whose key is tl.tipoVistoriaTO_id with the values in
        /// tl and returns the same instance. If no row has that key, zero rows are affected, and
        /// this is reported as a failure with -1 and the message.
        /// </summary>
        public TipoVistoriaTO AtualizarTipoLaudoTO(TipoVistoriaTO tl)
        {
            string SQL = "";
            int qtdeREG = 0;
            try
            {
                SQL = "UPDATE tblECVMAX_TipoVistoriaTO SET ";
                SQL += " motivoVistoria_id = ?";
                SQL += " , tipoVistoriaTO_nome = ?";
                SQL += " , tipoVistoriaTO_descricao = ?";
                SQL += " , tipoVistoriaTO_valorFixa = ?";
                SQL += " , tipoVistoriaTO_valorMovel = ?";
                SQL += " , tipoVistoriaTO_ativo = ?";
                // COALESCE keeps the stored registration date and uses the bound current time only
                // when the stored value is NULL. An update therefore never moves the date of a row
                // that already has one.
                SQL += " , tipoVistoriaTO_dataCadastro = COALESCE(tipoVistoriaTO_dataCadastro, ?)";
                SQL += " , tipoVistoriaTO_denatran = ?";
                SQL += " , projeto_id = ?";
                // The key is written into the SQL text rather than bound, so the nine parameters
                // below map one-to-one and in order onto the nine ? markers of the SET list.
                SQL += " WHERE tipoVistoriaTO_id = " + tl.tipoVistoriaTO_id.ToString() + "";


                openConnection();
                CM = new OleDbCommand(SQL, CN);
                CM.Parameters.Add("motivoVistoria_id", OleDbType.Numeric, 18).Value = tl.motivoVistoria_id;
                CM.Parameters.Add("tipoVistoriaTO_nome", OleDbType.VarChar, 100).Value = tl.tipoVistoriaTO_nome;
                CM.Parameters.Add("tipoVistoriaTO_descricao", OleDbType.VarChar, 300).Value = tl.tipoVistoriaTO_descricao;
                CM.Parameters.Add("tipoVistoriaTO_valorFixa", OleDbType.Decimal, 18).Value = tl.tipoVistoriaTO_valorFixa;
                CM.Parameters.Add("tipoVistoriaTO_valorMovel", OleDbType.Decimal, 18).Value = tl.tipoVistoriaTO_valorMovel;
                CM.Parameters.Add("tipoVistoriaTO_ativo", OleDbType.Boolean).Value = tl.tipoVistoriaTO_ativo;
                // This value reaches the row only when its stored date is NULL, because of the
                // COALESCE above.
                CM.Parameters.Add("tipoVistoriaTO_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                CM.Parameters.Add("tipoVistoriaTO_denatran", OleDbType.Boolean).Value = tl.tipoVistoriaTO_denatran;
                CM.Parameters.Add("projeto_id", OleDbType.Numeric, 18).Value = tl.projeto_id;

                qtdeREG = CM.ExecuteNonQuery();
                if (qtdeREG == 0) throw new Exception("OPS! OCORREU UM PROBLEMA AO ATUALIZAR TIPO DE VISTORIA");

            }
            catch (Exception ex)
            {
                tl.codigoResultado = -1;
                tl.descricaoResultado = ex.Message;
            }
            finally
            {
                closeConnection();
            }
            return tl;
        }

        /// <summary>
        /// Returns every type for the project, active or not, or null on any failure. An empty list
        /// means the query ran but found no rows.
        /// </summary>
        public List<TipoVistoriaTO> GetAllTipoLaudoTO(long projeto_id)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            List<TipoVistoriaTO> lsTipoLaudoTO = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                SQL += " WHERE projeto_id = " + projeto_id.ToString();
                // Descending order on the flag lists rows with tipoVistoriaTO_denatran set (1)
                // before rows without it (0). Order within each group is left to the database.
                SQL += " ORDER BY tipoVistoriaTO_denatran DESC";

                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lsTipoLaudoTO = new List<TipoVistoriaTO>();
                // Rows are read from the table named "TBL" inside the DataSet returned by select,
                // and each row becomes one object in result order.
                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    lsTipoLaudoTO.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception)
            {
                // Any error ends here, including a missing "TBL" table. Nothing is logged, and the
                // caller receives only null.
                lsTipoLaudoTO = null;
            }
            finally
            {
                closeConnection();
            }
            return lsTipoLaudoTO;

        }

        /// <summary>
        /// Returns the project's types whose active flag matches status, or null on failure.
        /// </summary>
        public List<TipoVistoriaTO> GetAllTipoLaudoTOByStatus(bool status, long projeto_id)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            List<TipoVistoriaTO> lsTipoLaudoTO = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                // The bool becomes the literal 1 or 0. For example, status false gives WHERE
                // tipoVistoriaTO_ativo = 0.
                if (status == true)
                    SQL += " WHERE tipoVistoriaTO_ativo = 1";
                else
                    SQL += " WHERE tipoVistoriaTO_ativo = 0";
                // This is appended after either WHERE branch, so the project filter is always
                // joined to the status filter with AND.
                SQL += " AND projeto_id = " + projeto_id.ToString();

                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lsTipoLaudoTO = new List<TipoVistoriaTO>();
                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    lsTipoLaudoTO.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception)
            {
                lsTipoLaudoTO = null;
            }
            finally
            {
                closeConnection();
            }
            return lsTipoLaudoTO;

        }

        /// <summary>
        /// Looks up one type by key and always returns an object. On success it is the mapped first
        /// row; when the query fails or matches nothing, it is a new empty TipoVistoriaTO with
        /// codigoResultado -1.
        /// </summary>
        public TipoVistoriaTO GetTipoLaudoTOById(long tipoVistoriaTO_id)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            TipoVistoriaTO result = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                SQL += " WHERE tipoVistoriaTO_id = " + tipoVistoriaTO_id.ToString();

                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                // Only the first row is used. When no row matches, Rows[0] throws
                // IndexOutOfRangeException, and the catch turns that into the -1 result with this
                // exception's message.
                result = ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // The assignment from ToObject is the last statement of the try, so result is
                // always null when the catch runs. A fresh object is created here to carry the
                // error.
                if (result == null) result = new TipoVistoriaTO();
                result.codigoResultado = -1;
                result.descricaoResultado = ex.Message;
            }
            return result;

        }

        /// <summary>
        /// Looks up a type by its exact name after trimming the argument. If several rows share the
        /// name, the first row returned by the database is used. A null name throws on Trim and
        /// comes back as a -1 result.
        /// </summary>
        public TipoVistoriaTO GetTipoLaudoTOByName(string tipoVistoriaTO_nome)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            TipoVistoriaTO result = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                // Doubling each single quote keeps the name inside the SQL string literal. For
                // example, the input " Tipo 'A' " becomes WHERE tipoVistoriaTO_nome = 'Tipo
                // ''A'''.
                SQL += " WHERE tipoVistoriaTO_nome = '" + tipoVistoriaTO_nome.Trim().Replace("'", "''") + "'";

                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                result = ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                if (result == null) result = new TipoVistoriaTO();
                result.codigoResultado = -1;
                result.descricaoResultado = ex.Message;
            }
            return result;

        }


        /// <summary>
        /// Returns the project's types whose denatran flag matches denatran, active and inactive
        /// alike, or null on failure.
        /// </summary>
        public List<TipoVistoriaTO> GetAllTipoLaudoByProjeto(long projeto_id, bool denatran)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            List<TipoVistoriaTO> lsTipoLaudoTO = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                SQL += " WHERE projeto_id = " + projeto_id.ToString();
                // The flag is written as 1 or 0. For example, projeto_id 7 with denatran true
                // gives WHERE projeto_id = 7 AND tipoVistoriaTO_denatran = 1.
                SQL += " AND tipoVistoriaTO_denatran = " + (denatran == true ? 1 : 0).ToString();


                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lsTipoLaudoTO = new List<TipoVistoriaTO>();
                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    lsTipoLaudoTO.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception)
            {
                lsTipoLaudoTO = null;
            }
            finally
            {
                closeConnection();
            }
            return lsTipoLaudoTO;


        }

        /// <summary>
        /// Returns all types of the project with no flag filter and no ORDER BY, so rows come in
        /// whatever order the database returns. Returns null on failure.
        /// </summary>
        public List<TipoVistoriaTO> GetAllTipoLaudoByProjetoAll(long projeto_id)
        {
            string SQL = "";
            int qtdeREG = 0;
            DataSet DS = null;
            List<TipoVistoriaTO> lsTipoLaudoTO = null;
            try
            {
                SQL = "SELECT tipoVistoriaTO_id";
                SQL += " , projeto_id";
                SQL += " , motivoVistoria_id";
                SQL += " ,tipoVistoriaTO_nome";
                SQL += " ,tipoVistoriaTO_descricao";
                SQL += " ,tipoVistoriaTO_valorFixa";
                SQL += " ,tipoVistoriaTO_valorMovel";
                SQL += " ,tipoVistoriaTO_ativo";
                SQL += " ,tipoVistoriaTO_dataCadastro";
                SQL += " ,tipoVistoriaTO_denatran";
                SQL += " FROM tblECVMAX_TipoVistoriaTO";
                SQL += " WHERE projeto_id = " + projeto_id.ToString();


                DS = select(SQL);
                if (DS == null) throw new Exception("OPS! NENHUM TIPO DE VISTORIA ENCONTRADO NO DATA CENTER.");
                lsTipoLaudoTO = new List<TipoVistoriaTO>();
                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    lsTipoLaudoTO.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<TipoVistoriaTO>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception)
            {
                lsTipoLaudoTO = null;
            }
            finally
            {
                closeConnection();
            }
            return lsTipoLaudoTO;


        }
        #endregion



        #region MOTIVO LAUDO
        /// <summary>
        /// Returns every inspection reason sorted by description, with no project filter, or null
        /// on failure.
        /// </summary>
        public List<MotivoVistoriaDF> GetAllMotivoVistoriaDF()
        {
            List<MotivoVistoriaDF> result = null;
            string SQL = "";
            DataSet DS = null;
            try
            {
                SQL = "SELECT motivoVistoria_id";
                SQL += " ,motivoVistoria_codigo";
                SQL += " ,motivoVistoria_descricao";
                // CONVERT with style 121 into CHAR(10) keeps only the year-month-day part of the
                // stored date. The column therefore arrives as ten characters of text with no
                // time, unlike the raw column read by GetMotivoVistoriaDFByMovitoId.
                SQL += " ,CONVERT(CHAR(10), motivoVistoria_dataCadastro, 121) AS motivoVistoria_dataCadastro";
                SQL += " FROM tblECVMAX_MotivoVistoriaDF";
                SQL += " ORDER BY motivoVistoria_descricao ";

                DS = select(SQL);
                if (DS == null) throw new Exception("NENHUM MOTIVO DE VISTORIA ENCONTRADO NO SERVIDOR.");
                result = new List<MotivoVistoriaDF>();

                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    result.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<MotivoVistoriaDF>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return result;

        }

        /// <summary>
        /// Uses the same error contract as GetTipoLaudoTOById. It returns the first matching row,
        /// or a new MotivoVistoriaDF with codigoResultado -1 and the message when nothing matches
        /// or the query fails.
        /// </summary>
        public MotivoVistoriaDF GetMotivoVistoriaDFByMovitoId(long motivoVistoria_id)
        {
            MotivoVistoriaDF result = null;
            string SQL = "";
            DataSet DS = null;
            try
            {
                SQL = "SELECT motivoVistoria_id";
                SQL += " ,motivoVistoria_codigo";
                SQL += " ,motivoVistoria_descricao";
                SQL += " ,motivoVistoria_dataCadastro";
                SQL += " FROM tblECVMAX_MotivoVistoriaDF";
                SQL += " WHERE motivoVistoria_id = " + motivoVistoria_id.ToString() + "";
                DS = select(SQL);
                if (DS == null) throw new Exception("NENHUM MOTIVO DE VISTORIA ENCONTRADO NO SERVIDOR.");
                // An empty result makes Rows[0] throw, so "no such reason" and a query failure
                // both reach the catch below.
                result = ECVMAXWS_UTIL.ClsUtil.ToObject<MotivoVistoriaDF>(DS.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                if (result == null) result = new MotivoVistoriaDF();
                result.codigoResultado = -1;
                result.descricaoResultado = ex.Message;
            }
            return result;

        }
        #endregion
    }
}
