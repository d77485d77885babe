/*
 * Reads one user type by id from tblECVMAX_TipoUsuario and maps the first row of "TBL" to
 * TipoUsuarioWeb. A null DataSet, an empty table or any other exception is logged and yields null.
 */
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Data;
using System.Reflection;

namespace TELRERA.WEB.TIPOUSUARIO
{
    public class TipoUsuario : DataBase
    {
        public LANREDOR.TipoUsuarioWeb GetTiposUsuarioById(long tipoUsuario_id)
        {
            string sql = "";
            DataSet ds = null;
            LANREDOR.TipoUsuarioWeb tipoUsuario = null;

            try
            {
                sql = "SELECT tipoUsuario_id";
                sql = sql + " ,tipoUsuario_descricao";
                sql = sql + " FROM tblECVMAX_TipoUsuario";
                // The id is a long, so it is appended as a number literal.
                sql = sql + " WHERE tipoUsuario_id = " + tipoUsuario_id;

                ds = select(sql);

                if (ds == null)
                    throw new Exception("NENHUM TIPO DE USUÁRIO ENCONTRADO PARA O ID INFORMADO.");

                tipoUsuario = ClsUtil.ToObject<LANREDOR.TipoUsuarioWeb>(ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception ex)
            {
                // Callers must check for null; no error object with a result code is returned
                // here.
                tipoUsuario = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(TipoUsuario).Namespace);
            }

            return tipoUsuario;
        }
    }
}
