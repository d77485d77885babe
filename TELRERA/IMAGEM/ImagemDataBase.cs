/*
 * Looks up one image row by inspection id and image type and maps it to an ImagemVistoria. Any
 * failure returns an ImagemVistoria with codigoResultado -1 and the exception message in
 * descricaoResultado, instead of throwing.
 */
using LANREDOR;
using ECVMAXWS_UTIL;
using System;
using System.Data;

namespace TELRERA.IMAGEM
{
    public class Imagem : DataBase
    {
        public ImagemVistoria GetImagemDetran(long vistoria_id, string imagemVistoria_tipo)
        {
            ImagemVistoria imagemVistoria = null;
            string sql = "";
            DataSet D;
            try
            {
                sql  = "SELECT imagemVistoria_id";
                // The id column is returned under the name vistoriaSISCSV_id, so the mapped object
                // receives it under that name.
                sql += " ,vistoriaTO_id AS vistoriaSISCSV_id";
                sql += " ,imagemVistoria_tipo";
                sql += " ,imagemVistoria_md5";
                sql += " ,imagemVistoria_imagem";
                sql += " ,imagemVistoria_latitude";
                sql += " ,imagemVistoria_longitude";
                sql += " FROM tblECVMAX_ImagemVistoriaTO";
                sql += " WHERE vistoriaTO_id = " + vistoria_id.ToString();
                // The type is upper-cased and trimmed before matching, and single quotes are
                // doubled so it stays one SQL literal: " lacre " becomes 'LACRE'.
                sql += " AND imagemVistoria_tipo = '" + imagemVistoria_tipo.ToUpper().Trim().Replace("'", "''") + "'";
                D = select(sql);
                if (D == null)
                {
                    throw new Exception("Nenhum registro encontrado para os parâmetros informados.");
                }
                // Only the first matching row is mapped.
                imagemVistoria = ClsUtil.ToObject<ImagemVistoria>(D.Tables["TBL"].Rows[0]);
            }
            catch (Exception e)
            {
                if (imagemVistoria == null)
                {
                    imagemVistoria = new ImagemVistoria();
                }
                imagemVistoria.codigoResultado = -1;
                imagemVistoria.descricaoResultado = e.Message;
            }

            return imagemVistoria;
        }
    }
}
