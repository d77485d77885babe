/*
 * Reads every row of tblECVMAX_Projeto, ordered by projeto_uf, and maps each one to a
 * LANREDOR.Projeto through ClsUtil.ToObject. Any failure is logged and yields null.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using System;
using System.Collections.Generic;
using System.Data;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.PROJETO
{
    public class Projeto: DataBase
    {
        public List<LANREDOR.Projeto> GetAllProjetos()
        {
            List<LANREDOR.Projeto> projetos = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT projeto_id";
                SQL += " ,projeto_descricao";
                SQL += " ,projeto_uf";
                SQL += " FROM tblECVMAX_Projeto";
                SQL += " ORDER BY projeto_uf";

                ds = select(SQL);
                if (ds == null) throw new Exception("NENHUM PROJETO ENCONTRADO NO SERVIDOR.");

                projetos = new List<LANREDOR.Projeto>();
                for (int x = 0; x < ds.Tables["TBL"].Rows.Count; x++)
                {
                    projetos.Add(ClsUtil.ToObject<LANREDOR.Projeto>(ds.Tables["TBL"].Rows[x]));
                }
            }
            catch (Exception ex)
            {
                // A failure partway through the loop discards the rows already mapped. Null marks
                // failure, while a DataSet whose TBL table has no rows gives an empty list.
                projetos = null;
                Err.LogError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name, typeof(Projeto).Namespace);
            }
            return projetos;
        }
    }
}
