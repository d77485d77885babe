using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;

namespace TELRERA.RELATORIO
{
    /// <summary>
    /// VIDEOS E IMAGENS DOS LAUDOS (TO E SISCSV) PARA CONSULTA NA WEB
    /// </summary>
    public class VideoVistoria : DataBase
    {
        /// <summary>
        /// LAUDOS TO E SISCSV DOS FILTROS, PARA ESCOLHER O LAUDO CUJOS VIDEOS E IMAGENS SERAO VISTOS
        /// </summary>
        public List<RelatorioLaudoTO> GetRelatorioVideoVistoria(Filtros filtros)
        {
            // Null means either nothing was found or an error occurred. The empty case is thrown
            // below, so callers never receive an empty list.
            List<RelatorioLaudoTO> lista = null;

            try
            {
                lista = new List<RelatorioLaudoTO>();

                // TO laudos are added before SISCSV laudos, and each source keeps its own order.
                List<RelatorioLaudoTO> laudosTO = new LaudoTO().GetRelatorioLaudoTO(filtros);
                if (laudosTO != null)
                    lista.AddRange(laudosTO);

                List<RelatorioLaudoTO> laudosSISCSV = new LaudoSisCSV().GetRelatorioLaudoSisCSV(filtros);
                if (laudosSISCSV != null)
                    lista.AddRange(laudosSISCSV);

                // An empty result is turned into an exception so that it is logged and reported as
                // null, the same as a failure.
                if (lista.Count == 0)
                    throw new Exception("OPS! NENHUM LAUDO ENCONTRADO PARA OS FILTROS INFORMADOS.");
            }
            catch (Exception ex)
            {
                lista = null;
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }

            return lista;
        }

        /// <summary>
        /// CAMINHO DO VIDEO 360 GRAVADO COM O LAUDO
        /// </summary>
        public string GetVideo360ByLaudoId(long laudo_id)
        {
            string retorno = "";
            string sql = "";
            DataSet ds = null;

            try
            {
                // The same id is searched in both laudo tables, so UNION ALL can return one row
                // from each.
                sql = "SELECT laudoSISCSV_video AS video FROM tblECVMAX_LaudoSISCSV WHERE laudoSISCSV_id = " + laudo_id;
                sql += " UNION ALL";
                sql += " SELECT laudoTO_video AS video FROM tblDORROVO_LaudoTO WHERE laudoTO_id = " + laudo_id;

                ds = select(sql);
                if (ds == null)
                    throw new Exception("OPS! NENHUM VIDEO 360 ENCONTRADO PARA O LAUDO INFORMADO.");

                // Stops at the first row with a non-empty video. A DBNull value converts to "", so
                // a row without a video is skipped in favour of the next.
                for (int i = 0; i < ds.Tables["TBL"].Rows.Count && retorno == ""; i++)
                    retorno = ds.Tables["TBL"].Rows[i]["video"].ToString();
            }
            catch (Exception ex)
            {
                retorno = "";
                Err.LogError(ex, MethodBase.GetCurrentMethod().Name, typeof(VideoVistoria).Namespace);
            }

            return retorno;
        }

        /// <summary>
        /// IMAGENS DO LAUDO; tipo E O tipoLaudo_id DO LAUDO (1 SISCSV, OS DEMAIS GRAVAM COMO LAUDO TO)
        /// </summary>
        public List<ImagemVistoria> GetImagensByLaudoId(long laudo_id, int tipo)
        {
            TELRERA.IMAGENS.Imagens imagens = new TELRERA.IMAGENS.Imagens();

            // Only tipo 1 reads SISCSV images. Every other value, including 0 and negatives, reads
            // the TO images.
            if (tipo == 1)
                return imagens.getImagensByIdLaudoSISCSV(laudo_id);

            return imagens.getImagensByIdLaudoTO(laudo_id);
        }
    }
}
