/*
 * Reads and writes PostoPatio records in tblECVMAX_PostoPatio using the connection (CN), command
 * (CM) and select helper inherited from DataBase. InsertPostoPatio first calls
 * VerificaPostoExiste, which looks the record up by document. When a match is found, it updates
 * that row's code and municipality instead, so the insert stops with an "already registered"
 * message. The insert, update and single-record read report failure on the returned object:
 * codigoResultado is set to -1 and descricaoResultado holds the exception message. The three list
 * methods return null on failure. Every read maps rows of the DataSet table named "TBL" to objects
 * with ClsUtil.ToObject.
 */
using System;
using System.Data.OleDb;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.POSTO
{
    /// <summary>
    /// The write methods build their command in the shared CM field and close the connection in
    /// finally. The reads go through select.
    /// </summary>
    public class PostoPatio:DataBase
    {
        /// <summary>
        /// Insert new "PostoPatio"
        /// </summary>
        /// <param name="postoPatio"></param>
        public LANREDOR.PostoPatio InsertPostoPatio(LANREDOR.PostoPatio postoPatio)
        {
            String cmd = "";
            Int64 lReturn = 0;

            // Returns the same object it was given: on success postoPatio_id is filled with the
            // new id, and on failure codigoResultado is -1 with the message.
            try
            {
                //Verificar se o posto/pátio já existe
                if (VerificaPostoExiste(postoPatio.postoPatio_doc, 
                                        postoPatio.postoPatio_codigo, 
                                        postoPatio.Municipio_Codigo))
                    throw new Exception("Posto/Pátio ja cadastrado.");

                // The ? markers are positional: OleDb binds them in the order the parameters are
                // added, not by name. The seventeen Add calls below must therefore follow this
                // column list exactly.
                cmd = "INSERT INTO tblECVMAX_PostoPatio";
                cmd += " (projeto_id";
                cmd += " ,tipoPostoPatio_id";
                cmd += " ,postoPatio_codigo";
                cmd += " ,postoPatio_razaoSocial";
                cmd += " ,postoPatio_fantasia";
                cmd += " ,postoPatio_doc";
                cmd += " ,postoPatio_cep";
                cmd += " ,postoPatio_endereco";
                cmd += " ,postoPatio_numero";
                cmd += " ,postoPatio_complemento";
                cmd += " ,postoPatio_bairro";
                cmd += " ,Municipio_Codigo";
                cmd += " ,postoPatio_telefone";
                cmd += " ,postoPatio_latitude";
                cmd += " ,postoPatio_longitude";
                cmd += " ,postoPatio_ativo";
                cmd += " ,postoPatio_dataCadastro)";
                cmd += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
                // The second statement returns the identity value last generated on this
                // connection, which ExecuteScalar reads as the new postoPatio_id.
                cmd += " SELECT @@IDENTITY AS 'IDENTITY';";

                openConnection();

                CM = new OleDbCommand(cmd, CN);
                CM.Parameters.Add("projeto_id", OleDbType.Numeric).Value = postoPatio.projeto_id;
                CM.Parameters.Add("tipoPostoPatio_id", OleDbType.Numeric).Value = postoPatio.tipoPostoPatio_id;
                CM.Parameters.Add("postoPatio_codigo", OleDbType.Numeric).Value = postoPatio.postoPatio_codigo;
                CM.Parameters.Add("postoPatio_razaoSocial", OleDbType.VarChar).Value = postoPatio.postoPatio_razaoSocial;
                CM.Parameters.Add("postoPatio_fantasia", OleDbType.VarChar).Value = postoPatio.postoPatio_fantasia;
                CM.Parameters.Add("postoPatio_doc", OleDbType.Numeric).Value = postoPatio.postoPatio_doc;
                CM.Parameters.Add("postoPatio_cep", OleDbType.VarChar).Value = postoPatio.postoPatio_cep;
                CM.Parameters.Add("postoPatio_endereco", OleDbType.VarChar).Value = postoPatio.postoPatio_endereco;
                CM.Parameters.Add("postoPatio_numero", OleDbType.VarChar).Value = postoPatio.postoPatio_numero;
                CM.Parameters.Add("postoPatio_complemento", OleDbType.VarChar).Value = postoPatio.postoPatio_complemento;
                CM.Parameters.Add("postoPatio_bairro", OleDbType.VarChar).Value = postoPatio.postoPatio_bairro;
                CM.Parameters.Add("Municipio_Codigo", OleDbType.Numeric).Value = postoPatio.Municipio_Codigo;
                CM.Parameters.Add("postoPatio_telefone", OleDbType.VarChar).Value = postoPatio.postoPatio_telefone;
                CM.Parameters.Add("postoPatio_latitude", OleDbType.VarChar).Value = postoPatio.postoPatio_latitude;
                CM.Parameters.Add("postoPatio_longitude", OleDbType.VarChar).Value = postoPatio.postoPatio_longitude;
                CM.Parameters.Add("postoPatio_ativo", OleDbType.Boolean).Value = postoPatio.postoPatio_ativo;
                // The registration date is the local clock of the process, sent as yyyy-MM-dd
                // HH:mm:ss text.
                CM.Parameters.Add("postoPatio_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                lReturn = Convert.ToInt64(CM.ExecuteScalar());

                // A scalar of 0 is treated as a failed save, so no id is assigned.
                if (lReturn == 0)
                    throw new Exception("Ocorreu um problema ao salvar dados do posto no servidor.");

                postoPatio.postoPatio_id = lReturn;
            }
            catch (Exception sqle)
            {
                // postoPatio is null here only if the caller passed null, which made the first
                // property access throw. A fresh object then carries the error back.
                if (postoPatio == null)
                    postoPatio = new LANREDOR.PostoPatio();

                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = sqle.Message;

            }
            finally
            {
                // Runs on every path, including when the duplicate check threw before any
                // connection was opened by this method.
                closeConnection();
            }

            return postoPatio;
        }

        /// <summary>
        /// Verificar se já existe um posto/pátio com o documento informado
        /// </summary>
        /// <param name="postoPatio_doc"></param>
        /// <returns>Verdadeiro caso já exista</returns>
        private Boolean VerificaPostoExiste(Int64 postoPatio_doc, Int64 postoPatio_codigo, Int64 Municipio_Codigo)
        {
            // Returns true when a row with this document exists, after that row has been set to
            // the given code and municipality. It also returns true on any exception, so
            // InsertPostoPatio then reports the record as already registered.
            Boolean Ret = false;
            String Cmd = "";
            System.Data.DataSet ds = null;

            try
            {
                Cmd = "SELECT  postoPatio_id";
                Cmd += " FROM tblECVMAX_PostoPatio";
                // The document is numeric and is concatenated unquoted. For example, doc 12345
                // gives WHERE postoPatio_doc = 12345.
                Cmd += " WHERE postoPatio_doc = " + postoPatio_doc.ToString();

                ds = select(Cmd);

                // Only a null DataSet is taken as "not found".
                if (ds != null)
                {
                    Ret = true;

                    //Atualizar o posto de acordo com o codigo e município informados
                    Cmd = "UPDATE tblECVMAX_PostoPatio SET postoPatio_codigo = " + postoPatio_codigo.ToString() + ", Municipio_Codigo = " + Municipio_Codigo.ToString() +
                          " WHERE postoPatio_id = " + ds.Tables["TBL"].Rows[0]["postoPatio_id"].ToString();

                    // Opens its own connection for this update, because InsertPostoPatio has not
                    // opened one yet at this point.
                    openConnection();
                    CM = new OleDbCommand(Cmd, CN);
                    CM.ExecuteNonQuery();
                    closeConnection();

                }

            }
            catch (Exception)
            {
                // A failure in either the lookup or the update is reported as "exists", which
                // blocks the insert.
                Ret = true;
            }

            return Ret;
        }

        /// <summary>
        /// Update "PostoPatio"
        /// </summary>
        /// <param name="postoPatio"></param>
        public LANREDOR.PostoPatio UpdatePostoPatio(LANREDOR.PostoPatio postoPatio)
        {
            String cmd = "";
            // Holds the number of rows affected. An id that matches no row gives 0.
            int lReturn = 0;

            try
            {
                cmd = "UPDATE tblECVMAX_PostoPatio SET";
                cmd += " projeto_id = ?";
                cmd += " ,tipoPostoPatio_id = ?";
                cmd += " ,postoPatio_codigo = ?";
                cmd += " ,postoPatio_razaoSocial = ?";
                cmd += " ,postoPatio_fantasia = ?";
                cmd += " ,postoPatio_doc = ?";
                cmd += " ,postoPatio_cep = ?";
                cmd += " ,postoPatio_endereco = ?";
                cmd += " ,postoPatio_numero = ?";
                cmd += " ,postoPatio_complemento = ?";
                cmd += " ,postoPatio_bairro = ?";
                cmd += " ,Municipio_Codigo = ?";
                cmd += " ,postoPatio_telefone = ?";
                cmd += " ,postoPatio_latitude = ?";
                cmd += " ,postoPatio_longitude = ?";
                cmd += " ,postoPatio_ativo = ?";
                // COALESCE keeps an existing registration date and uses the bound parameter only
                // when the column is NULL. The parameter is still added, so the marker count stays
                // at seventeen.
                cmd += " ,postoPatio_dataCadastro = COALESCE(postoPatio_dataCadastro, ?)";
                // The id is concatenated rather than bound, so it adds no ? marker and the
                // positional order of the parameters below is unchanged.
                cmd += " WHERE postoPatio_id = " + postoPatio.postoPatio_id.ToString();

                openConnection();

                CM = new OleDbCommand(cmd, CN);
                CM.Parameters.Add("projeto_id", OleDbType.Numeric).Value = postoPatio.projeto_id;
                CM.Parameters.Add("tipoPostoPatio_id", OleDbType.Numeric).Value = postoPatio.tipoPostoPatio_id;
                CM.Parameters.Add("postoPatio_codigo", OleDbType.Numeric).Value = postoPatio.postoPatio_codigo;
                CM.Parameters.Add("postoPatio_razaoSocial", OleDbType.VarChar).Value = postoPatio.postoPatio_razaoSocial;
                CM.Parameters.Add("postoPatio_fantasia", OleDbType.VarChar).Value = postoPatio.postoPatio_fantasia;
                CM.Parameters.Add("postoPatio_doc", OleDbType.Numeric).Value = postoPatio.postoPatio_doc;
                CM.Parameters.Add("postoPatio_cep", OleDbType.VarChar).Value = postoPatio.postoPatio_cep;
                CM.Parameters.Add("postoPatio_endereco", OleDbType.VarChar).Value = postoPatio.postoPatio_endereco;
                CM.Parameters.Add("postoPatio_numero", OleDbType.VarChar).Value = postoPatio.postoPatio_numero;
                CM.Parameters.Add("postoPatio_complemento", OleDbType.VarChar).Value = postoPatio.postoPatio_complemento;
                CM.Parameters.Add("postoPatio_bairro", OleDbType.VarChar).Value = postoPatio.postoPatio_bairro;
                CM.Parameters.Add("Municipio_Codigo", OleDbType.Numeric).Value = postoPatio.Municipio_Codigo;
                CM.Parameters.Add("postoPatio_telefone", OleDbType.VarChar).Value = postoPatio.postoPatio_telefone;
                CM.Parameters.Add("postoPatio_latitude", OleDbType.VarChar).Value = postoPatio.postoPatio_latitude;
                CM.Parameters.Add("postoPatio_longitude", OleDbType.VarChar).Value = postoPatio.postoPatio_longitude;
                CM.Parameters.Add("postoPatio_ativo", OleDbType.Boolean).Value = postoPatio.postoPatio_ativo;
                CM.Parameters.Add("postoPatio_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                lReturn = CM.ExecuteNonQuery();

                // Zero affected rows is turned into an error, so the caller gets codigoResultado
                // -1 instead of a silent no-op.
                if (lReturn == 0)
                    throw new Exception("Ocorreu um problema ao atualizar dados do posto no servidor.");
            }
            catch (Exception sqle)
            {
                // A null argument threw on postoPatio.postoPatio_id above, so a new object is
                // created to hold the error.
                if (postoPatio == null)
                    postoPatio = new LANREDOR.PostoPatio();

                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = sqle.Message;
            }
            finally
            {
                closeConnection();
            }

            return postoPatio;
        }

        /// <summary>
        /// GetPostoPatioByID
        /// </summary>
        /// <param name="postoPatio_id"></param>
        public LANREDOR.PostoPatio GetPostoPatioByID(Int64 postoPatio_id)
        {
            String cmd = "";
            // Stays null until mapping succeeds, so the catch builds a fresh object to carry the
            // error.
            LANREDOR.PostoPatio postoPatio = null;
            System.Data.DataSet ds = null;

            try
            {
                cmd = "SELECT tblECVMAX_PostoPatio.postoPatio_id";
                cmd += " , tblECVMAX_PostoPatio.projeto_id";
                cmd += " , tblECVMAX_PostoPatio.tipoPostoPatio_id";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_codigo";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_razaoSocial";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_fantasia";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_doc";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_cep";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_endereco";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_numero";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_complemento";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_bairro";
                cmd += " , tblECVMAX_PostoPatio.Municipio_Codigo";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_telefone";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_latitude";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_longitude";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_ativo";
                cmd += " , tblECVMAX_PostoPatio.postoPatio_dataCadastro";
                cmd += " , tblECVMAX_Municipio.Municipio_UF";
                cmd += " , tblECVMAX_Municipio.Municipio_Nome";
                cmd += " FROM tblECVMAX_PostoPatio";
                // The LEFT JOIN keeps the record even when its municipality code has no match.
                // Municipio_UF and Municipio_Nome are then NULL.
                cmd += " LEFT JOIN tblECVMAX_Municipio ON tblECVMAX_PostoPatio.Municipio_Codigo = tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " WHERE tblECVMAX_PostoPatio.postoPatio_id = " + postoPatio_id.ToString();


                ds = select(cmd);

                // A null DataSet is the only "not found" signal checked here. It is reported
                // through the message in the catch.
                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para o parâmetro informado.");


                // Only the first row is mapped into the object.
                postoPatio = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.PostoPatio>(ds.Tables["TBL"].Rows[0]);

            }
            catch (Exception sqle)
            {
                if (postoPatio == null)
                    postoPatio = new LANREDOR.PostoPatio();

                postoPatio.codigoResultado = -1;
                postoPatio.descricaoResultado = sqle.Message;
            }

            return postoPatio;
        }

        /// <summary>
        /// GetAllPostoPatio
        /// </summary>
        public System.Collections.Generic.List<LANREDOR.PostoPatio> GetAllPostoPatio()
        {
            String cmd = "";
            // Failures, including a null DataSet, make this method return null rather than an
            // empty list, and no error text is kept.
            System.Collections.Generic.List<LANREDOR.PostoPatio> postosPatio = null;

            System.Data.DataSet ds = null;

            try
            {
                cmd = "SELECT postoPatio_id";
                cmd += " ,projeto_id";
                cmd += " ,tipoPostoPatio_id";
                cmd += " ,postoPatio_codigo";
                cmd += " ,postoPatio_razaoSocial";
                cmd += " ,postoPatio_fantasia";
                cmd += " ,postoPatio_doc";
                cmd += " ,postoPatio_cep";
                cmd += " ,postoPatio_endereco";
                cmd += " ,postoPatio_numero";
                cmd += " ,postoPatio_complemento";
                cmd += " ,postoPatio_bairro";
                // Municipio_Codigo is read from the municipality table, so under the LEFT JOIN it
                // is NULL for records whose code has no match.
                cmd += " ,tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " ,postoPatio_telefone";
                cmd += " ,postoPatio_latitude";
                cmd += " ,postoPatio_longitude";
                cmd += " ,postoPatio_ativo";
                cmd += " ,postoPatio_dataCadastro";
                cmd += " ,tblECVMAX_Municipio.Municipio_UF";
                cmd += " ,tblECVMAX_Municipio.Municipio_Nome";
                cmd += " FROM tblECVMAX_PostoPatio";
                cmd += " LEFT JOIN tblECVMAX_Municipio ON tblECVMAX_PostoPatio.Municipio_Codigo = tblECVMAX_Municipio.Municipio_Codigo";


                ds = select(cmd);

                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para o parâmetro informado.");

                // The list is created only after a non-null DataSet arrives, so an empty table
                // yields an empty list, not null.
                postosPatio = new System.Collections.Generic.List<LANREDOR.PostoPatio>();

                // Rows are mapped in the order the database returns them, since the query has no
                // ORDER BY.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    postosPatio.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.PostoPatio>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception)
            {
                postosPatio = null;
            }

            return postosPatio;
        }
        
        /// <summary>
        /// GetAllPostoPatioUtlizados
        /// </summary>
        public System.Collections.Generic.List<LANREDOR.PostoPatio> GetAllPostoPatioUtlizados()
        {
            String cmd = "";
            System.Collections.Generic.List<LANREDOR.PostoPatio> postosPatio = null;

            System.Data.DataSet ds = null;

            try
            {
                // Only records referenced by at least one LaudoTO row through localPermitido_id
                // appear. DISTINCT collapses the repeats that the INNER JOIN produces when several
                // such rows point to the same record.
                cmd = " SELECT DISTINCT postoPatio_id";
                // projeto_id must be qualified here because tblECVMAX_LaudoTO also has a
                // projeto_id column, as the WHERE below shows.
                cmd += " ,tblECVMAX_PostoPatio.projeto_id";
                cmd += " ,tipoPostoPatio_id";
                cmd += " ,postoPatio_codigo";
                cmd += " ,postoPatio_razaoSocial";
                cmd += " ,postoPatio_fantasia";
                cmd += " ,postoPatio_doc";
                cmd += " ,postoPatio_cep";
                cmd += " ,postoPatio_endereco";
                cmd += " ,postoPatio_numero";
                cmd += " ,postoPatio_complemento";
                cmd += " ,postoPatio_bairro";
                cmd += " ,tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " ,postoPatio_telefone";
                cmd += " ,postoPatio_latitude";
                cmd += " ,postoPatio_longitude";
                cmd += " ,postoPatio_ativo";
                cmd += " ,postoPatio_dataCadastro";
                cmd += " ,tblECVMAX_Municipio.Municipio_UF";
                cmd += " ,tblECVMAX_Municipio.Municipio_Nome";
                cmd += " FROM tblECVMAX_PostoPatio";
                cmd += " LEFT JOIN tblECVMAX_Municipio ON tblECVMAX_PostoPatio.Municipio_Codigo = tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " INNER JOIN tblECVMAX_LaudoTO ON tblECVMAX_LaudoTO.localPermitido_id = tblECVMAX_PostoPatio.postoPatio_id";
                // Both the records and the referencing LaudoTO rows are restricted to projeto_id
                // 4, which is fixed in the text.
                cmd += " WHERE tblECVMAX_PostoPatio.projeto_id = 4";
                cmd += " AND tblECVMAX_LaudoTO.projeto_id = 4";

                ds = select(cmd);

                // As in the other lists, a null DataSet is thrown only to reach the catch, which
                // returns null.
                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para o parâmetro informado.");

                postosPatio = new System.Collections.Generic.List<LANREDOR.PostoPatio>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    postosPatio.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.PostoPatio>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception)
            {
                // Every error is reduced to a null return with no message.
                postosPatio = null;
            }

            return postosPatio;
        }

        /// <summary>
        /// GetAllPostoPatioByProjetoID
        /// </summary>
        /// <param name="projeto_id"></param>
        public System.Collections.Generic.List<LANREDOR.PostoPatio> GetAllPostoPatioByProjetoID(Int64 projeto_id)
        {
            String cmd = "";
            System.Collections.Generic.List<LANREDOR.PostoPatio> postosPatio = null;

            System.Data.DataSet ds = null;

            try
            {
                cmd = "SELECT postoPatio_id";
                cmd += " ,projeto_id";
                cmd += " ,tipoPostoPatio_id";
                cmd += " ,postoPatio_codigo";
                cmd += " ,postoPatio_razaoSocial";
                cmd += " ,postoPatio_fantasia";
                cmd += " ,postoPatio_doc";
                cmd += " ,postoPatio_cep";
                cmd += " ,postoPatio_endereco";
                cmd += " ,postoPatio_numero";
                cmd += " ,postoPatio_complemento";
                cmd += " ,postoPatio_bairro";
                cmd += " ,tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " ,postoPatio_telefone";
                cmd += " ,postoPatio_latitude";
                cmd += " ,postoPatio_longitude";
                cmd += " ,postoPatio_ativo";
                cmd += " ,postoPatio_dataCadastro";
                cmd += " ,tblECVMAX_Municipio.Municipio_UF";
                cmd += " ,tblECVMAX_Municipio.Municipio_Nome";
                cmd += " FROM tblECVMAX_PostoPatio";
                // This list uses an INNER JOIN, unlike the others, so records whose municipality
                // code has no match are left out.
                cmd += " INNER JOIN tblECVMAX_Municipio ON tblECVMAX_PostoPatio.Municipio_Codigo = tblECVMAX_Municipio.Municipio_Codigo";
                cmd += " WHERE projeto_id = " + projeto_id.ToString();
                // Only active records are returned. A latitude that is empty or NULL fails the <>
                // '' test, so those records are excluded as well.
                cmd += " AND postoPatio_ativo = 1";
                cmd += " AND postoPatio_latitude <> ''";

                ds = select(cmd);

                // A null DataSet goes to the catch and becomes a null return.
                if (ds == null)
                    throw new Exception("Nenhum registro encontrado para o parâmetro informado.");

                postosPatio = new System.Collections.Generic.List<LANREDOR.PostoPatio>();

                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    postosPatio.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.PostoPatio>(ds.Tables["TBL"].Rows[i]));
                }

            }
            catch (Exception)
            {
                // Callers receive null on any failure, and the same null when the DataSet itself
                // is null.
                postosPatio = null;
            }

            return postosPatio;
        }
    }
}
