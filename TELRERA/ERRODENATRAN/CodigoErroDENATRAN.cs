using LANREDOR;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;

namespace TELRERA.ERRODENATRAN
{
    /// <summary>
    /// Reads DENATRAN error codes from tblECVMAX_CodigoErroDENATRAN through the select helper
    /// inherited from DataBase.
    /// </summary>
    public class CodigoErroDENATRAN : DataBase
    {
        /// <summary>
        /// FUNÇÃO RESPONSÁVEL POR RETORNAR O CÓDIGO DE ERRO DE DENATRAN.
        /// </summary>
        /// <param name="codigo">CÓDIGO DE ERRO DE DENATRAN</param>
        /// <returns>OBJETO CONTENDO AS INFORMAÇÕES DE RESULTADO DE UM PROCESSO.</returns>
        public LANREDOR.CodigoErroDENATRAN GetErroDENATRANByCodigo(long codigo)
        {
            LANREDOR.CodigoErroDENATRAN resposta = null;     //RESPONSÁVEL POR ARMAZENAR A RESPOTA DE CODIGO DE ERRO DE DENATRAN.
            string sql = "";                        //RESPONSÁVEL POR ARMAZENAR A QUERY.

            try
            {
                //DEFINE QUERY
                sql = "SELECT codigoErroDENATRAN_id";
                sql += " ,codigoErroDENATRAN_codigo";
                // The alias keeps the upper-cased result column named
                // codigoErroDENATRAN_descricao, the same as the table column.
                sql += " ,UPPER(codigoErroDENATRAN_descricao) AS codigoErroDENATRAN_descricao";
                sql += " FROM tblECVMAX_CodigoErroDENATRAN";
                sql += " WHERE codigoErroDENATRAN_codigo = " + codigo.ToString();

                // A null DataSet is handled as "code not registered" and raised below so that it
                // reaches the catch.
                var dr = select(sql);
                if (dr == null)
                {
                    throw new Exception("ERRO NAO ENCONTRADO NO DATA CENTER.\nCodigo: " + codigo.ToString());
                }

                // Only the first matching row is mapped, so a repeated code returns whichever row
                // comes first.
                resposta = ClsUtil.ToObject<LANREDOR.CodigoErroDENATRAN>(dr.Tables["TBL"].Rows[0]);
            }
            catch (Exception e)
            {
                // Callers get null both for an unknown code and for any failure; the cause is only
                // in the log.
                resposta = null;
                Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(CodigoErroDENATRAN).Namespace);
            }

            return resposta;
        }
    }
}
