/*
 * Persists, soft-deletes and lists documents kept in two parallel tables, one for companies and
 * one for inspectors, through OLE DB commands built on the connection and command members
 * inherited from DataBase. Each write method opens the connection, builds the command, executes it
 * and closes the connection in a finally block. Failures are reported through return values, never
 * rethrown to the caller. Saves return the same document object with a result code and message.
 * Deactivations return a bool, and queries return null on error but an empty list when nothing
 * matches.
 */
using ECVMAXWS_UTIL.ERROR;
using ECVMAXWS_UTIL;
using LANREDOR;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Reflection;
using System.Data;

namespace TELRERA.DOCUMENTOS
{

    /// <summary>
    /// Every method reuses the inherited CM and CN members, so one instance runs one command at a
    /// time and openConnection must come before a command is built on CN.
    /// </summary>
    public class Documentos : DataBase
    {
        /// <summary>
        /// Inserts a company document and reports the outcome on the object passed in:
        /// codigoResultado 0 with a success message, or -1 with the exception text, which is also
        /// logged.
        /// </summary>
        public LANREDOR.Documentos SalvarDocumento(LANREDOR.Documentos doc)
        {
            var ssql = "";
            var result = 0;

            try
            {
                ssql = "INSERT INTO tblECVMAX_Documentos";
                ssql += " (empresa_id";
                ssql += " , usuario_id";
                ssql += " , documento_nome";
                ssql += " , documento_documento";
                ssql += " , documento_validade";
                ssql += " , documento_status";
                ssql += " , documento_dataCadastro)";
                ssql += " VALUES(?,?,?,?,?,?,?)";

                // The connection is opened before the command is built on CN, and the finally
                // block closes it on every path, including failures.
                openConnection();
                CM = new OleDbCommand(ssql, CN);

                // The OLE DB placeholders are positional, so parameters must be added in the same
                // order as the column list; the names given here do not bind anything.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = doc.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = doc.usuario_id;
                CM.Parameters.Add("documento_nome", OleDbType.VarChar, 150).Value = doc.documento_nome;
                CM.Parameters.Add("documento_documento", OleDbType.LongVarChar).Value = doc.documento_documento;
                CM.Parameters.Add("documento_validade", OleDbType.Date).Value = doc.documento_validade;
                // Every new document is stored as active; the listing queries return only rows
                // with status 1.
                CM.Parameters.Add("documento_status", OleDbType.Boolean).Value = 1;
                // The registration timestamp comes from the server clock at insert time, not from
                // the caller's object.
                CM.Parameters.Add("documento_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                result = CM.ExecuteNonQuery();

                // Zero affected rows is turned into an exception so it takes the same -1 path as a
                // database error.
                if (result == 0)
                    throw new Exception("OPS! NÃO FOI POSSÍVEL SALVAR O DOCUMENTO NO DATA CENTER.");


                doc.codigoResultado = 0;
                doc.descricaoResultado = "DOCUMENTO SALVO COM SUCESSO.";

            }
            catch (Exception erro)
            {
                doc.codigoResultado = -1;
                doc.descricaoResultado = erro.Message;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return doc;
        }

        /// <summary>
        /// Same flow and result codes as SalvarDocumento, but writes to the inspector table; the
        /// two must be kept in step when columns change.
        /// </summary>
        public LANREDOR.Documentos SalvarDocumentoVistoriador(LANREDOR.Documentos doc)
        {
            var ssql = "";
            var result = 0;

            try
            {
                ssql = "INSERT INTO tblECVMAX_DocumentosVistoriador";
                ssql += " (empresa_id";
                ssql += " , usuario_id";
                ssql += " , documento_nome";
                ssql += " , documento_documento";
                ssql += " , documento_validade";
                ssql += " , documento_status";
                ssql += " , documento_dataCadastro)";
                ssql += " VALUES(?,?,?,?,?,?,?)";

                openConnection();
                CM = new OleDbCommand(ssql, CN);

                // Positional binding again: this order must match the column list above.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = doc.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = doc.usuario_id;
                CM.Parameters.Add("documento_nome", OleDbType.VarChar, 150).Value = doc.documento_nome;
                CM.Parameters.Add("documento_documento", OleDbType.LongVarChar).Value = doc.documento_documento;
                CM.Parameters.Add("documento_validade", OleDbType.Date).Value = doc.documento_validade;
                CM.Parameters.Add("documento_status", OleDbType.Boolean).Value = 1;
                CM.Parameters.Add("documento_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                result = CM.ExecuteNonQuery();

                if (result == 0)
                    throw new Exception("OPS! NÃO FOI POSSÍVEL SALVAR O DOCUMENTO NO DATA CENTER.");


                doc.codigoResultado = 0;
                doc.descricaoResultado = "DOCUMENTO SALVO COM SUCESSO.";

            }
            catch (Exception erro)
            {
                doc.codigoResultado = -1;
                doc.descricaoResultado = erro.Message;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return doc;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with status 0, which hides it from
        /// GetAllDOcumentoByEmpresaId and from the company document count.
        /// </summary>
        public bool DesativarDocumento(long documento_id)
        {
            var ssql = "";
            var result = 0;
            var ok = true;

            try
            {
                // The id is a long, so only its digits reach the SQL text.
                ssql = "UPDATE tblECVMAX_Documentos SET documento_status = 0 WHERE documento_id = " + documento_id.ToString();

                openConnection();
                CM = new OleDbCommand(ssql, CN);

                result = CM.ExecuteNonQuery();

                // An id that matches no row changes nothing, counts as a failure and makes the
                // method return false.
                if (result == 0)
                    throw new Exception("OPS! NÃO FOI POSSÍVEL SALVAR O DOCUMENTO NO DATA CENTER.");

            }
            catch (Exception erro)
            {
                // Errors are logged and swallowed; the caller only sees false.
                ok = false;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ok;
        }

        /// <summary>
        /// Inspector-table counterpart of DesativarDocumento, with the same return rules; a
        /// deactivated row drops out of GetAllDOcumentoByVistoriadorId and of the inspector
        /// document count.
        /// </summary>
        public bool DesativarDocumentoVistoriador(long documento_id)
        {
            var ssql = "";
            var result = 0;
            var ok = true;

            try
            {
                ssql = "UPDATE tblECVMAX_DocumentosVistoriador SET documento_status = 0 WHERE documento_id = " + documento_id.ToString();

                openConnection();
                CM = new OleDbCommand(ssql, CN);

                result = CM.ExecuteNonQuery();

                if (result == 0)
                    throw new Exception("OPS! NÃO FOI POSSÍVEL SALVAR O DOCUMENTO NO DATA CENTER.");

            }
            catch (Exception erro)
            {
                ok = false;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ok;
        }

        /// <summary>
        /// Returns a company's active documents, oldest registration first. An empty list means no
        /// matches, while null means the query or the mapping failed.
        /// </summary>
        public List<LANREDOR.Documentos> GetAllDOcumentoByEmpresaId(long empresa_id)
        {
            List<LANREDOR.Documentos> Doc = null;
            var ssql = "";
            DataSet reader = null;

            try
            {
                ssql = "SELECT documento_id";
                ssql += " ,empresa_id";
                ssql += " ,usuario_id";
                ssql += " ,documento_nome";
                ssql += " ,documento_validade";
                ssql += " ,documento_documento";
                ssql += " ,documento_status";
                ssql += " ,documento_dataCadastro";
                ssql += " FROM tblECVMAX_Documentos";
                ssql += " WHERE empresa_id = " + empresa_id.ToString();
                ssql += " AND documento_status = 1";
                ssql += " ORDER BY documento_dataCadastro";

                // The base select call is used instead of openConnection and CM, so this method
                // does no connection handling of its own.
                reader = select(ssql);

                // A null DataSet from select is turned into an exception so it follows the logged,
                // null-returning path.
                if (reader == null)
                    throw new Exception("ERRO AO BUSCAR DOCUMENTOS.\n" + ssql);

                Doc = new List<LANREDOR.Documentos>();
                // Rows are read from the table named "TBL" and each one is mapped onto a
                // Documentos object by ClsUtil.ToObject.
                for (int i = 0; i < reader.Tables["TBL"].Rows.Count; i++)
                    Doc.Add(ClsUtil.ToObject<LANREDOR.Documentos>(reader.Tables["TBL"].Rows[i]));

            }
            catch (Exception erro)
            {
                Doc = null;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }

            return Doc;
        }

        /// <summary>
        /// Same as GetAllDOcumentoByEmpresaId, but reads the inspector table filtered by
        /// usuario_id.
        /// </summary>
        public List<LANREDOR.Documentos> GetAllDOcumentoByVistoriadorId(long usuario_id)
        {
            List<LANREDOR.Documentos> Doc = null;
            var ssql = "";
            DataSet reader = null;

            try
            {
                ssql = "SELECT documento_id";
                ssql += " ,empresa_id";
                ssql += " ,usuario_id";
                ssql += " ,documento_nome";
                ssql += " ,documento_validade";
                ssql += " ,documento_documento";
                ssql += " ,documento_status";
                ssql += " ,documento_dataCadastro";
                ssql += " FROM tblECVMAX_DocumentosVistoriador";
                ssql += " WHERE usuario_id = " + usuario_id.ToString();
                ssql += " AND documento_status = 1";
                ssql += " ORDER BY documento_dataCadastro";

                reader = select(ssql);

                if (reader == null)
                    throw new Exception("ERRO AO BUSCAR DOCUMENTOS.\n" + ssql);

                Doc = new List<LANREDOR.Documentos>();
                for (int i = 0; i < reader.Tables["TBL"].Rows.Count; i++)
                    Doc.Add(ClsUtil.ToObject<LANREDOR.Documentos>(reader.Tables["TBL"].Rows[i]));

            }
            catch (Exception erro)
            {
                Doc = null;
                Err.LogError(erro, MethodBase.GetCurrentMethod().Name, typeof(Documentos).Namespace);
            }

            return Doc;
        }

        /// <summary>
        /// Lists active inspectors of active companies, each with a count of its active documents.
        /// A zero id or an empty uf leaves that filter out. For example, (5, 0, "sp") restricts to
        /// company 5 and project "SP", for all of its inspectors.
        /// </summary>
        public List<LANREDOR.ListaVistoriadorDocumento> GetAllVistoriadoresBYFiltro(long empresa_id, long vistoriador_id, string uf)
        {
            var ssql = "";
            DataSet reader = null;
            List<LANREDOR.ListaVistoriadorDocumento> VistoriadorDoc = null;

            try
            {
                ssql = "SELECT tblECVMAX_Usuario.usuario_id";
                ssql += " , tblECVMAX_Empresa.empresa_razao";
                ssql += " , tblECVMAX_Empresa.empresa_cnpj";
                ssql += " , tblECVMAX_Usuario.usuario_nome";
                ssql += " , tblECVMAX_Usuario.usuario_cpf";
                // The correlated subquery counts only documents with status 1, so documents
                // deactivated by DesativarDocumentoVistoriador do not count.
                ssql += " , (SELECT COUNT(documento_id) FROM tblECVMAX_DocumentosVistoriador WHERE usuario_id = tblECVMAX_Usuario.usuario_id AND documento_status = 1) AS qtd_documentos";
                ssql += " FROM tblECVMAX_Usuario ";
                ssql += " INNER JOIN tblECVMAX_Empresa ON tblECVMAX_Usuario.empresa_id = tblECVMAX_Empresa.empresa_id";
                ssql += " WHERE tblECVMAX_Empresa.empresa_ativa = 1";
                ssql += " AND tblECVMAX_Usuario.usuario_ativo = 1";

                if (empresa_id != 0)
                    ssql += " AND tblECVMAX_Empresa.empresa_id = " + empresa_id.ToString();

                if (vistoriador_id != 0)
                    ssql += " AND tblECVMAX_Usuario.usuario_id = " + vistoriador_id.ToString();

                // The SQL gets its placeholder here, but the parameter can only be added once the
                // command exists, so the same condition is tested again below.
                if (uf != "")
                    ssql += " AND tblECVMAX_Empresa.empresa_projeto = ?";

                openConnection();
                CM = new OleDbCommand(ssql, CN);

                if (uf != "")
                    CM.Parameters.Add("empresa_projeto", OleDbType.VarChar).Value = uf.ToUpper();

                reader = new DataSet();
                // The adapter fills the result into a table named "TBL", the same name the mapping
                // call reads.
                new OleDbDataAdapter(CM).Fill(reader, "TBL");

                VistoriadorDoc = ClsUtil.DataTableToList<LANREDOR.ListaVistoriadorDocumento>(reader.Tables["TBL"]);
            }
            catch (Exception)
            {
                VistoriadorDoc = null;
            }
            finally
            {
                closeConnection();
            }

            return VistoriadorDoc;
        }

        /// <summary>
        /// Lists companies alphabetically with their active company-document counts. A null or
        /// empty uf returns every company, active or not, because empresa_ativa is returned as a
        /// column rather than used as a filter.
        /// </summary>
        public List<LANREDOR.ListaECVDocumento> GetAllECVsByProjeto(string uf)
        {
            var ssql = "";
            DataSet reader = null;
            List<LANREDOR.ListaECVDocumento> ecv = null;

            try
            {
                ssql = "SELECT empresa_id";
                ssql += " , empresa_cnpj";
                ssql += " , empresa_razao ";
                ssql += " , empresa_ativa";
                ssql += " , (SELECT COUNT (documento_id)";
                ssql += " FROM tblECVMAX_Documentos";
                ssql += " WHERE empresa_id = tblECVMAX_Empresa.empresa_id";
                ssql += " AND documento_status = 1) AS qtd_documentos";
                ssql += " FROM tblECVMAX_Empresa";

                // Here both null and empty skip the filter, and the value is bound as given,
                // without uppercasing.
                if (uf != null && uf != "")
                {
                    ssql += " WHERE empresa_projeto = ?";
                }

                ssql += " ORDER BY empresa_razao";

                openConnection();
                CM = new OleDbCommand(ssql, CN);

                if (uf != null && uf != "")
                    CM.Parameters.Add("empresa_projeto", OleDbType.VarChar).Value = uf;

                reader = new DataSet();
                new OleDbDataAdapter(CM).Fill(reader, "TBL");

                ecv = ClsUtil.DataTableToList<LANREDOR.ListaECVDocumento>(reader.Tables["TBL"]);
            }
            catch (Exception)
            {
                ecv = null;
            }
            finally
            {
                closeConnection();
            }

            return ecv;
        }
    }
}
