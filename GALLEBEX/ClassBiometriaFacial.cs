/*
 * Enrolls and recognizes faces with Emgu CV. CadastrarFace writes the incoming image bytes to a
 * temporary file, finds a face with a Haar cascade, crops it to a 100x100 grayscale image and
 * stores it through the TELRERA Usuario class. GetFacesList (also reached through
 * IniciarBiometria) loads every stored face for a company and trains an LBPH recognizer in which
 * each label is the position of that face in faceList. StartRecognization then runs ProcessFrame,
 * which detects faces in a new image and maps the predicted label back to a person's name. The
 * cascade and recognizer are instance fields, so GetFacesList must run before recognition on the
 * same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using ECVMAXWS_UTIL;
using ECVMAXWS_UTIL.ERROR;
using LANREDOR;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Face;
using Emgu.CV.Structure;
using Emgu.CV.Util;


namespace GALLEBEX
{
    public class BiometriaFacial
    {

        /// <summary>
        /// Created only when at least one stored face was loaded, and trained so that each label is
        /// an index into faceList.
        /// </summary>
        private Emgu.CV.Face.LBPHFaceRecognizer recognizer;
        private Emgu.CV.CascadeClassifier haarCascade;
        private Rectangle[] faces;

        private int sizeFace_w;
        private int sizeFace_h;

        private Image<Bgr, Byte> bgrFrame = null;
        private Image<Gray, Byte> detectedFace = null;
        /// <summary>
        /// Item i of faceList, imageList and labelList describe the same stored face.
        /// </summary>
        private List<FaceData> faceList = new List<FaceData>();
        private VectorOfMat imageList = new VectorOfMat();
        private VectorOfInt labelList = new VectorOfInt();
        private List<string> nameList = new List<string>();

        /// <summary>
        /// Holds the path of the last temporary file written by GetFileFromBitmap.
        /// </summary>
        private string filepethdasdd = "";

        #region METODOS 

        /// <summary>
        /// Copies the bytes unchanged into a new randomly named "send.jpg" file under PATHIMAGE and
        /// returns its path, or an empty string if anything fails; the caller deletes the file.
        /// </summary>
        private string GetFileFromBitmap(byte[] bytes)
        {
            string retorno = "";
            try
            {
                using (MemoryStream img = new MemoryStream(bytes))
                {
                    string filename = Path.GetRandomFileName();
                    var caminho = Path.Combine(ClsUtil.PATHIMAGE, filename + "send.jpg");
                    var file = new FileStream(caminho, FileMode.Create, FileAccess.Write);
                    img.WriteTo(file);
                    file.Close();
                    img.Close();
                    retorno = caminho;
                    filepethdasdd = caminho;
                }
            }
            catch (Exception ex)
            {
                retorno = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Returns null on failure, which GetFacesList treats as having no faces to load.
        /// </summary>
        private List<Usuario> GetPathBiometriaFacialByEmpresa(long empresa_id)
        {
            List<Usuario> retorno = new List<Usuario>();
            try
            {
                TELRERA.USUARIO.Usuario usuario = new TELRERA.USUARIO.Usuario();
                retorno = usuario.GetPathBiometriaFacialByEmpresa(empresa_id);
            }
            catch (Exception ex)
            {
                retorno = null;
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Predicts against detectedFace, which the caller has already cropped and resized. Because
        /// labels were pushed as 0, 1, 2…, a result label of 2 selects faceList[2]. If OpenCV
        /// returns -1 because the distance is above the threshold, the indexer throws and the
        /// method returns an empty string.
        /// </summary>
        private string FaceRecognition()
        {
            string retorno = "";
            try
            {
                if (imageList.Size != 0)
                {
                    Emgu.CV.Face.FaceRecognizer.PredictionResult result = recognizer.Predict(detectedFace);
                    retorno = faceList[result.Label].PersonName;
                }
                else
                {
                    // An empty training set is reported through the error log, and the caller
                    // receives an empty string.
                    throw new Exception("Lista de imagem de comparacao vazia");
                }
            }
            catch (Exception ex)
            {
                retorno = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
            return retorno;
        }

        #endregion

        public BiometriaFacial() { }

        public string StartRecognization(byte[] data)
        {
            string retorno = "";
            try
            {
                retorno = ProcessFrame(data);
            }
            catch (Exception ex)
            {
                retorno = "";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
            return retorno;
        }

        /// <summary>
        /// Only reloads the training data for the company; errors are logged and not rethrown.
        /// </summary>
        public void IniciarBiometria(long empresa_id, byte[] bitmap)
        {
            try
            {
                GetFacesList(empresa_id);
            }
            catch (Exception ex)
            {
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
        }

        /// <summary>
        /// Returns the strings "true" or "false". It gives "false" when no face is found, when
        /// saving fails or when any step throws.
        /// </summary>
        public string CadastrarFace(long usuario_id, byte[] bitmap)
        {
            string retorno = "true";
            string arquivo = "";
            try
            {
                arquivo = GetFileFromBitmap(bitmap);
                bgrFrame = new Image<Bgr, byte>(arquivo);

                Image<Gray, Byte> grayFrame = bgrFrame.Convert<Gray, Byte>();
                var PATH = ClsUtil.PATHCONFIG + "\\haarcascade_frontalface_default.xml";
                haarCascade = new CascadeClassifier(PATH);
                // Scale step 1.2, at least 10 neighbouring hits, and faces between 50 and 200
                // pixels; only the first detection is enrolled.
                faces = haarCascade.DetectMultiScale(grayFrame, 1.2, 10, new Size(50, 50), new Size(200, 200));
                if (faces.Length == 0)
                    throw new Exception("OPS! NENHUMA FACE DETECTADA");

                detectedFace = bgrFrame.Copy(faces[0]).Convert<Gray, byte>();

                string filename = Path.GetRandomFileName();
                var caminho = Path.Combine(ClsUtil.PATHIMAGE, filename + ".jpg");
                // 100x100 matches the size ProcessFrame gives to probe faces, so stored and probe
                // samples have the same dimensions.
                detectedFace = detectedFace.Resize(100, 100, Inter.Cubic);
                detectedFace.Save(caminho);

                TELRERA.USUARIO.Usuario usuario = new TELRERA.USUARIO.Usuario();
                if (!usuario.salvarBiometriaFacialUsuario(usuario_id, File.ReadAllBytes(caminho)))
                    retorno = "false";

                File.Delete(caminho);

            }
            catch (Exception ex)
            {
                retorno = "false";
                Err.LogError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name, typeof(BiometriaFacial).Namespace);
            }
            finally
            {
                // Removes the uploaded temporary file on every path whenever one was created.
                if (!string.IsNullOrEmpty(arquivo))
                    File.Delete(arquivo);
            }
            return retorno;
        }

        /// <summary>
        /// Rebuilds all training state from scratch; the lists are cleared first so that repeated
        /// calls do not mix in faces from an earlier load.
        /// </summary>
        public void GetFacesList(long empresa_id)
        {
            var PATH = ClsUtil.PATHCONFIG + "\\haarcascade_frontalface_default.xml";
            haarCascade = new CascadeClassifier(PATH);
            faceList.Clear();
            imageList.Clear();
            labelList.Clear();
            nameList.Clear();
            FaceData facedata = null;
            var listaBase = GetPathBiometriaFacialByEmpresa(empresa_id);
            if (listaBase == null) return;

            for (int i = 0; i < listaBase.Count; i++)
            {
                facedata = new FaceData();
                using (MemoryStream img = new MemoryStream(listaBase[i].usuario_face))
                {
                    string filename = Path.GetRandomFileName();
                    var caminho = Path.Combine(ClsUtil.PATHIMAGE, filename + ".jpg");
                    var file = new FileStream(caminho, FileMode.Create, FileAccess.Write);
                    img.WriteTo(file);
                    file.Close();
                    img.Close();
                    // Stored bytes go through a temporary file so that Emgu can decode them as a
                    // grayscale image.
                    facedata.FaceImage = new Image<Gray, byte>(caminho);
                    // Names are upper-cased here, so recognition results are always upper case.
                    facedata.PersonName = listaBase[i].usuario_nome.ToUpper();
                    faceList.Add(facedata);
                    File.Delete(caminho);
                }
            }

            int count = 0;
            foreach (FaceData faceData in faceList)
            {
                imageList.Push(faceData.FaceImage.Mat);
                nameList.Add(faceData.PersonName);
                // The label is the face's position, which is the value FaceRecognition uses to
                // index faceList.
                labelList.Push(new[] { count++ });
            }
            if (imageList.Size > 0)
            {
                // LBPH with radius 1, 8 neighbours, an 8x8 grid and a distance threshold of 100.
                // With no faces, training is skipped and FaceRecognition then rejects every probe
                // because imageList is empty.
                recognizer = new Emgu.CV.Face.LBPHFaceRecognizer(1, 8, 8, 8, 100);
                recognizer.Train(imageList, labelList);
            }
        }

        /// <summary>
        /// Recognizes every face detected in the frame, but only the result for the last face is
        /// kept; a frame with no detected faces yields an empty string. A failure while decoding
        /// the file is not caught here and reaches StartRecognization instead.
        /// </summary>
        private string ProcessFrame(byte[] data)
        {
            string retorno = "";
            string arquivo = GetFileFromBitmap(data);
            bgrFrame = new Image<Bgr, byte>(arquivo);

            if (bgrFrame != null)
            {
                try
                {
                    Image<Gray, Byte> grayFrame = bgrFrame.Convert<Gray, Byte>();
                    // Uses the same detection parameters as enrollment, so probe crops fall in the
                    // same size range as stored faces.
                    Rectangle[] frameFaces = haarCascade.DetectMultiScale(grayFrame, 1.2, 10, new Size(50, 50), new Size(200, 200));

                    foreach (var face in frameFaces)
                    {
                        bgrFrame.Draw(face, new Bgr(255, 255, 0), 2);
                        detectedFace = bgrFrame.Copy(face).Convert<Gray, byte>();
                        detectedFace = detectedFace.Resize(100, 100, Inter.Cubic);
                        retorno = FaceRecognition();
                    }
                }
                catch (Exception)
                {
                    retorno = "";
                }
                finally
                {
                    // Deletes the uploaded temporary file whether detection succeeded or threw.
                    File.Delete(arquivo);
                }
            }
            return retorno;
        }

    }

    /// <summary>
    /// Pairs a person's upper-cased name with their stored grayscale face image while the training
    /// set is built.
    /// </summary>
    internal class FaceData
    {
        public string PersonName { get; set; }
        public Image<Gray, byte> FaceImage { get; set; }
        public DateTime CreateDate { get; set; }
    }

}
