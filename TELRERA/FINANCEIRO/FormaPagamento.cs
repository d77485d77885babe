using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace TELRERA.FINANCEIRO
{
    /// <summary>
    /// Data access for tblECVMAX_FormaPagamento. Public methods report failure through
    /// codigoResultado = -1 and descricaoResultado on the returned object, or through a null
    /// return, instead of throwing.
    /// </summary>
    public class FormaPagamento : DataBase
    {
        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR SALVAR UMA FORMA DE PAGAMENTO.
        /// </summary>
        /// <param name="formaPagamento">OBJETO RESPONSÁVEL POR REPRESENTAR UMA FORMA DE PAGAMENTO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public LANREDOR.FormaPagamento SalvarFormaPagamento(LANREDOR.FormaPagamento formaPagamento)
        { 
            try
            {
                // The check returns true both for an existing description and for a failed check,
                // so an insert only happens after a successful check finds no match.
                if (VerificaFormaPagamentoExiste(formaPagamento.empresa_id, formaPagamento.formaPagamento_descricao))
                    throw new Exception("FORMA DE PAGAMENTO INFORMADA JÁ ENCONTRA-SE CADASTRADA NO SERVIDOR.");

                //SALVA FORMA DE PAGAMENTO
                formaPagamento = InsertFormaPagamento(formaPagamento);
            }
            catch (Exception e)
            {
                // A null argument fails on the first line of the try, so a fresh object is created
                // here to carry the error.
                if (formaPagamento == null)
                    formaPagamento = new LANREDOR.FormaPagamento();

                formaPagamento.codigoResultado = -1;
                formaPagamento.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return formaPagamento;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR EXCLUIR UMA FORMA DE PAGAMENTO NO SERVIDOR.
        /// </summary>
        /// <param name="formaPagamento_id">IDENTIFICADOR ÚNICO DA FORMA DE PGAMENTO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public LANREDOR.FormaPagamento DeleteFormaPagamento(long formaPagamento_id)
        {
            string sql = "";                    //RESPONSÁVEL POR ARMAZENAR A QUERY EM EXECUÇÃO.
            int resposta = 0;                   //RESPONSÁVEL POR ARMAZENAR AS INFORMAÇÕES DE RETORNO DE UM PROCESSO.
            LANREDOR.FormaPagamento formaPagamento = new LANREDOR.FormaPagamento();

            try
            {
                //DEFINE QUERY
                sql = "DELETE FROM tblECVMAX_FormaPagamento";
                sql += " WHERE formaPagamento_id = " + formaPagamento_id.ToString();

                //ABRE CONEXÃO
                openConnection();

                //EXECUTA SQL
                CM = new OleDbCommand(sql, CN);
                // Zero affected rows means no record had this id, and that is reported as a
                // failure.
                resposta = CM.ExecuteNonQuery();

                //VERIFICA RESULTADO
                if (resposta == 0)
                    throw new Exception("OCORREU UM PROBLEM AO DELETAR FORMA DE PAGAMENTO NO SERVIDOR.");
            }
            catch (Exception e)
            {
                // On success the caller gets an empty object whose result fields are left at their
                // defaults.
                if (formaPagamento == null)
                    formaPagamento = new LANREDOR.FormaPagamento();

                formaPagamento.codigoResultado = -1;
                formaPagamento.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                // The connection opened in the try is always closed here, whether the delete
                // succeeded or failed.
                closeConnection();
            }

            return formaPagamento;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR BUSCAR FORMA DE PAGAMENTO PELO ID.
        /// </summary>
        /// <param name="formaPagamento_id">IDENTIFICADOR ÚNICO DA FORMA DE PAGAMENTO</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public LANREDOR.FormaPagamento GetFormaPagamentoById(long formaPagamento_id)
        {
            string sql = "";                //RESPONSÁVEL POR ARMAZENAR O SCRIPT.
            DataSet D = null;               //RESPONSÁVEL POR ARMAZENAR O RESULTADO
            LANREDOR.FormaPagamento formaPagamento = null;         //RESPONSÁVEL POR ARMAZENAR UMA FORMA DE PAGAMENTO.

            try
            {
                //DEFINE QUERY
                sql = "SELECT formaPagamento_id";
                sql += " , empresa_id";
                sql += " , formaPagamento_descricao";
                sql += " , formaPagamento_dataCadastro";
                sql += " FROM tblECVMAX_FormaPagamento";
                sql += " WHERE formaPagamento_id = " + formaPagamento_id.ToString();

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("NENHUM FORMA DE PAGAMENTO ENCONTRADA PARA O PARÂMETRO INFORMADO.");

                //MAPEIA RESULTADO
                formaPagamento = ClsUtil.ToObject<LANREDOR.FormaPagamento>(D.Tables["TBL"].Rows[0]);
            }
            catch (Exception e)
            {
                if (formaPagamento == null)
                    formaPagamento = new LANREDOR.FormaPagamento();

                formaPagamento.codigoResultado = -1;
                formaPagamento.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return formaPagamento;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR BUSCAR FORMA DE PAGAMENTO PELO IDENTIFICADOR DA EMPRESA.
        /// </summary>
        /// <param name="empresa_id">IDENTIFICADOR ÚNICO DA EMPRESA.</param>
        /// <returns>LISTA COM AS FORMAS DE PAGAMENTO CADASTRADAS.</returns>
        public List<LANREDOR.FormaPagamento> GetAllFormaPagamentoByEmpresaID(long empresa_id)
        {
            // Returns null both when nothing is found and on error; an empty list only occurs if
            // select returns a table with no rows.
            string sql = "";                        //RESPONSÁVEL POR ARMAZENAR O SCRIPT.
            DataSet D = null;                       //RESPONSÁVEL POR ARMAZENAR O RESULTADO
            List<LANREDOR.FormaPagamento> formasPagamentos = null;         //RESPONSÁVEL POR ARMAZENAR AS FORMAS DE PAGAMENTO.

            try
            {
                //DEFINE QUERY
                sql = "SELECT formaPagamento_id";
                sql += " , empresa_id";
                sql += " , formaPagamento_descricao";
                sql += " , formaPagamento_dataCadastro";
                sql += " FROM tblECVMAX_FormaPagamento";
                sql += " WHERE empresa_id = " + empresa_id.ToString();

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("NENHUM FORMA DE PAGAMENTO ENCONTRADA PARA O PARÂMETRO INFORMADO.");
                else
                {
                    //CRIA A LISTA DE FORMAS DE PAGAMENTO
                    formasPagamentos = new List<LANREDOR.FormaPagamento>();
                    //MAPEIA CADA FORMA DE PAGAMENTO RETORNADA PARA OBJETO
                    for (int i = 0; i < D.Tables["TBL"].Rows.Count; i++)
                    {
                        formasPagamentos.Add(ClsUtil.ToObject<LANREDOR.FormaPagamento>(D.Tables["TBL"].Rows[i]));
                    }
                }
            }
            catch (Exception e)
            {
                formasPagamentos = null;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return formasPagamentos;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR RETORNAR O RESUMO DE FORMA DE PAGAMENTO.
        /// </summary>
        /// <param name="empresa_id">IDENTIFICADOR ÚNICO DA EMPRESA.</param>
        /// <param name="ordemservicos">LISTA DE ORDEM DE SERVIÇOS.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public ResumoPagamento GetResumoPagamento(long empresa_id, List<long> ordemservicos)
        {
            ResumoPagamento pagamentos = null;
            string sql = "";                            //RESPONSÁVEL POR ARMAZENAR O SCRIPT.
            DataSet D = null;                           //RESPONSÁVEL POR ARMAZENAR O RESULTADO

            try
            {
                //DEFINE QUERY
                sql = "SELECT DISTINCT formaPagamento_descricao";
                // This correlated subquery sums, for each payment method, only the active payment
                // items of the listed service orders. A method with no such items gets NULL,
                // because SQL SUM over no rows is NULL.
                sql += " ,(SELECT SUM(tblECVMAX_ItemPagamento.itemPagamento_valor) AS TOTAL";
                sql += " FROM tblECVMAX_Pagamento";
                sql += " INNER JOIN tblECVMAX_ItemPagamento ON tblECVMAX_Pagamento.pagamento_id = tblECVMAX_ItemPagamento.pagamento_id";
                sql += " WHERE tblECVMAX_Pagamento.ordemServico_id IN(";
                // ordemservicos must hold at least one id. For example, [10, 11] produces
                // "IN(10,11 )" once the trailing comma is cut below.
                for (int i = 0; i < ordemservicos.Count; i++)
                {
                    sql += ordemservicos[i].ToString() + ",";
                }
                // Drops the comma left after the last id.
                sql = sql.Substring(0, sql.Length - 1);
                sql += " )";
                sql += " AND tblECVMAX_Pagamento.pagamento_ativo = 1";
                sql += " AND tblECVMAX_ItemPagamento.formaPagamento_id = tblECVMAX_FormaPagamento.formaPagamento_id) AS valorTotalFormaPagamento";
                sql += " FROM tblECVMAX_FormaPagamento";
                // Only payment methods of this company are listed, so items that use another
                // company's methods are not summed.
                sql += " WHERE tblECVMAX_FormaPagamento.empresa_id = " + empresa_id.ToString();
                sql += " ORDER BY formaPagamento_descricao";

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR RESUMO DE FORMA DE PAGAMENTO.");

                //PREENCHE OBJETO COM ESTRUTURA DE RESULTADO
                pagamentos = new ResumoPagamento();
                // The list is created before mapping, so a successful call with no rows returns an
                // empty list rather than null.
                pagamentos.resumoFormaPagamentos = new List<ResumoFormaPagamento>();

                //MAPEIA CADA FORMA DE PAGAMENTO RETORNADA PARA OBJETO
                for (int i = 0; i < D.Tables["TBL"].Rows.Count; i++)
                    pagamentos.resumoFormaPagamentos.Add(ClsUtil.ToObject<ResumoFormaPagamento>(D.Tables["TBL"].Rows[i]));
            }
            catch (Exception e)
            {
                if (pagamentos == null)
                    pagamentos = new ResumoPagamento();

                pagamentos.codigoResultado = -1;
                pagamentos.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return pagamentos;
        }


        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR RETORNAR AS FORMAS DE PAGAMENTO DA ORDEM DE SERIVÇO.
        /// </summary>
        /// <param name="ordemServico_id">IDENTIFICADOR UNICO DE ORDEM DE SERVIÇO</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public string GetFormasPagamentoByOrdemServicoID(long ordemServico_id)
        {
            // Returns the descriptions of the active payments of one service order as one
            // comma-separated string, or null.
            string sql = "";                            //RESPONSÁVEL POR ARMAZENAR O SCRIPT.
            DataSet D = null;                           //RESPONSÁVEL POR ARMAZENAR O RESULTADO
            string resultado = null;

            try
            {
                //DEFINE QUERY
                sql = "SELECT tblECVMAX_FormaPagamento.formaPagamento_descricao";
                sql += " FROM tblECVMAX_Pagamento";
                sql += " INNER JOIN tblECVMAX_ItemPagamento ON tblECVMAX_Pagamento.pagamento_id = tblECVMAX_ItemPagamento.pagamento_id";
                sql += " INNER JOIN tblECVMAX_FormaPagamento ON tblECVMAX_ItemPagamento.formaPagamento_id = tblECVMAX_FormaPagamento.formaPagamento_id";
                sql += " WHERE tblECVMAX_Pagamento.ordemServico_id = " + ordemServico_id.ToString();
                sql += " AND tblECVMAX_Pagamento.pagamento_ativo = 1";

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR FORMA DE PAGAMENTO DA ORDEM DE SERVICO.");

                //CONCATENA VALORES
                for (int i = 0; i < D.Tables["TBL"].Rows.Count; i++)
                {
                    // Concatenating onto a null string starts from empty, because C# treats null
                    // as "" in string +.
                    resultado += D.Tables["TBL"].Rows[i]["formaPagamento_descricao"].ToString() + ", ";
                }

                // Trim removes the final space, and the cut uses the untrimmed length. For
                // example, "PIX, CARTAO, " (13) trims to 12 characters and is cut to 11, giving
                // "PIX, CARTAO". With no rows resultado stays null, this line throws, and the
                // catch returns null.
                resultado = resultado.Trim().Substring(0, resultado.Length - 2);
            }
            catch (Exception)
            {
                resultado = null;
            }

            return resultado;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR SALVAR FORMA DE PAGAMENTO.
        /// </summary>
        /// <param name="formaPagamento">OBJETO RESPONSÁVEL POR ARMAZENAR A FORMA DE PAGAMENTO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        private LANREDOR.FormaPagamento InsertFormaPagamento(LANREDOR.FormaPagamento formaPagamento)
        {
            string sql = "";    //RESPONSÁVEL POR ARMAZENAR A QUERY EM EXECUÇÃO.
            int resposta = 0;   //RESPONSÁVEL POR ARMAZENAR O RESULTADO

            try
            {
                //DEFINE QUERY
                sql = "INSERT INTO tblECVMAX_FormaPagamento";
                sql += " (empresa_id";
                sql += " , formaPagamento_descricao";
                sql += " , formaPagamento_dataCadastro)";
                // OleDb binds "?" placeholders by position, not by name, so the Parameters.Add
                // calls must follow the column order above.
                sql += " VALUES(?,?,?)";

                //ABRE CONEXÃO
                openConnection();

                //EXECUTA QUERY
                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = formaPagamento.empresa_id;
                CM.Parameters.Add("formaPagamento_descricao", OleDbType.VarChar, 100).Value = formaPagamento.formaPagamento_descricao;
                // The registration date is taken from the web server's local clock, not from the
                // database.
                CM.Parameters.Add("formaPagamento_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                resposta = CM.ExecuteNonQuery();
                
                //VERIFICA RESULTADO
                if (resposta == 0)
                    throw new Exception("OCORREU UM PROBLEM AO SALVAR FORMA DE PAGAMENTO NO SERVIDOR.");
            }
            catch (Exception e)
            {
                // On failure the same object is returned with the error set, and
                // SalvarFormaPagamento passes it on unchanged.
                if (formaPagamento == null)
                    formaPagamento = new LANREDOR.FormaPagamento();

                formaPagamento.codigoResultado = -1;
                formaPagamento.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                // The connection is always closed, including after an exception.
                closeConnection();
            }

            return formaPagamento;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR VERIFICAR FORMA DE PAGAMENTO NO SERVIDOR.
        /// </summary>
        /// <param name="empresa_id">IDENTIFICADOR ÚNICO DA EMPRESA.</param>
        /// <param name="descricaoResultado">DESCRIÇÃO DA FORMA DE PAGAMENTO.</param>
        /// <returns>BOOLEANO COM INFORMAÇÃO DE SUCESSO / FALHA</returns>
        private bool VerificaFormaPagamentoExiste(long empresa_id, string descricaoResultado)
        {
            // The true/false meaning is "cannot insert": a duplicate and a failed query both
            // return true.
            bool erro = false;
            string sql = "";                //RESPONSÁVEL POR ARMAZENAR O SCRIPT.
            DataSet D = null;               //RESPONSÁVEL POR ARMAZENAR O RESULTADO

            try
            {
                //DEFINE QUERY
                sql = "SELECT COUNT(formaPagamento_id) AS TOTAL";
                sql += " FROM tblECVMAX_FormaPagamento";
                sql += " WHERE empresa_id = " + empresa_id.ToString();
                // Single quotes are doubled so that the description stays inside the SQL string
                // literal.
                sql += " AND formaPagamento_descricao = '" + descricaoResultado.Trim().Replace("'", "''") + "'";
                
                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("NÃO FOI POSSÍVEL VERIFICAR FORMA DE PAGAMENTO NO SERVIDOR.");

                // Any count other than zero means this company already has a method with this
                // description.
                if (Convert.ToInt32(D.Tables["TBL"].Rows[0]["TOTAL"]) != 0)
                    throw new Exception("FORMA DE PAGAMENTO JÁ CADASTRADA NO SERVIDOR.");
            }
            catch (Exception e)
            {
                erro = true;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return erro;
        }
    }
}
