/*
 * Reads the vehicle category catalogue from tblDORROVO_Categoria with the inherited select helper,
 * mapping rows of the "TBL" table into LANREDOR.Categoria objects with upper-cased descriptions;
 * it has no write operations.
 */
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using LANREDOR;
using System.Reflection;

namespace TELRERA.VEICULO
{
    public class Categoria : DataBase
    {
        #region SELECT'S

        /// <summary>
        /// Yields null when select returns null or an exception is logged, and an empty list for an
        /// empty table. Otherwise it returns all categories sorted by description.
        /// </summary>
        public List<LANREDOR.Categoria> getAllCategorias()
        {
            List<LANREDOR.Categoria> ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT categoria_codigo";
                SQL += " ,categoria_descricao";
                SQL += " FROM tblDORROVO_Categoria";
                SQL += " ORDER BY categoria_descricao";
                ds = select(SQL);

                if (ds == null)
                    return ret;

                ret = new List<LANREDOR.Categoria>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    LANREDOR.Categoria temp = new LANREDOR.Categoria();
                    temp.categoria_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["categoria_codigo"]);
                    temp.categoria_descricao = ds.Tables["TBL"].Rows[i]["categoria_descricao"].ToString().ToUpper();
                    ret.Add(temp);
                }
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Categoria).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Errors never surface as exceptions or null. A null DataSet, a missing row (Rows[0]
        /// throws) or a conversion failure each return a fresh Categoria with codigoResultado -2014
        /// and the exception message, after logging.
        /// </summary>
        public LANREDOR.Categoria getCategoriaByCodigo(long codigo)
        {
            LANREDOR.Categoria ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT categoria_codigo";
                SQL += " ,categoria_descricao";
                SQL += " FROM tblDORROVO_Categoria";
                SQL += " WHERE categoria_codigo = " + codigo;
                SQL += " ORDER BY categoria_descricao";
                ds = select(SQL);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA CATEGORIA DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                ret = new LANREDOR.Categoria();
                // Convert.ToInt64 throws on a DBNull code, and the catch handles that like any
                // other failure.
                ret.categoria_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["categoria_codigo"]);
                ret.categoria_descricao = ds.Tables["TBL"].Rows[0]["categoria_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                ret = new LANREDOR.Categoria();
                ret.codigoResultado = -2014;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Categoria).Namespace);
            }
            return ret;
        }
        #endregion
    }
}
