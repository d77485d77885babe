/*
 * Reads and writes vehicle rows in tblDORROVO_Veiculo and turns lookup codes into their
 * descriptions, using the connection, command and select helpers inherited from DataBase.
 * salvarDadosVeiculo first tries atualizarDadosVeiculo when the object already carries an id.
 * Otherwise, or when that update fails, it inserts a new row and copies the generated identity
 * back onto the same object. The two readers build a Veiculo from the first row of the table named
 * TBL, and UpdateCodigoConsultaBIN rewrites one column for an existing id. Errors in the
 * Veiculo-returning methods are caught, logged through Err.LogError and returned as an object
 * whose codigoResultado is -6000 and whose descricaoResultado holds the exception message, rather
 * than being thrown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using Newtonsoft.Json;

namespace TELRERA.VEICULO
{
    /// <summary>
    /// Relies on members inherited from DataBase: openConnection, closeConnection, select, the CN
    /// connection and the CM command field that the write methods reassign on each call.
    /// </summary>
    public class Veiculo : DataBase
    {
        /// <summary>
        /// Returns the caller's own object with veiculo_id set on success. On failure it returns a
        /// fresh Veiculo carrying codigoResultado -6000 and the error text. No exception escapes,
        /// so callers must check codigoResultado to tell the two apart.
        /// </summary>
        public LANREDOR.Veiculo salvarDadosVeiculo(LANREDOR.Veiculo veiculo)
        {
            LANREDOR.Veiculo resultado = null;
            string sql = "";
            long idRetorno = 0;
            // A nonzero veiculo_id goes to atualizarDadosVeiculo first, and only a true result
            // returns early. When the update affects no row or throws, control falls through to
            // the INSERT below. For example, veiculo_id 57 with no matching row ends with a fresh
            // identity replacing 57 on the object.
            try
            {
                //Verifica se o veículo já existe no banco de dados pelo campo VEICULO_ID
                if (veiculo.veiculo_id != 0){
                    //Chama método para dar um UPDATE NO VEICULO
                    if (this.atualizarDadosVeiculo(veiculo))
                        return veiculo;
                }

                //Insert sem incluir as colunas pk_veiculo_placa para permitir repitir a placa e trocar de proprietarios
                sql  = "INSERT INTO tblDORROVO_Veiculo";
                // The column order here is the binding order. OleDb binds ? placeholders by
                // position and ignores parameter names, so each Parameters.Add below must stay in
                // exactly this sequence.
                sql += " (carroceria_codigo";
                sql += " , categoria_codigo";
                sql += " , combustivel_codigo";
                sql += " , cor_codigo";
                sql += " , especie_codigo";
                sql += " , marcaModelo_codigo";
                sql += " , tipoveiculo_codigo";
                sql += " , tipoVeiculoClassificacao_codigo";
                sql += " , Municipio_Codigo";
                sql += " , veiculo_placa";
                sql += " , veiculo_chassi";
                sql += " , veiculo_renavam";
                sql += " , veiculo_notaFiscal";
                sql += " , veiculo_anoFabricacao";
                sql += " , veiculo_anoModelo";
                sql += " , veiculo_carga";
                sql += " , veiculo_pdt";
                sql += " , veiculo_cmt";
                sql += " , veiculo_tara";
                sql += " , veiculo_passageiros";
                sql += " , veiculo_potenca";
                sql += " , veiculo_cilindrada";
                sql += " , veiculo_km";
                sql += " , veiculo_eixo";
                sql += " , veiculo_novo";
                sql += " , veiculo_CodConsultaBIN";
                sql += " , Municipio_Destino_Codigo";
                sql += " , veiculo_motor";
                sql += " , tipoOdometro)";
                // There is one placeholder per listed column. The appended SELECT SCOPE_IDENTITY()
                // runs in the same batch, so ExecuteScalar returns the identity generated by this
                // insert's scope.
                sql += " VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?); SELECT SCOPE_IDENTITY()";

                // The connection is opened only after the SQL text is built; the finally block
                // closes it.
                this.openConnection();

                // CM is the shared command field; assigning it here replaces whatever command the
                // previous call left behind.
                CM = new OleDbCommand(sql, CN);

                // Codes, years and counts use Numeric with size 18, the weight-like values use
                // Decimal, and the text columns use VarChar with sizes 10, 50, 20, 50 and 1.
                CM.Parameters.Add("carroceria_codigo", OleDbType.Numeric, 18).Value = veiculo.carroceria_codigo;
                CM.Parameters.Add("categoria_codigo", OleDbType.Numeric, 18).Value = veiculo.categoria_codigo;
                CM.Parameters.Add("combustivel_codigo", OleDbType.Numeric, 18).Value = veiculo.combustivel_codigo;
                CM.Parameters.Add("cor_codigo", OleDbType.Numeric, 18).Value = veiculo.cor_codigo;
                CM.Parameters.Add("especie_codigo", OleDbType.Numeric, 18).Value = veiculo.especie_codigo;
                CM.Parameters.Add("marcaModelo_codigo", OleDbType.Numeric, 18).Value = veiculo.marcaModelo_codigo;
                CM.Parameters.Add("tipoveiculo_codigo", OleDbType.Numeric, 18).Value = veiculo.tipoveiculo_codigo;
                CM.Parameters.Add("tipoVeiculoClassificacao_codigo", OleDbType.Numeric, 18).Value = veiculo.tipoVeiculoClassificacao_codigo;
                CM.Parameters.Add("Municipio_Codigo", OleDbType.Numeric, 18).Value = veiculo.Municipio_Codigo;
                // The plate is stored exactly as supplied. The plate search removes hyphens from
                // its argument, not from the column, so a search matches only rows saved without
                // hyphens.
                CM.Parameters.Add("veiculo_placa", OleDbType.VarChar, 10).Value = veiculo.veiculo_placa;
                CM.Parameters.Add("veiculo_chassi", OleDbType.VarChar, 50).Value = veiculo.veiculo_chassi;
                CM.Parameters.Add("veiculo_renavam", OleDbType.Numeric, 18).Value = veiculo.veiculo_renavam;
                CM.Parameters.Add("veiculo_notaFiscal", OleDbType.VarChar, 20).Value = veiculo.veiculo_notaFiscal;
                CM.Parameters.Add("veiculo_anoFabricacao", OleDbType.Numeric, 18).Value = veiculo.veiculo_anoFabricacao;
                CM.Parameters.Add("veiculo_anoModelo", OleDbType.Numeric, 18).Value = veiculo.veiculo_anoModelo;
                CM.Parameters.Add("veiculo_carga", OleDbType.Decimal, 18).Value = veiculo.veiculo_carga;
                CM.Parameters.Add("veiculo_pdt", OleDbType.Decimal, 18).Value = veiculo.veiculo_pdt;
                CM.Parameters.Add("veiculo_cmt", OleDbType.Decimal, 18).Value = veiculo.veiculo_cmt;
                CM.Parameters.Add("veiculo_tara", OleDbType.Decimal, 18).Value = veiculo.veiculo_tara;
                CM.Parameters.Add("veiculo_passageiros", OleDbType.Numeric, 18).Value = veiculo.veiculo_passageiros;
                CM.Parameters.Add("veiculo_potenca", OleDbType.Numeric, 18).Value = veiculo.veiculo_potenca;
                CM.Parameters.Add("veiculo_cilindrada", OleDbType.Numeric, 18).Value = veiculo.veiculo_cilindrada;
                CM.Parameters.Add("veiculo_km", OleDbType.Numeric, 18).Value = veiculo.veiculo_km;
                CM.Parameters.Add("veiculo_eixo", OleDbType.Numeric, 18).Value = veiculo.veiculo_eixo;
                // veiculo_novo is the only Boolean parameter in the list.
                CM.Parameters.Add("veiculo_novo", OleDbType.Boolean).Value = veiculo.veiculo_novo;
                CM.Parameters.Add("veiculo_CodConsultaBIN", OleDbType.Numeric, 18).Value = veiculo.veiculo_CodConsultaBIN;
                CM.Parameters.Add("Municipio_Destino_Codigo", OleDbType.Numeric, 18).Value = veiculo.Municipio_Destino_Codigo;
                CM.Parameters.Add("veiculo_motor", OleDbType.VarChar, 50).Value = veiculo.veiculo_motor;
                CM.Parameters.Add("tipoOdometro", OleDbType.VarChar, 1).Value = veiculo.tipoOdometro;

                // ExecuteScalar yields the SCOPE_IDENTITY value, a decimal such as 1042 that
                // Convert.ToInt64 turns into 1042L. A DBNull result would make Convert throw
                // InvalidCastException, which lands in the catch.
                idRetorno = Convert.ToInt64(CM.ExecuteScalar());
                // A zero id is treated as a failed insert and raised as an exception, so the catch
                // builds the error result.
                if (idRetorno == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO VEÍCULO");

                // resultado refers to the caller's object, so setting veiculo_id also changes the
                // instance the caller passed in.
                resultado = veiculo;
                resultado.veiculo_id = idRetorno;
            }
            catch (Exception ex)
            {
                // The error result is a new Veiculo, so it does not carry the caller's data or any
                // id it had.
                resultado = new LANREDOR.Veiculo();
                resultado.codigoResultado = -6000;
                resultado.descricaoResultado = ex.Message;

                //Grava log de erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace);
            }
            finally
            {
                // Runs on every path, including the early return after a successful update. On
                // that path this method never opened the connection itself, and
                // atualizarDadosVeiculo has already closed its own.
                this.closeConnection();
            }

            return resultado;
        }

        /// <summary>
        /// Overwrites every data column of the row with the matching veiculo_id. Returns true only
        /// when the command affects at least one row; errors are logged and reported as false,
        /// never thrown.
        /// </summary>
        public bool atualizarDadosVeiculo(LANREDOR.Veiculo veiculo)
        {
            // Starts true and is set to false only in the catch, so reaching the end without an
            // exception means success.
            bool resultado = true;
            string sql = "";
            // Holds the affected-row count from ExecuteNonQuery.
            long idRetorno = 0;
            try
            {
                sql = "UPDATE tblDORROVO_Veiculo SET";
                sql += " carroceria_codigo = ?";
                sql += " , categoria_codigo = ?";
                sql += " , combustivel_codigo = ?";
                sql += " , cor_codigo = ?";
                sql += " , especie_codigo = ?";
                sql += " , marcaModelo_codigo = ?";
                sql += " , tipoveiculo_codigo = ?";
                sql += " , tipoVeiculoClassificacao_codigo = ?";
                sql += " , Municipio_Codigo = ?";
                sql += " , veiculo_placa = ?";
                sql += " , veiculo_chassi = ?";
                sql += " , veiculo_renavam = ?";
                sql += " , veiculo_notaFiscal = ?";
                sql += " , veiculo_anoFabricacao = ?";
                sql += " , veiculo_anoModelo = ?";
                sql += " , veiculo_carga = ?";
                sql += " , veiculo_pdt = ?";
                sql += " , veiculo_cmt = ?";
                sql += " , veiculo_tara = ?";
                sql += " , veiculo_passageiros = ?";
                sql += " , veiculo_potenca = ?";
                sql += " , veiculo_cilindrada = ?";
                sql += " , veiculo_km = ?";
                sql += " , veiculo_eixo = ?";
                sql += " , veiculo_novo = ?";
                sql += " , veiculo_CodConsultaBIN = ?";
                sql += " , Municipio_Destino_Codigo = ?";
                sql += " , veiculo_motor = ?";
                sql += " , tipoOdometro = ?";
                // The id is concatenated rather than bound; being a long, it renders only as
                // digits, e.g. WHERE veiculo_id = 57. It sits after the SET list, so the ?
                // parameters stay positional in the order added below.
                sql += " WHERE veiculo_id = " + veiculo.veiculo_id.ToString();

                this.openConnection();

                CM = new OleDbCommand(sql, CN);

                // Same columns, order and types as the insert in salvarDadosVeiculo, so both lists
                // must be changed together when a column is added.
                CM.Parameters.Add("carroceria_codigo", OleDbType.Numeric, 18).Value = veiculo.carroceria_codigo;
                CM.Parameters.Add("categoria_codigo", OleDbType.Numeric, 18).Value = veiculo.categoria_codigo;
                CM.Parameters.Add("combustivel_codigo", OleDbType.Numeric, 18).Value = veiculo.combustivel_codigo;
                CM.Parameters.Add("cor_codigo", OleDbType.Numeric, 18).Value = veiculo.cor_codigo;
                CM.Parameters.Add("especie_codigo", OleDbType.Numeric, 18).Value = veiculo.especie_codigo;
                CM.Parameters.Add("marcaModelo_codigo", OleDbType.Numeric, 18).Value = veiculo.marcaModelo_codigo;
                CM.Parameters.Add("tipoveiculo_codigo", OleDbType.Numeric, 18).Value = veiculo.tipoveiculo_codigo;
                CM.Parameters.Add("tipoVeiculoClassificacao_codigo", OleDbType.Numeric, 18).Value = veiculo.tipoVeiculoClassificacao_codigo;
                CM.Parameters.Add("Municipio_Codigo", OleDbType.Numeric, 18).Value = veiculo.Municipio_Codigo;
                CM.Parameters.Add("veiculo_placa", OleDbType.VarChar, 10).Value = veiculo.veiculo_placa;
                CM.Parameters.Add("veiculo_chassi", OleDbType.VarChar, 50).Value = veiculo.veiculo_chassi;
                CM.Parameters.Add("veiculo_renavam", OleDbType.Numeric, 18).Value = veiculo.veiculo_renavam;
                CM.Parameters.Add("veiculo_notaFiscal", OleDbType.VarChar, 20).Value = veiculo.veiculo_notaFiscal;
                CM.Parameters.Add("veiculo_anoFabricacao", OleDbType.Numeric, 18).Value = veiculo.veiculo_anoFabricacao;
                CM.Parameters.Add("veiculo_anoModelo", OleDbType.Numeric, 18).Value = veiculo.veiculo_anoModelo;
                CM.Parameters.Add("veiculo_carga", OleDbType.Decimal, 18).Value = veiculo.veiculo_carga;
                CM.Parameters.Add("veiculo_pdt", OleDbType.Decimal, 18).Value = veiculo.veiculo_pdt;
                CM.Parameters.Add("veiculo_cmt", OleDbType.Decimal, 18).Value = veiculo.veiculo_cmt;
                CM.Parameters.Add("veiculo_tara", OleDbType.Decimal, 18).Value = veiculo.veiculo_tara;
                CM.Parameters.Add("veiculo_passageiros", OleDbType.Numeric, 18).Value = veiculo.veiculo_passageiros;
                CM.Parameters.Add("veiculo_potenca", OleDbType.Numeric, 18).Value = veiculo.veiculo_potenca;
                CM.Parameters.Add("veiculo_cilindrada", OleDbType.Numeric, 18).Value = veiculo.veiculo_cilindrada;
                CM.Parameters.Add("veiculo_km", OleDbType.Numeric, 18).Value = veiculo.veiculo_km;
                CM.Parameters.Add("veiculo_eixo", OleDbType.Numeric, 18).Value = veiculo.veiculo_eixo;
                CM.Parameters.Add("veiculo_novo", OleDbType.Boolean).Value = veiculo.veiculo_novo;
                CM.Parameters.Add("veiculo_CodConsultaBIN", OleDbType.Numeric, 18).Value = veiculo.veiculo_CodConsultaBIN;
                CM.Parameters.Add("Municipio_Destino_Codigo", OleDbType.Numeric, 18).Value = veiculo.Municipio_Destino_Codigo;
                CM.Parameters.Add("veiculo_motor", OleDbType.VarChar, 50).Value = veiculo.veiculo_motor;
                CM.Parameters.Add("tipoOdometro", OleDbType.VarChar, 1).Value = veiculo.tipoOdometro;

                // Zero affected rows means no row has this veiculo_id. The exception below turns
                // that into false, which makes salvarDadosVeiculo fall back to inserting a new
                // row.
                idRetorno = CM.ExecuteNonQuery();
                if (idRetorno == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO ATUALIZAR DADOS DO VEÍCULO");
            }
            catch (Exception ex)
            {
                resultado = false;

                //Grava log de erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace);
            }
            finally
            {
                // Closes the connection before salvarDadosVeiculo reopens it for the insert, so
                // each method keeps its own open and close pair.
                this.closeConnection();
            }

            return resultado;
        }

        /// <summary>
        /// Looks up one vehicle by a single key chosen by precedence: a non-empty placa wins, then
        /// a non-empty chassi, then renavam. The remaining arguments are ignored once a key is
        /// chosen.
        /// </summary>
        public LANREDOR.Veiculo getVeiculoByPlacaChassiRenavam(string placa, string chassi, long renavam)
        {
            LANREDOR.Veiculo resultado = null;
            string sql = "";
            try
            {
                // TOP 1 with ORDER BY veiculo_id DESC picks the highest id, so when several rows
                // share a plate the newest one is returned.
                sql = "SELECT TOP 1 veiculo_id";
                sql += " ,carroceria_codigo";
                sql += " ,categoria_codigo";
                sql += " ,combustivel_codigo";
                sql += " ,cor_codigo";
                sql += " ,especie_codigo";
                sql += " ,marcaModelo_codigo";
                sql += " ,tipoveiculo_codigo";
                sql += " ,tipoVeiculoClassificacao_codigo";
                sql += " ,Municipio_Codigo";
                sql += " ,veiculo_placa";
                sql += " ,veiculo_chassi";
                sql += " ,veiculo_renavam";
                sql += " ,veiculo_notaFiscal";
                sql += " ,veiculo_anoFabricacao";
                sql += " ,veiculo_anoModelo";
                sql += " ,veiculo_carga";
                sql += " ,veiculo_pdt";
                sql += " ,veiculo_cmt";
                sql += " ,veiculo_tara";
                sql += " ,veiculo_passageiros";
                sql += " ,veiculo_potenca";
                sql += " ,veiculo_cilindrada";
                sql += " ,veiculo_km";
                sql += " ,veiculo_eixo";
                sql += " ,veiculo_novo";
                sql += " ,veiculo_CodConsultaBIN";
                sql += " ,Municipio_Destino_Codigo";
                sql += " ,veiculo_motor";
                sql += " ,tipoOdometro";
                sql += " FROM tblDORROVO_Veiculo";

                // Only the empty string skips the plate branch. A null placa also enters it, and
                // placa.Replace then throws, which the catch reports as a -6000 result. For
                // example, placa "ABC-1234" becomes WHERE veiculo_placa = 'ABC1234', and a single
                // quote is doubled, so O'X is sent as 'O''X'. With placa "" and an empty chassi
                // the search uses renavam, e.g. WHERE veiculo_renavam = 0 when 0 is passed.
                if (placa != "")
                    sql += " WHERE veiculo_placa = '" + placa.Replace("-", "").Replace("'", "''") + "'";
                else if (!string.IsNullOrEmpty(chassi))
                    sql += " WHERE veiculo_chassi = '" + (chassi == null ? null : chassi.Replace("'", "''")) + "'";
                else
                    sql += " WHERE veiculo_renavam = " + renavam.ToString();

                sql += " ORDER BY veiculo_id DESC";

                // Only a null DataSet produces the not-found message. A DataSet whose TBL table
                // has no rows fails at Rows[0], and the catch reports that exception's own message
                // instead.
                DataSet result = this.select(sql);
                if (result == null)
                    throw new Exception("OPS! NENHUM VEÍCULO ENCONTRADO PARA OS PARÂMETROS INFORMADOS");

                // Fields are assigned by column name, so their order here need not follow the
                // SELECT list. Numeric and decimal columns go through Convert, which throws on a
                // NULL (DBNull) value and fails the whole read. Text columns use ToString, which
                // yields an empty string for NULL.
                resultado = new LANREDOR.Veiculo();
                resultado.carroceria_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["carroceria_codigo"]);
                resultado.categoria_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["categoria_codigo"]);
                resultado.combustivel_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["combustivel_codigo"]);
                resultado.cor_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["cor_codigo"]);
                resultado.especie_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["especie_codigo"]);
                resultado.marcaModelo_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["marcaModelo_codigo"]);
                resultado.Municipio_Codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["Municipio_Codigo"]);
                resultado.tipoVeiculoClassificacao_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["tipoVeiculoClassificacao_codigo"]);
                resultado.tipoveiculo_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["tipoveiculo_codigo"]);
                resultado.veiculo_anoFabricacao = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_anoFabricacao"]);
                resultado.veiculo_anoModelo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_anoModelo"]);
                resultado.veiculo_carga = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_carga"]);
                resultado.veiculo_chassi = result.Tables["TBL"].Rows[0]["veiculo_chassi"].ToString();
                resultado.veiculo_cilindrada = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_cilindrada"]);
                resultado.veiculo_cmt = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_cmt"]);
                resultado.veiculo_eixo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_eixo"]);
                resultado.veiculo_id = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_id"]);
                resultado.veiculo_km = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_km"]);
                resultado.veiculo_notaFiscal = result.Tables["TBL"].Rows[0]["veiculo_notaFiscal"].ToString();
                resultado.veiculo_novo = Convert.ToBoolean(result.Tables["TBL"].Rows[0]["veiculo_novo"]);
                resultado.veiculo_passageiros = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_passageiros"]);
                resultado.veiculo_pdt = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_pdt"]);
                resultado.veiculo_placa = result.Tables["TBL"].Rows[0]["veiculo_placa"].ToString();
                resultado.veiculo_potenca = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_potenca"]);
                resultado.veiculo_renavam = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_renavam"]);
                resultado.veiculo_tara = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_tara"]);
                resultado.veiculo_CodConsultaBIN = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_CodConsultaBIN"]);
                resultado.Municipio_Destino_Codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["Municipio_Destino_Codigo"]);
                if (result.Tables["TBL"].Rows[0]["veiculo_motor"] != null)
                    resultado.veiculo_motor = result.Tables["TBL"].Rows[0]["veiculo_motor"].ToString();

                resultado.tipoOdometro = result.Tables["TBL"].Rows[0]["tipoOdometro"].ToString();
            }
            catch (Exception ex)
            {
                // Any failure, including not-found, yields a new Veiculo with codigoResultado
                // -6000 and the message. This method never calls openConnection, so it has no
                // finally closing one.
                resultado = new LANREDOR.Veiculo();
                resultado.codigoResultado = -6000;
                resultado.descricaoResultado = ex.Message;

                //Grava log de erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace);
            }

            return resultado;
        }

        /// <summary>
        /// Loads the vehicle whose veiculo_id equals idVeiculo, using the same column list and
        /// field mapping as getVeiculoByPlacaChassiRenavam, so the two readers must change
        /// together.
        /// </summary>
        public LANREDOR.Veiculo getVeiculoById(long idVeiculo)
        {
            LANREDOR.Veiculo resultado = null;
            string sql = "";
            try
            {
                sql = "SELECT veiculo_id";
                sql += " ,carroceria_codigo";
                sql += " ,categoria_codigo";
                sql += " ,combustivel_codigo";
                sql += " ,cor_codigo";
                sql += " ,especie_codigo";
                sql += " ,marcaModelo_codigo";
                sql += " ,tipoveiculo_codigo";
                sql += " ,tipoVeiculoClassificacao_codigo";
                sql += " ,Municipio_Codigo";
                sql += " ,veiculo_placa";
                sql += " ,veiculo_chassi";
                sql += " ,veiculo_renavam";
                sql += " ,veiculo_notaFiscal";
                sql += " ,veiculo_anoFabricacao";
                sql += " ,veiculo_anoModelo";
                sql += " ,veiculo_carga";
                sql += " ,veiculo_pdt";
                sql += " ,veiculo_cmt";
                sql += " ,veiculo_tara";
                sql += " ,veiculo_passageiros";
                sql += " ,veiculo_potenca";
                sql += " ,veiculo_cilindrada";
                sql += " ,veiculo_km";
                sql += " ,veiculo_eixo";
                sql += " ,veiculo_novo";
                sql += " ,veiculo_CodConsultaBIN";
                sql += " ,Municipio_Destino_Codigo";
                sql += " ,veiculo_motor";
                sql += " ,tipoOdometro";
                sql += " FROM tblDORROVO_Veiculo";

                // idVeiculo is a long, so the concatenated text is only digits and a sign, e.g.
                // WHERE veiculo_id = 57.
                sql += " WHERE veiculo_id = " + idVeiculo.ToString();

                sql += " ORDER BY veiculo_id DESC";

                DataSet result = this.select(sql);
                // A null DataSet gives the not-found text. An empty TBL table instead fails at
                // Rows[0] and is reported by the catch with that exception's message.
                if (result == null)
                    throw new Exception("OPS! NENHUM VEÍCULO ENCONTRADO PARA OS PARÂMETROS INFORMADOS");

                resultado = new LANREDOR.Veiculo();
                resultado.carroceria_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["carroceria_codigo"]);
                resultado.categoria_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["categoria_codigo"]);
                resultado.combustivel_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["combustivel_codigo"]);
                resultado.cor_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["cor_codigo"]);
                resultado.especie_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["especie_codigo"]);
                resultado.marcaModelo_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["marcaModelo_codigo"]);
                resultado.Municipio_Codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["Municipio_Codigo"]);
                resultado.tipoVeiculoClassificacao_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["tipoVeiculoClassificacao_codigo"]);
                resultado.tipoveiculo_codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["tipoveiculo_codigo"]);
                resultado.veiculo_anoFabricacao = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_anoFabricacao"]);
                resultado.veiculo_anoModelo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_anoModelo"]);
                resultado.veiculo_carga = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_carga"]);
                resultado.veiculo_chassi = result.Tables["TBL"].Rows[0]["veiculo_chassi"].ToString();
                resultado.veiculo_cilindrada = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_cilindrada"]);
                resultado.veiculo_cmt = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_cmt"]);
                resultado.veiculo_eixo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_eixo"]);
                resultado.veiculo_id = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_id"]);
                resultado.veiculo_km = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_km"]);
                resultado.veiculo_notaFiscal = result.Tables["TBL"].Rows[0]["veiculo_notaFiscal"].ToString();
                resultado.veiculo_novo = Convert.ToBoolean(result.Tables["TBL"].Rows[0]["veiculo_novo"]);
                resultado.veiculo_passageiros = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_passageiros"]);
                resultado.veiculo_pdt = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_pdt"]);
                resultado.veiculo_placa = result.Tables["TBL"].Rows[0]["veiculo_placa"].ToString();
                resultado.veiculo_potenca = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_potenca"]);
                resultado.veiculo_renavam = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_renavam"]);
                resultado.veiculo_tara = Convert.ToDecimal(result.Tables["TBL"].Rows[0]["veiculo_tara"]);
                resultado.veiculo_CodConsultaBIN = Convert.ToInt64(result.Tables["TBL"].Rows[0]["veiculo_CodConsultaBIN"]);
                resultado.Municipio_Destino_Codigo = Convert.ToInt64(result.Tables["TBL"].Rows[0]["Municipio_Destino_Codigo"]);
                resultado.tipoOdometro = result.Tables["TBL"].Rows[0]["tipoOdometro"].ToString();
                // tipoOdometro is read before veiculo_motor here, the reverse of the other reader.
                // The order has no effect because each line reads its own column by name.
                if (result.Tables["TBL"].Rows[0]["veiculo_motor"] != null)
                    resultado.veiculo_motor = result.Tables["TBL"].Rows[0]["veiculo_motor"].ToString();
            }
            catch (Exception ex)
            {
                // Follows the same -6000 error convention as the other Veiculo-returning methods,
                // with the error logged.
                resultado = new LANREDOR.Veiculo();
                resultado.codigoResultado = -6000;
                resultado.descricaoResultado = ex.Message;

                //Grava log de erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace);
            }

            return resultado;
        }

        /// <summary>
        /// Turns eight lookup codes into their descriptions in one query; each code is matched in
        /// its own lookup table.
        /// </summary>
        public LANREDOR.CaracteristicaVeiculo GetCaracteristicaVeiculo(
            long marcaModelo_codigo, long especie_codigo, long tipoVeiculo_codigo, 
            long combustivel_codigo, long cor_codigo, long categoria_codigo,
            long classificacaoVeiculo_codigo, long carroceria_codigo
            )
        {
            LANREDOR.CaracteristicaVeiculo resultado = null;
            string    sql    = "";
            DataSet   result = null;
            try
            {
                // A SELECT with no FROM returns exactly one row of scalar subqueries. A code with
                // no matching row yields NULL in that column rather than removing the row. A code
                // matching more than one row makes the subquery raise an error, which the catch
                // reports. The aliases MARCAMODELO, ESPECIE, TIPO, COMBUSTIVEL, COR, CATEGORIA,
                // CLASSIFICACAO and CARROCERIA are the column names the row carries into
                // ClsUtil.ToObject.
                sql  = "SELECT";
                // The codes are longs, so each concatenated value is only digits, e.g.
                // marcaModelo_codigo 1234 gives WHERE marcaModelo_codigo = 1234.
                sql += " (SELECT marcaModelo_descricao FROM tblDORROVO_MarcaModelo WHERE marcaModelo_codigo = " + marcaModelo_codigo.ToString() + ") AS MARCAMODELO";
                sql += " ,(SELECT especie_descricao FROM tblDORROVO_Especie WHERE especie_codigo = " + especie_codigo.ToString() + ") AS ESPECIE";
                sql += " ,(SELECT tipoVeiculo_descricao FROM tblDORROVO_TipoVeiculo WHERE tipoveiculo_codigo = " + tipoVeiculo_codigo.ToString() + ") AS TIPO";
                sql += " ,(SELECT combustivel_descricao FROM tblDORROVO_Combustivel WHERE combustivel_codigo = " + combustivel_codigo.ToString() + ") AS COMBUSTIVEL";
                sql += " ,(SELECT cor_descricao FROM tblDORROVO_Cor WHERE cor_codigo = " + cor_codigo.ToString() + ") AS COR";
                sql += " ,(SELECT categoria_descricao FROM tblDORROVO_Categoria WHERE categoria_codigo = " + categoria_codigo.ToString() + ") AS CATEGORIA";
                sql += " ,(SELECT classificacaoVeiculo_descricao FROM tblDORROVO_ClassificacaoVeiculo WHERE classificacaoVeiculo_codigo = " + classificacaoVeiculo_codigo.ToString() + ") AS CLASSIFICACAO";
                sql += " ,(SELECT carroceria_descricao FROM tblDORROVO_Carroceria WHERE carroceria_codigo = " + carroceria_codigo.ToString() + ") AS CARROCERIA";

                result = this.select(sql);
                if (result == null)
                    throw new Exception("NENHUMA CARACTERISTICA ENCONTRADA PARA OS PARÂMETROS INFORMADOS.");

                // The whole first row of TBL is handed to ClsUtil.ToObject to build the result
                // object.
                resultado = ClsUtil.ToObject<LANREDOR.CaracteristicaVeiculo>(result.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // resultado is assigned only by the last statement of the try, so the catch
                // creates an empty object to carry the error.
                if (resultado == null)
                    resultado = new LANREDOR.CaracteristicaVeiculo();

                // Failures here use -1 and are not passed to Err.LogError, unlike the -6000
                // convention of the Veiculo-returning methods.
                resultado.codigoResultado = -1;
                resultado.descricaoResultado = ex.Message;
            }

            return resultado;
        }

        /// <summary>
        /// Rewrites only veiculo_CodConsultaBIN for an existing veiculo_id. Returns the caller's
        /// object unchanged on success, or a new -6000 error object on failure.
        /// </summary>
        public LANREDOR.Veiculo UpdateCodigoConsultaBIN(LANREDOR.Veiculo veiculo)
        {
            LANREDOR.Veiculo resultado = null;
            string sql = "";
            int idRetorno = 0;
            try
            {
                sql = "UPDATE tblDORROVO_Veiculo SET";
                sql += " veiculo_CodConsultaBIN = ?";
                // The single ? binds to the one parameter added below; the id is concatenated as
                // digits.
                sql += " WHERE veiculo_id = " + veiculo.veiculo_id.ToString();

                this.openConnection();

                CM = new OleDbCommand(sql, CN);

                CM.Parameters.Add("veiculo_CodConsultaBIN", OleDbType.Numeric, 18).Value = veiculo.veiculo_CodConsultaBIN;

                // Zero affected rows, meaning no row has this id, is turned into an exception
                // carrying the same text the insert uses for a failed save.
                idRetorno = CM.ExecuteNonQuery();
                if (idRetorno == 0)
                    throw new Exception("OCORREU UM PROBLEMA AO SALVAR DADOS DO VEÍCULO");

                // No field of the object changes on success; the row now holds the object's
                // veiculo_CodConsultaBIN.
                resultado = veiculo;
            }
            catch (Exception ex)
            {
                resultado = new LANREDOR.Veiculo();
                resultado.codigoResultado = -6000;
                resultado.descricaoResultado = ex.Message;

                //Grava log de erro
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(Veiculo).Namespace);
            }
            finally
            {
                // Closes the connection opened above on both success and failure.
                this.closeConnection();
            }

            return resultado;
        }
    }
}
