/*
 * Maintains the stored list of allowed locations. It lists the active ones in address order,
 * inserts a new one as active, and deactivates one by id. No row is deleted here: deactivation
 * sets localPermitido_ativo to 0, and the listing filters on 1, so deactivated rows leave the list
 * but stay in the table. Each method logs its exceptions and signals failure by returning null or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.LOCAISPERMITIDOS
{
    /// <summary>
    /// LOCAIS ONDE A VISTORIA MOVEL E PERMITIDA
    /// </summary>
    public class LocaisPermitidos : DataBase
    {
        public List<LANREDOR.LocaisPermitidos> GetAllLocaisPermitidos()
        {
            List<LANREDOR.LocaisPermitidos> locais = null;
            string sql = "";
            DataSet ds = null;

            try
            {
                sql = "SELECT localPermitido_id";
                sql += " , localPermitido_endereco";
                sql += " , localPermitido_latitude";
                sql += " , localPermitido_longitude";
                sql += " , localPermitido_ativo";
                sql += " , localPermitido_dataCadastro";
                sql += " FROM tblECVMAX_LocaisPermitidos";
                sql += " WHERE localPermitido_ativo = 1";
                sql += " ORDER BY localPermitido_endereco";

                // select comes from DataBase. This code treats a null result as "nothing found"
                // and reads the rows from the result's table named TBL.
                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM LOCAL PERMITIDO ENCONTRADO NO DATA CENTER.");

                locais = ClsUtil.DataTableToList<LANREDOR.LocaisPermitidos>(ds.Tables["TBL"]);
            }
            catch (Exception ex)
            {
                // Any failure, including nothing found, gives callers null instead of an empty
                // list.
                locais = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }

            return locais;
        }

        public LANREDOR.LocaisPermitidos SalvarLocalPermitido(LANREDOR.LocaisPermitidos localPermitido)
        {
            string sql = "";
            long id = 0;

            try
            {
                sql = "INSERT INTO tblECVMAX_LocaisPermitidos";
                sql += " (localPermitido_endereco";
                sql += " , localPermitido_latitude";
                sql += " , localPermitido_longitude";
                sql += " , localPermitido_ativo";
                sql += " , localPermitido_dataCadastro)";
                sql += " VALUES(?,?,?,?,?);";
                // The batch returns @@IDENTITY as its scalar, so ExecuteScalar yields the new
                // localPermitido_id.
                sql += " SELECT @@IDENTITY AS 'Identity';";

                openConnection();

                CM = new OleDbCommand(sql, CN);
                CM.Parameters.Add("localPermitido_endereco", OleDbType.VarChar, 300).Value = localPermitido.localPermitido_endereco;
                CM.Parameters.Add("localPermitido_latitude", OleDbType.VarChar, 50).Value = localPermitido.localPermitido_latitude;
                CM.Parameters.Add("localPermitido_longitude", OleDbType.VarChar, 50).Value = localPermitido.localPermitido_longitude;
                // New locations are always stored as active, whatever the caller set in
                // localPermitido_ativo. The object is updated to match after the insert succeeds.
                CM.Parameters.Add("localPermitido_ativo", OleDbType.Boolean).Value = true;
                CM.Parameters.Add("localPermitido_dataCadastro", OleDbType.Date).Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                id = Convert.ToInt64(CM.ExecuteScalar());
                // An id of zero is treated as a failed insert.
                if (id == 0)
                    throw new Exception("OPS! NÃO FOI POSSÍVEL SALVAR O LOCAL PERMITIDO NO DATA CENTER.");

                localPermitido.localPermitido_id = id;
                localPermitido.localPermitido_ativo = true;
            }
            catch (Exception ex)
            {
                // On failure, null is returned instead of the input object.
                localPermitido = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return localPermitido;
        }

        public bool DesativarLocalPermitido(long localPermitido_id)
        {
            string sql = "";
            bool ok = true;

            try
            {
                // The id is written into the text as a number. Only the active flag changes, so
                // the row remains for history.
                sql = "UPDATE tblECVMAX_LocaisPermitidos SET localPermitido_ativo = 0 WHERE localPermitido_id = " + localPermitido_id.ToString();

                openConnection();
                CM = new OleDbCommand(sql, CN);

                // Zero rows affected means the id did not exist, which the catch turns into a
                // false return.
                if (CM.ExecuteNonQuery() == 0)
                    throw new Exception("OPS! LOCAL PERMITIDO NÃO ENCONTRADO NO DATA CENTER.");
            }
            catch (Exception ex)
            {
                ok = false;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(LocaisPermitidos).Namespace);
            }
            finally
            {
                closeConnection();
            }

            return ok;
        }
    }
}
