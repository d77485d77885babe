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
    /// Data access for payments and their items. Each writing method opens the inherited connection
    /// and closes it in its finally block. The header and each item are written in separate round
    /// trips, and no transaction spans them.
    /// </summary>
    public class Pagamento : DataBase
    {
        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR SALVAR UM PAGAMENTO.
        /// </summary>
        /// <param name="pagamentoCompleto">OBJETO RESPONSÁVEL POR ARMAZENAR UM PAGAMENTO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public PagamentoCompleto SalvarPagamento(PagamentoCompleto pagamentoCompleto)
        {
            // The header is saved first because each item needs the pagamento_id it generates; the
            // items follow. Any failure is returned as codigoResultado -1 with the message in
            // descricaoResultado, and nothing is thrown to the caller.
            try
            {
                //SALVA PAGAMENTO
                pagamentoCompleto.pagamento = InsertPagamento(pagamentoCompleto.pagamento);
                // InsertPagamento reports failure through its result fields instead of throwing,
                // so this check is needed. Without it, the items would be written under whatever
                // pagamento_id the object already held.
                if (pagamentoCompleto.pagamento.codigoResultado != 0)
                    throw new Exception(pagamentoCompleto.pagamento.descricaoResultado);

                //SALVA ITENS DO PAGAMENTO
                if(!SalvarItemsPagamento(pagamentoCompleto))
                {
                    // Nothing spans the header and item inserts, so the header and any items
                    // already stored are removed here by hand. ExcluirPagamento only logs its own
                    // errors, so the exception below still reaches the caller even if this cleanup
                    // fails.
                    ExcluirPagamento(pagamentoCompleto.pagamento.pagamento_id);
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO SALVAR ITENS DO PAGAMENTO NO SERVIDOR.");
                }
            }
            catch (Exception e)
            {
                // This is reached with a null argument when the first line dereferences it. A
                // fresh object is built so the caller always gets a result carrying the error.
                if (pagamentoCompleto == null)
                    pagamentoCompleto = new PagamentoCompleto();

                pagamentoCompleto.codigoResultado = -1;
                pagamentoCompleto.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return pagamentoCompleto;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR EXCLUIR O PAGAMENTO E SEUS ITENS NO SERVIDOR.
        /// </summary>
        /// <param name="pagamento_id">IDENTIFICADOR ÚNICO DO PAGAMENTO</param>
        private void ExcluirPagamento(long pagamento_id)
        {
            // Items are deleted before the header so no item row is left pointing at a removed
            // payment. Errors are logged and swallowed, so the caller cannot tell whether the rows
            // are gone.
            try
            {
                openConnection();
                CM = new OleDbCommand("DELETE FROM tblECVMAX_ItemPagamento WHERE pagamento_id = " + pagamento_id.ToString(), CN);
                CM.ExecuteNonQuery();
                CM = new OleDbCommand("DELETE FROM tblECVMAX_Pagamento WHERE pagamento_id = " + pagamento_id.ToString(), CN);
                CM.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR BUSCAR OS DADOS DO PAGAMENTO ATIVO POR ORDEM DE SERVIÇO.
        /// </summary>
        /// <param name="empresa_id">IDENTIFICADOR ÚNICO DA EMPRESA</param>
        /// <param name="ordemServico_id">IDENTIFICADOR UNICO DE ORDEM DE SERVIÇO</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public PagamentoCompleto GetPagamentoAtivoByOrdemServico(long empresa_id, long ordemServico_id)
        {
            PagamentoCompleto pagamentoCompleto = null;     //RESPONSÁVEL POR ARMAZENAR DADOS DO PAGAMENTO.
            string sql = "";                                //RESPONSÁVEL POR ARMAZENAR A QUERY.
            DataSet D;

            // Returns codigoResultado -1 when no active payment exists, because Rows[0] then
            // throws on the empty table. If several rows match, only the first one is used.
            try
            {
                // DEFINE QUERY
                sql = "SELECT pagamento_id";
                sql += " , empresa_id";
                sql += " , usuario_id";
                sql += " , ordemServico_id";
                sql += " , pagamento_valorDesconto";
                sql += " , pagamento_valorTotal";
                sql += " , pagamento_valorPago";
                sql += " , pagamento_ativo";
                sql += " , pagamento_dataCadastro";
                sql += " FROM tblECVMAX_Pagamento";
                sql += " WHERE empresa_id = " + empresa_id.ToString();
                sql += " AND ordemServico_id = " + ordemServico_id.ToString();
                sql += " AND pagamento_ativo = 1";

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("OCORREU UM PROBLEMA AO BUSCAR DADOS DO PAGAMENTO NO SERVIDOR.");

                //PREENCHE DADOS DO PAGAMENTO
                pagamentoCompleto = new PagamentoCompleto();
                pagamentoCompleto.pagamento = ClsUtil.ToObject<LANREDOR.Pagamento>(D.Tables["TBL"].Rows[0]);

                //BUSCA ITENS DO PAGAMENTO
                pagamentoCompleto.itemPagamentos = GetAllItensByPagamentoID(pagamentoCompleto.pagamento.pagamento_id);
            }
            catch (Exception e)
            {
                if (pagamentoCompleto == null)
                    pagamentoCompleto = new PagamentoCompleto();

                pagamentoCompleto.codigoResultado = -1;
                pagamentoCompleto.descricaoResultado = e.Message;
            }

            return pagamentoCompleto;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR DESATIVAR PAGAMENTO POR ORDEM DE SERVIÇO.
        /// </summary>
        /// <param name="empresa_id">IDENTIFICADOR ÚNICO DA EMPRESA</param>
        /// <param name="ordemServico_id">IDENTIFICADOR UNICO DE ORDEM DE SERVIÇO</param>
        /// <param name="usuario_id">IDENTIFICADOR ÚNICO DO USUÁRIO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public PagamentoCompleto DesativarPagamentoByOrdemServicoID(long empresa_id, long ordemServico_id, long usuario_id)
        {
            PagamentoCompleto pagamentoCompleto = null;     //RESPONSÁVEL POR ARMAZENAR DADOS DO PAGAMENTO.
            string sql = "";                                //RESPONSÁVEL POR ARMAZENAR A QUERY.
            int resposta = 0;                               //RESPONSÁVEL POR ARMAZENAR O RESULTADO DE UM COMANDO.

            // Deactivates every payment row for the company and service order, active or not. Zero
            // affected rows means no payment exists for that pair, and this is reported as an
            // error.
            try
            {
                // DEFINE QUERY
                sql = "UPDATE tblECVMAX_Pagamento SET usuario_id = ?";
                sql += " , pagamento_ativo = ?";
                sql += " WHERE empresa_id = " + empresa_id.ToString();
                sql += " AND ordemServico_id = " + ordemServico_id.ToString();

                //ABRE CONEXÃO
                openConnection();

                //EXECUTA QUERY
                CM = new OleDbCommand(sql, CN);
                // OleDb binds ? placeholders by position, not by name. usuario_id must therefore
                // be added before pagamento_ativo to match the SET list.
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = usuario_id;
                CM.Parameters.Add("pagamento_ativo", OleDbType.Boolean).Value = false;
                resposta = CM.ExecuteNonQuery();

                //VERIFICA RESULTADO
                if (resposta == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO DESATIVAR PAGAMENTO NO SERVIDOR.");

                //PREENCHE DADOS DO PAGAMENTO
                pagamentoCompleto = new PagamentoCompleto();
            }
            catch (Exception e)
            {
                if (pagamentoCompleto == null)
                    pagamentoCompleto = new PagamentoCompleto();

                pagamentoCompleto.codigoResultado = -1;
                pagamentoCompleto.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                //FECHA CONEXÃO
                closeConnection();
            }

            return pagamentoCompleto;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR RETORNAR TODOS OS ITEMS DE PAGAMENTO POR PAGAMENTO ID.
        /// </summary>
        /// <param name="pagamento_id">IDENTIFICADOR ÚNICO DO PAGAMENTO</param>
        /// <returns>LISTA COM ITENS DE PAGAMENTO ENCONTRADOS.</returns>
        private List<ItemPagamento> GetAllItensByPagamentoID(long pagamento_id)
        {
            List<ItemPagamento> itemPagamentos = null;
            string sql = "";                                //RESPONSÁVEL POR ARMAZENAR A QUERY.
            DataSet D;

            // Returns an empty list when the payment has no items and null when the query fails.
            // Callers must tell the two apart.
            try
            {
                // DEFINE QUERY
                sql = "SELECT itemPagamento_id";
                sql += " , pagamento_id";
                sql += " , formaPagamento_id";
                sql += " , itemPagamento_valor";
                sql += " FROM tblECVMAX_ItemPagamento";
                sql += " WHERE pagamento_id = " + pagamento_id.ToString();

                //EXECUTA QUERY
                D = select(sql);

                //VERIFICA RESULTADO
                if (D == null)
                    throw new Exception("NENHUM ITEM DE PAGAMENTO ENCONTRADO PARA OS PARÂMETROS INFORMADOS.");

                //CRIA UM LISTA DE ITENS
                itemPagamentos = new List<ItemPagamento>();

                //PREENCHE RESULTADO DA BUSCA NA LISTA
                for (int i = 0; i < D.Tables["TBL"].Rows.Count; i++)
                    itemPagamentos.Add(ClsUtil.ToObject<ItemPagamento>(D.Tables["TBL"].Rows[i]));
            }
            catch (Exception e)
            {
                itemPagamentos = null;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return itemPagamentos;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR SALVAR OS ITENS DE PAGAMENTO.
        /// </summary>
        /// <param name="pagamentoCompleto">OBJETO CONTENDO O PAGAMENTO.</param>
        /// <returns>BOOLEANO CONTENDO O RESULTADO DE UM PROCESSO.</returns>
        private bool SalvarItemsPagamento(PagamentoCompleto pagamentoCompleto)
        {
            bool sucesso = true;

            // Stops at the first item that fails, and items inserted before it stay in the table.
            // This is why SalvarPagamento deletes by pagamento_id afterwards. An empty list
            // succeeds with nothing written; a null list throws and returns false.
            try
            {
                for (int i = 0; i < pagamentoCompleto.itemPagamentos.Count; i++)
                {
                    if(!InsertItemPagamento(pagamentoCompleto.pagamento.pagamento_id, pagamentoCompleto.itemPagamentos[i]))
                        throw new Exception("OCORREU UM ERRO AO SALVAR ITEM DO PAGAMENTO NO SERVIDOR.");
                }
            }
            catch (Exception e)
            {
                sucesso = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }

            return sucesso;
        }

        /// <summary>
        /// FUNÇÃO RESPOSÁVEL POR SALVAR ITEM DE PAGAMENTO NO SERVIDOR.
        /// </summary>
        /// <param name="pagamento_id">IDENTIFICADOR ÚNICO DO PAGAMENTO</param>
        /// <param name="itemPagamento">OBJETO RESPONSÁVEL POR ARMAZENAR ITEM DO PAGAMENTO.</param>
        private bool InsertItemPagamento(long pagamento_id, ItemPagamento itemPagamento)
        {
            bool sucesso = true;
            string sql = "";    //RESPONSÁVEL POR ARMAZENAR A QUERY EM EXECUÇÃO.
            int resposta = 0;   //RESPONSÁVEL POR ARMAZENAR O RESULTADO

            try
            {
                //DEFINE QUERY
                sql = "INSERT INTO tblECVMAX_ItemPagamento";
                sql += " (pagamento_id";
                sql += " , formaPagamento_id";
                sql += " , itemPagamento_valor)";
                sql += " VALUES(?,?,?)";

                //ABRE CONEXÃO
                openConnection();

                //EXECUTA QUERY
                CM = new OleDbCommand(sql, CN);
                // Parameter order must follow the column list, because the placeholders are
                // positional.
                CM.Parameters.Add("pagamento_id", OleDbType.Numeric, 18).Value = pagamento_id;
                CM.Parameters.Add("formaPagamento_id", OleDbType.Numeric, 18).Value = itemPagamento.formaPagamento_id;
                CM.Parameters.Add("itemPagamento_valor", OleDbType.Decimal, 18).Value = itemPagamento.itemPagamento_valor;
                resposta = CM.ExecuteNonQuery();

                //VERIFICA RESULTADO
                if (resposta == 0)
                    throw new Exception("OCORREU UM ERRO AO SALVAR ITEM DO PAGAMENTO NO SERVIDOR.");
            }
            catch (Exception e)
            {
                sucesso = false;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return sucesso;
        }

        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR INSERIR O PAGAMENTO NO SERVIDOR.
        /// </summary>
        /// <param name="pagamento">OBJETO RESPONSÁVEL POR ARMAZENAR O PAGAMENTO.</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        private LANREDOR.Pagamento InsertPagamento(LANREDOR.Pagamento pagamento)
        {
            string sql = "";    //RESPONSÁVEL POR ARMAZENAR A QUERY EM EXECUÇÃO.
            long resposta = 0;   //RESPONSÁVEL POR ARMAZENAR O RESULTADO

            try
            {
                //DEFINE QUERY
                sql = "INSERT INTO tblECVMAX_Pagamento";
                sql += " (empresa_id";
                sql += " , usuario_id";
                sql += " , ordemServico_id";
                sql += " , pagamento_valorDesconto";
                sql += " , pagamento_valorTotal";
                sql += " , pagamento_valorPago";
                sql += " , pagamento_ativo";
                sql += " , pagamento_dataCadastro)";
                sql += " VALUES(?,?,?,?,?,?,?,?);";
                // @@IDENTITY is kept per connection, so it must be selected in the same batch as
                // the INSERT. ExecuteScalar returns it as the first column of the first row.
                sql += " SELECT @@IDENTITY AS 'identity';";


                //ABRE CONEXÃO
                openConnection();

                //EXECUTA QUERY
                CM = new OleDbCommand(sql, CN);
                // These eight parameters must stay in the order of the column list above.
                CM.Parameters.Add("empresa_id", OleDbType.Numeric, 18).Value = pagamento.empresa_id;
                CM.Parameters.Add("usuario_id", OleDbType.Numeric, 18).Value = pagamento.usuario_id;
                CM.Parameters.Add("ordemServico_id", OleDbType.Numeric, 18).Value = pagamento.ordemServico_id;
                CM.Parameters.Add("pagamento_valorDesconto", OleDbType.Decimal, 18).Value = pagamento.pagamento_valorDesconto;
                CM.Parameters.Add("pagamento_valorTotal", OleDbType.Decimal, 18).Value = pagamento.pagamento_valorTotal;
                CM.Parameters.Add("pagamento_valorPago", OleDbType.Decimal, 18).Value = pagamento.pagamento_valorPago;
                CM.Parameters.Add("pagamento_ativo", OleDbType.Boolean).Value = pagamento.pagamento_ativo;
                // The stored date comes from this server's clock, formatted as a "yyyy-MM-dd
                // HH:mm:ss" string. Any pagamento_dataCadastro on the incoming object is ignored.
                CM.Parameters.Add("pagamento_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                resposta = Convert.ToInt64(CM.ExecuteScalar());

                //VERIFICA RESULTADO
                if (resposta == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR PAGAMENTO NO SERVIDOR.");

                // pagamento_id is only set after a non-zero identity. On failure the object keeps
                // its previous id and carries codigoResultado -1 instead.
                pagamento.pagamento_id = resposta;
            }
            catch (Exception e)
            {
                // A null argument throws at the first parameter and lands here, so a new object is
                // created to carry the error.
                if (pagamento == null)
                    pagamento = new LANREDOR.Pagamento();

                pagamento.codigoResultado = -1;
                pagamento.descricaoResultado = e.Message;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(FormaPagamento).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return pagamento;
        }
    }
}
