/*
 * Returns the most recently registered version row for a client system, or the newest row overall
 * when sistema is null. It never returns null: on any failure it returns a fresh VersaoSistema
 * whose codigoResultado is -1 and whose descricaoResultado holds the exception message.
 */
using System;
using System.Data;

namespace TELRERA.UPDATE
{
    /// <summary>
    /// VERSAO ATUAL DOS SISTEMAS CLIENTES (VERIFICACAO DE ATUALIZACAO)
    /// </summary>
    public class Update : DataBase
    {
        /// <summary>ULTIMA VERSAO CADASTRADA DO SISTEMA INFORMADO (SEM SISTEMA: A ULTIMA CADASTRADA)</summary>
        public LANREDOR.VersaoSistema GetVersion(string sistema)
        {
            string SQL = "";
            DataSet DS = null;
            LANREDOR.VersaoSistema versao = null;
            try
            {
                SQL = "SELECT TOP 1 versaoSistema_id";
                SQL += " , versaoSistema_sistema";
                SQL += " , versaoSistema_versao";
                SQL += " , versaoSistema_dataCadastro";
                SQL += " FROM tblECVMAX_VersaoSistema";
                if (sistema != null)
                    SQL += " WHERE versaoSistema_sistema = '" + sistema.Replace("'", "''") + "'";
                // "Most recent" means highest versaoSistema_id, not latest dataCadastro.
                SQL += " ORDER BY versaoSistema_id DESC";
                DS = select(SQL);
                if (DS == null)
                    throw new Exception("OPS! NENHUMA VERSÃO ENCONTRADA PARA O SISTEMA INFORMADO.");
                // TOP 1 gives at most one row; an empty table makes Rows[0] throw, which ends in
                // the -1 result.
                versao = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.VersaoSistema>(DS.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                versao = new LANREDOR.VersaoSistema();
                versao.codigoResultado = -1;
                versao.descricaoResultado = ex.Message;
            }
            return versao;
        }
    }
}
