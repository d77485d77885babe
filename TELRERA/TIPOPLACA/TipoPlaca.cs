/*
 * Loads every row of tblECVMAX_TipoPlacaInutilizada through the select helper of the DataBase base
 * class. Each row of the "TBL" table becomes a TipoPlacaInutilizada through ClsUtil.ToObject, in
 * the order the database returns them.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace TELRERA.TIPOPLACA
{
    public class TipoPlaca : DataBase
    {

        #region GETs
        public List<TipoPlacaInutilizada> GetAllTipoPlacaInutilizada()
        {
            List<TipoPlacaInutilizada> result = null;
            string SQL = "";
            try
            {
                SQL = "SELECT tipoPlacaInutulizada_id";
                SQL += " ,tipoPlacaInutulizada_codigo";
                SQL += " ,tipoPlacaInutulizada_descricao";
                SQL += " FROM tblECVMAX_TipoPlacaInutilizada";


                DataSet DS = select(SQL);
                if (DS == null) throw new Exception("OPS! OCORREU UM PROBLEMA AO BUSCAR TIPO PLACA INUTILIZADA.");
                result = new List<TipoPlacaInutilizada>();

                for (int i = 0; i < DS.Tables["TBL"].Rows.Count; i++)
                {
                    result.Add(ECVMAXWS_UTIL.ClsUtil.ToObject<TipoPlacaInutilizada>(DS.Tables["TBL"].Rows[i]));
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the method name and namespace and the method returns
                // null, so null means an error and an empty list means the table has no rows.
                result = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(TipoPlaca).Namespace);
            }
            return result;

        }
        #endregion
    }
}
