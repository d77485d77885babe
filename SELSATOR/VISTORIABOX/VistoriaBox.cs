/*
 * Handles inspection-box operations for JSON callers: requesting an inspection id for a box
 * number, updating a box, saving a list of box images, and listing inspections available to a
 * company. Every method builds a new data-layer object and returns JSON text from the data layer's
 * result. On any failure it logs the error and returns a fixed string: "0", "false" or an empty
 * string.
 */
using LANREDOR;
using ECVMAXWS_UTIL.ERROR;
using System;
using System.Collections.Generic;

namespace SELSATOR.VISTORIABOX
{
    public class VistoriaBox
    {
        /// <summary>
        /// Used by the request, update and image-save calls; each of them replaces it.
        /// </summary>
        private TELRERA.VISTORIABOX.VistoriaBox objVistoriaBox;
        /// <summary>
        /// Used only by getAllVistoriaDisponiveis.
        /// </summary>
        private TELRERA.IMAGENS.Imagens objImagens;

        //vistoria box em uso
        public string RequisitarIDVistoriaBox(long idEmpresa, int numeroBox)
        {
            // "0" is the failure value; on success the result is the JSON form of whatever
            // RequisitaIdVistoria returns for the company and box number.
            string retorno = "0";
            try
            {
                objVistoriaBox = new TELRERA.VISTORIABOX.VistoriaBox();
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objVistoriaBox.RequisitaIdVistoria(idEmpresa, numeroBox));
            }
            catch (Exception e) { retorno = "0"; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace); }
            return retorno;
        }

        public string AtualizarVistoriaBox(string json)
        {
            // The string "true" is always replaced, either by the JSON of the data layer's answer
            // or by "false" on error.
            string retorno = "true";
            try
            {
                objVistoriaBox = new TELRERA.VISTORIABOX.VistoriaBox();
                // The payload must parse as a LANREDOR.VistoriaBox; a parse failure is caught and
                // yields "false".
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objVistoriaBox.AtualizarVistoriaBox(ECVMAXWS_UTIL.JSON.Convert.toObject<LANREDOR.VistoriaBox>(json)));
            }
            catch (Exception e) { retorno = "false"; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace); }
            return retorno;
        }

        public string SalvarImagemVistoriaBox(string json)
        {
            string retorno = "true";
            try
            {
                objVistoriaBox = new TELRERA.VISTORIABOX.VistoriaBox();
                // The payload must be a JSON array of ImagemVistoriaBox, and the whole list is
                // handed to the data layer in one call.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objVistoriaBox.SalvarImagemVistoriaBox(ECVMAXWS_UTIL.JSON.Convert.toObject<List<LANREDOR.ImagemVistoriaBox>>(json)));
            }
            catch (Exception e) { retorno = "false"; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace); }
            return retorno;
        }

        public string getAllVistoriaDisponiveis(long idEmpresa)
        {
            string retorno = "";
            try
            {
                objImagens = new TELRERA.IMAGENS.Imagens();
                // The available inspections come from the images data layer, not the box one;
                // errors give an empty string.
                retorno = ECVMAXWS_UTIL.JSON.Convert.toJson(objImagens.getAllVistoriaDisponiveis(idEmpresa));
            }
            catch (Exception e) { retorno = ""; Err.LogError(e, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(VistoriaBox).Namespace); }
            return retorno;
        }

    }
}
