/*
 * Exposes the biometric operations of TELRERA.BIOMETRIA.Biometria and GALLEBEX.BiometriaFacial as
 * string-returning calls. JSON input becomes LANREDOR objects, the lower layer does the work, and
 * its result is turned back into JSON. Each method that uses the shared field builds a new
 * lower-layer object into it first. Every failure is caught and passed to Err.LogError with the
 * method name and this namespace. Most methods then return an empty string, SalvarVideoBiometria
 * returns a result object carrying code -1, and GetAllVideosBiometriaByUsuarioId returns null.
 */
using System;
using TELRERA.BIOMETRIA;
using Convert = ECVMAXWS_UTIL.JSON.Convert;
using Newtonsoft.Json;
using ECVMAXWS_UTIL.ERROR;
using System.Reflection;

namespace SELSATOR.BIOMETRIA
{
  public class Biometria
  {
    /// <summary>
    /// Reassigned at the start of every method except ValidarBiometriaFacial, so it only holds the
    /// instance from the latest such call; nothing reads it between calls.
    /// </summary>
    TELRERA.BIOMETRIA.Biometria objBiometria = null;

    public string getCountBiometriaByidUsuario(Int64 idUsuario)
    {
      string retorno = "";
      Int64 count = 0;
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        count = objBiometria.getCountBiometriaByidUsuario(idUsuario);
        retorno = Convert.toJson(count);
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }
      return retorno;
    }

    public string salvarConfiguracaoBiometria(string json)
    {
      string retorno = "";
      bool jsonconvert = true;
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        // The JSON is read into a LANREDOR.ConfiguracaoBiometria before saving; a parse failure
        // lands in the catch and gives an empty string rather than a serialized false.
        jsonconvert = objBiometria.salvarConfiguracaoBiometria(Convert.toObject<LANREDOR.ConfiguracaoBiometria>(json));
        retorno = Convert.toJson(jsonconvert);
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }
      return retorno;
    }

    public string buscarConfiguracaoBiometria(Int64 empresa_id)
    {
      string retorno = "";
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        retorno = Convert.toJson(objBiometria.buscarConfiguracaoBiometria(empresa_id));
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }
      return retorno;
    }

    public string salvarBiometriaUsuario(string json)
    {
      string retorno = "";
      LANREDOR.BiometriaUsuario jsonconvert = null;
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        // The BiometriaUsuario returned by the lower layer, not the parsed input, is what gets
        // serialized back.
        jsonconvert = objBiometria.salvarBiometriaUsuario(Convert.toObject<LANREDOR.BiometriaUsuario>(json));
        retorno = Convert.toJson(jsonconvert);
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }
      return retorno;
    }

    public string GetAllDigitaisByIdUsuario(Int64 usuario_id)
    {
      string retorno = "";
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        retorno = Convert.toJson(objBiometria.GetAllDigitaisByIdUsuario(usuario_id));
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }
      return retorno;
    }

    public string ValidarBiometriaFacial(Int64 empresa_id, string base64)
    {
      string retorno = "";
      try
      {
        // Input that is not valid Base64 makes FromBase64String throw a FormatException, which
        // ends in the catch with an empty result.
        byte[] foto = System.Convert.FromBase64String(base64);

        GALLEBEX.BiometriaFacial objBiometriaFacial = new GALLEBEX.BiometriaFacial();
        // The same photo bytes go first to IniciarBiometria with the company id and then to
        // StartRecognization on the same instance; the recognition string is returned as is, with
        // no JSON conversion.
        objBiometriaFacial.IniciarBiometria(empresa_id, foto);
        retorno = objBiometriaFacial.StartRecognization(foto);
      }
      catch (Exception e)
      {
        retorno = "";
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }

      return retorno;
    }

    public string SalvarVideoBiometria(string json)
    {
      string retorno = "";
      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        retorno = Newtonsoft.Json.JsonConvert.SerializeObject(
          objBiometria.SalvarVideoBiometria(
            Newtonsoft.Json.JsonConvert.DeserializeObject<LANREDOR.VideoBiometria>(json)));
      }
      catch (Exception e)
      {
        // Unlike the methods above, a failure here still returns JSON: a new VideoBiometria with
        // codigoResultado -1 and the exception message in descricaoResultado.
        LANREDOR.VideoBiometria statusVideo = new LANREDOR.VideoBiometria();
        statusVideo.codigoResultado = -1;
        statusVideo.descricaoResultado = e.Message;

        retorno = Newtonsoft.Json.JsonConvert.SerializeObject(statusVideo);

        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }

      return retorno;
    }

    public string GetAllVideosBiometriaByUsuarioId(Int64 usuario_id)
    {
      string resultado = "";

      try
      {
        objBiometria = new TELRERA.BIOMETRIA.Biometria();
        resultado = JsonConvert.SerializeObject(objBiometria.GetAllVideosBiometriaByUsuarioId(usuario_id));
      }
      catch (Exception e)
      {
        // This method returns null on failure, not the empty string the other methods use.
        resultado = null;
        Err.LogError(e, MethodBase.GetCurrentMethod().Name, typeof(SELSATOR.BIOMETRIA.Biometria).Namespace);
      }

      return resultado;
    }
  }
}
