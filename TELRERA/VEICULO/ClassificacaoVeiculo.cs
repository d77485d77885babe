/*
 * Looks up vehicle classifications in tblDORROVO_ClassificacaoVeiculo in three ways: as a full
 * list, by code, or through a vehicle type's code joined from tblDORROVO_TipoVeiculo. It also
 * lists the rows of tblDORROVO_ClassificacaoAplicavel, which link a classification code to
 * inspection group and item codes. Results come from the "TBL" table of the DataSet returned by
 * the inherited select. Two of the readers hand each row to ClsUtil.ToObject instead of copying
 * columns by hand. Failures show up as a null list or as a result object carrying a negative
 * codigoResultado.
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
    public class Classificacao : DataBase
    {
        #region SELECT'S
        /// <summary>
        /// Null when select returns null or a row fails to convert, and an empty list for an empty
        /// table.
        /// </summary>
        public List<ClassificacaoVeiculo> getAllClassificacoes()
        {
            List<ClassificacaoVeiculo> ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT classificacaoVeiculo_codigo";
                SQL += " , classificacaoVeiculo_descricao";
                SQL += " FROM tblDORROVO_ClassificacaoVeiculo";
                SQL += " ORDER BY classificacaoVeiculo_descricao";
                ds = select(SQL);

                if (ds == null)
                    return ret;

                ret = new List<ClassificacaoVeiculo>();
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count; i++)
                {
                    ClassificacaoVeiculo temp = new ClassificacaoVeiculo();
                    temp.classificacaoVeiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[i]["classificacaoVeiculo_codigo"]);
                    temp.classificacaoVeiculo_descricao = ds.Tables["TBL"].Rows[i]["classificacaoVeiculo_descricao"].ToString().ToUpper();
                    ret.Add(temp);
                }
            }
            catch (Exception e)
            {
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// On any failure, including no matching row, it logs and returns a new object with
        /// codigoResultado -2016 and the exception message.
        /// </summary>
        public ClassificacaoVeiculo getClassificacaoByCodigo(long codigo)
        {
            ClassificacaoVeiculo ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                SQL = "SELECT classificacaoVeiculo_codigo";
                SQL += " , classificacaoVeiculo_descricao";
                SQL += " FROM tblDORROVO_ClassificacaoVeiculo";
                SQL += " WHERE classificacaoVeiculo_codigo = " + codigo;
                SQL += " ORDER BY classificacaoVeiculo_descricao";
                ds = select(SQL);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA CLASSIFICACAO DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                ret = new ClassificacaoVeiculo();
                ret.classificacaoVeiculo_codigo = Convert.ToInt64(ds.Tables["TBL"].Rows[0]["classificacaoVeiculo_codigo"]);
                ret.classificacaoVeiculo_descricao = ds.Tables["TBL"].Rows[0]["classificacaoVeiculo_descricao"].ToString().ToUpper();
            }
            catch (Exception e)
            {
                ret = new ClassificacaoVeiculo();
                ret.codigoResultado = -2016;
                ret.descricaoResultado = e.Message;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Unlike getAllClassificacoes, a null DataSet is turned into an exception here, but in
        /// both cases the caller receives null. The rows come back in no set order.
        /// </summary>
        public List<ClassificacaoAplicavel> getAllClassificacaoAplicavel()
        {
            List<ClassificacaoAplicavel> ret = null;
            string SQL = "";
            try
            {
                SQL = "SELECT classificacaoAplicavel_id";
                SQL += " ,classificacaoVeiculo_codigo";
                SQL += " ,grupoItensVistoria_codigo";
                SQL += " ,itensVistoria_codigo";
                SQL += " FROM tblDORROVO_ClassificacaoAplicavel";

                DataSet ds = select(SQL);
                if (ds == null)
                    throw new Exception("OCORREU UM PROBLEMA AO LISTAR CLASSIFICACOES APLCIAVEIS.");

                ret = new List<ClassificacaoAplicavel>();
                for (int index = 0; index < ds.Tables["TBL"].Rows.Count; index++)
                    ret.Add(ClsUtil.ToObject<ClassificacaoAplicavel>(ds.Tables["TBL"].Rows[index]));

            }
            catch (Exception e)
            {
                ret = null;
                Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(Classificacao).Namespace);
            }
            return ret;
        }

        /// <summary>
        /// Resolves a vehicle type code to its classification through the inner join. For example,
        /// a type whose classificacaoVeiculo_codigo is 3 yields classification 3, while a type with
        /// no matching classification gives no row and ends in the catch.
        /// </summary>
        public ClassificacaoVeiculo GetClassificacaoByTipoVeiculoID(long tipoVeiculo_codigo)
        {
            ClassificacaoVeiculo ret = null;
            string SQL = "";
            DataSet ds = null;
            try
            {
                // classificacaoVeiculo_id is selected here as well, unlike the other queries in
                // this class.
                SQL = "SELECT tblDORROVO_ClassificacaoVeiculo.classificacaoVeiculo_id";
                SQL += ", tblDORROVO_ClassificacaoVeiculo.classificacaoVeiculo_codigo";
                SQL += ", tblDORROVO_ClassificacaoVeiculo.classificacaoVeiculo_descricao";
                SQL += " FROM tblDORROVO_TipoVeiculo ";
                SQL += " INNER JOIN tblDORROVO_ClassificacaoVeiculo ON tblDORROVO_TipoVeiculo.classificacaoVeiculo_codigo = tblDORROVO_ClassificacaoVeiculo.classificacaoVeiculo_codigo";
                SQL += " WHERE tblDORROVO_TipoVeiculo.tipoveiculo_codigo = " + tipoVeiculo_codigo;

                ds = select(SQL);

                if (ds == null)
                    throw new Exception("OPS! NENHUMA CLASSIFICACAO DE VEÍCULO ENCONTRADA PARA O CÓDIGO INFORMADO.");

                ret = ClsUtil.ToObject<ClassificacaoVeiculo>(ds.Tables["TBL"].Rows[0]);
            }
            catch (Exception e)
            {
                // This catch does not call Err.LogError and marks failures with codigoResultado
                // -1, so callers see the cause only in descricaoResultado.
                ret = new ClassificacaoVeiculo();
                ret.codigoResultado = -1;
                ret.descricaoResultado = e.Message;
            }
            return ret;
        }
        #endregion
    }
}
