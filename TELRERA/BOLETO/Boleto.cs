/*
 * Checks whether a payment slip number is already in use in two report tables, tblDORROVO_LaudoTO
 * and tblDORROVO_LaudoSISCSV, and reads details for it. Every query embeds the number as a quoted
 * literal after EscapeSql has doubled its quotes. Each query runs through the inherited select,
 * and results are read from the DataSet table named "TBL". VerificaBoletoUtilizado rethrows its
 * errors. GetDadosBoleto and GetNomeEmpresaBoletoUtlizado turn any failure into an empty string,
 * and VerificaBoletoRetorno turns one into a BoletoRetorno with codigoResultado 0.
 */
using System;
using System.Data;

namespace TELRERA.BOLETO
{
    public class Boleto : DataBase
    {
        /// <summary>
        /// Returns true when at least one authenticated row with status 'N' in either table carries
        /// the number. Each UNION ALL branch yields one COUNT row and the outer SUM adds them, so
        /// one TOTAL row comes back: counts 1 and 0 give 1, which is nonzero and sets true. A null
        /// DataSet or any other error propagates to the caller.
        /// </summary>
        public bool VerificaBoletoUtilizado(string numeroBoleto)
        {
            bool ret = false;
            string sql = "";
            DataSet ds = null;
            try
            {
                //VERIFICAR BOLETO
                sql = "SELECT SUM(TOTAL) AS TOTAL FROM (";
                sql += " SELECT COUNT(laudoTO_id) AS TOTAL";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " WHERE laudoTO_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " AND laudoTO_status = 'N'";
                sql += " AND laudoTO_autenticado = 1";
                sql += " UNION ALL";
                sql += " SELECT COUNT(laudoSISCSV_id) AS TOTAL";
                sql += " FROM tblDORROVO_LaudoSISCSV";
                sql += " WHERE laudoSISCSV_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " AND laudoSISCSV_status = 'N'";
                sql += " AND laudoSISCSV_autenticado = 1";
                sql += " ) USAGE";
                openConnection();
                ds = select(sql);

                if(ds == null)
                    throw new Exception("OPS! OCORREU UM ERRO AO VERIFICAR BOLETO");
                if(Convert.ToInt32(ds.Tables["TBL"].Rows[0]["TOTAL"]) != 0)
                    ret = true;
            }
            catch(Exception ex)
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Builds three lines with the report type ('SISCSV' or 'TO'), the vehicle plate and the
        /// registration date, each line starting with a space and a newline. The ORDER BY on
        /// DATACADASTRO descending puts the newest match in row 0, which is the only row read. The
        /// inner joins to tblDORROVO_Veiculo drop reports with no matching vehicle. No status or
        /// authentication filter applies here.
        /// </summary>
        public string GetDadosBoleto(string numeroBoleto)
        {
            string ret = "";
            string sql = "";
            DataSet ds = null;
            try
            {
                //VERIFICAR BOLETO LAUDO TO E SISCSV
                sql = "(SELECT 'SISCSV' AS TIPO";
                sql += " , tblDORROVO_LaudoSISCSV.laudoSISCSV_dataCadastro AS DATACADASTRO";
                sql += " , tblDORROVO_Veiculo.veiculo_placa";
                sql += " FROM tblDORROVO_LaudoSISCSV";
                sql += " INNER JOIN tblDORROVO_Veiculo ON tblDORROVO_LaudoSISCSV.veiculo_id = tblDORROVO_Veiculo.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " UNION ALL";
                sql += " SELECT 'TO' AS TIPO";
                sql += " , tblDORROVO_LaudoTO.laudoTO_dataCadastro AS DATACADASTRO";
                sql += " , tblDORROVO_Veiculo.veiculo_placa";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " INNER JOIN tblDORROVO_Veiculo ON tblDORROVO_LaudoTO.veiculo_id = tblDORROVO_Veiculo.veiculo_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_numeroBoleto = '" + EscapeSql(numeroBoleto) + "')";
                sql += " ORDER BY DATACADASTRO DESC";
                ds = select(sql);

                if (ds == null)
                    throw new Exception("OPS! NENHUM REGISTRO ENCONTRADO PARA O PARÂMETRO INFORMADO.");
                ret = " \nTIPO LAUDO: " + ds.Tables["TBL"].Rows[0]["TIPO"].ToString();
                ret += " \nPLACA: " + ds.Tables["TBL"].Rows[0]["veiculo_placa"].ToString();
                ret += " \nDATA CADASTRO: " + Convert.ToDateTime(ds.Tables["TBL"].Rows[0]["DATACADASTRO"].ToString()).ToString("dd/MM/yyyy HH:mm:ss");

            }
            catch (Exception ex)
            {
                // An empty result makes Rows[0] throw, and so does a date that cannot be parsed;
                // both end here as an empty string.
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Returns "ECV " plus the trade name of the company linked to an authenticated report with
        /// this number. The UNION ALL has no ORDER BY, so when several rows match, the database
        /// decides which one is row 0. When nothing matches, the catch returns an empty string.
        /// </summary>
        public string GetNomeEmpresaBoletoUtlizado(string numeroBoleto)
        {
            string ret = "";
            string sql = "";
            DataSet ds = null;
            try
            {
                //VERIFICAR BOLETO LAUDO TO E SISCSV
                sql = "SELECT tblDORROVO_Empresa.empresa_nomeFantasia";
                sql += " FROM tblDORROVO_LaudoSISCSV";
                sql += " INNER JOIN tblDORROVO_Empresa ON tblDORROVO_LaudoSISCSV.empresa_id = tblDORROVO_Empresa.empresa_id";
                sql += " WHERE tblDORROVO_LaudoSISCSV.laudoSISCSV_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " AND tblDORROVO_LaudoSISCSV.laudoSISCSV_autenticado = 1";
                sql += " UNION ALL";
                sql += " SELECT tblDORROVO_Empresa.empresa_nomeFantasia";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " INNER JOIN tblDORROVO_Empresa ON tblDORROVO_LaudoTO.empresa_id = tblDORROVO_Empresa.empresa_id";
                sql += " WHERE tblDORROVO_LaudoTO.laudoTO_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " AND tblDORROVO_LaudoTO.laudoTO_autenticado = 1";
                ds = select(sql);

                if (ds == null)
                    throw new Exception("OPS! OCORREU UM ERRO AO VERIFICAR BOLETO");
                ret = "ECV " + ds.Tables["TBL"].Rows[0]["empresa_nomeFantasia"].ToString();

            }
            catch (Exception ex)
            {
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// Takes the newest laudoTO row with status 'I' and the newest laudoSISCSV row with status
        /// 'I' or 'IA' for this company and number. Each query sits in its own derived table so
        /// that TOP 1 with ORDER BY can appear inside the UNION ALL. The outer sort puts the higher
        /// laudo_id first, and ToObject maps row 0 through the laudo_id and laudo_mobile aliases.
        /// </summary>
        public LANREDOR.BoletoRetorno VerificaBoletoRetorno(long empresa_id, string numeroBoleto)
        {
            string sql = "";
            DataSet ds = null;
            LANREDOR.BoletoRetorno b = null;
            try
            {
                //VERIFICAR BOLETO
                sql = "SELECT * FROM (SELECT TOP 1 laudoTO_id AS laudo_id";
                sql += " , laudoTO_mobile AS laudo_mobile";
                sql += " FROM tblDORROVO_LaudoTO";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND laudoTO_status = 'I'";
                sql += " AND laudoTO_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " ORDER BY laudoTO_id DESC) T1";
                sql += " UNION ALL";
                sql += " SELECT * FROM (SELECT TOP 1 laudoSISCSV_id AS laudo_id";
                sql += " , laudoSISCSV_mobile AS laudo_mobile";
                sql += " FROM tblDORROVO_LaudoSISCSV";
                sql += " WHERE empresa_id = " + empresa_id;
                sql += " AND laudoSISCSV_status IN('I', 'IA')";
                sql += " AND laudoSISCSV_numeroBoleto = '" + EscapeSql(numeroBoleto) + "'";
                sql += " ORDER BY laudoSISCSV_id DESC) T2";
                sql += " ORDER BY laudo_id DESC";
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! OCORREU UM PROBLEMA AO VERIFIACAR RETORNO DO BOLETO.");
                b = ECVMAXWS_UTIL.ClsUtil.ToObject<LANREDOR.BoletoRetorno>(ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // Any failure, including an empty result, returns a fresh object with
                // codigoResultado 0 and the exception message.
                b = new LANREDOR.BoletoRetorno();
                b.codigoResultado = 0;
                b.descricaoResultado = ex.Message;
            }
            return b;
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, and turns null
        /// into an empty string; for example 12'34 becomes 12''34.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
    }
}
