using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // Biometria facial, pelos metodos do servico: a face de um usuario cadastrada de uma foto
    // (deteccao Haar, recorte 100x100) e reconhecida (LBPH) numa copia alterada da foto. As fotos sao as do
    // scikit-image do Debian (python3-skimage): astronaut.png e os rostos de lfw_subset.npy (outras pessoas).
    public class BiometriaFacialTests
    {
        /// <summary>
        /// the Debian scikit-image data directory; these tests need that package installed at this
        /// path.
        /// </summary>
        const string Dados = "/usr/lib/python3/dist-packages/skimage/data/";

        // a imagem em JPEG, em base64, desenhada numa tela de largura x altura, na posicao e tamanho dados
        static string Base64(Image imagem, int largura, int altura, Rectangle destino)
        {
            using (var tela = new Bitmap(largura, altura))
            using (var g = Graphics.FromImage(tela))
            using (var ms = new MemoryStream())
            {
                // gray fills whatever the drawn image leaves uncovered, such as the margin left by
                // an offset.
                g.Clear(Color.Gray);
                g.DrawImage(imagem, destino);
                tela.Save(ms, ImageFormat.Jpeg);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// drawn at 512 * escala square on a canvas of the same size, moved by x,y. With (12, 8,
        /// 1.2) both are 614 (614.4 truncated), so the right 12 and bottom 8 pixels fall off the
        /// canvas.
        /// </summary>
        static string Astronauta(int x, int y, double escala)
        {
            using (var foto = new Bitmap(Dados + "astronaut.png"))
                return Base64(foto, (int)(512 * escala), (int)(512 * escala), new Rectangle(x, y, (int)(512 * escala), (int)(512 * escala)));
        }

        // o rosto n de lfw_subset.npy (25x25 em float64, 0 a 1) desenhado numa tela: a foto (300x300, o rosto
        // ampliado a 150x150 no meio) ou o recorte 100x100 da face, como CadastrarBiometriaFacial o guarda
        static string OutraPessoa(int n, bool recorte = false)
        {
            byte[] npy = File.ReadAllBytes(Dados + "lfw_subset.npy");
            // a .npy file has a 10-byte preamble whose bytes 8-9 hold the header length, and the
            // data follow the header. One face is 625 doubles of 8 bytes, so face 1 starts 5000
            // bytes after face 0.
            int inicio = 10 + BitConverter.ToUInt16(npy, 8) + n * 625 * 8;
            using (var rosto = new Bitmap(25, 25))
            {
                for (int i = 0; i < 625; i++)
                {
                    // values from 0 to 1 become gray levels 0 to 255; 0.5 gives 127.5, which
                    // rounds to even, so 128.
                    int v = (int)Math.Round(BitConverter.ToDouble(npy, inicio + i * 8) * 255);
                    // row-major: i = 30 is column 5 of row 1.
                    rosto.SetPixel(i % 25, i / 25, Color.FromArgb(v, v, v));
                }
                return recorte ? Base64(rosto, 100, 100, new Rectangle(0, 0, 100, 100)) : Base64(rosto, 300, 300, new Rectangle(75, 75, 150, 150));
            }
        }

        static string SemFace()
        {
            using (var foto = new Bitmap(Dados + "coffee.png"))
                return Base64(foto, foto.Width, foto.Height, new Rectangle(0, 0, foto.Width, foto.Height));
        }

        static long Usuario(CYTELIX.wsecvmax ws, long empresa_id, string nome)
        {
            // the cpf and the login follow the clock so calls don't repeat each other; the value
            // stays below 10^11, so at most 11 digits.
            long cpf = DateTime.Now.Ticks % 100000000000;
            return (long)JObject.Parse(ws.salvarDadosUsuario("{\"empresa_id\":" + empresa_id + ",\"tipoUsuario_id\":2,\"grupoUsuario_id\":1,\"usuario_cpf\":" + cpf +
                ",\"usuario_nome\":\"" + nome + "\",\"usuario_login\":\"f" + cpf + "\",\"usuario_senha\":\"s\",\"usuario_ativo\":true}"))["usuario_id"];
        }

        static long Empresa(CYTELIX.wsecvmax ws)
        {
            // below 10^14, so at most 14 digits.
            long cnpj = DateTime.Now.Ticks % 100000000000000;
            return (long)JObject.Parse(ws.salvarDadosEmpresa("{\"empresa_cnpj\":" + cnpj + ",\"empresa_razao\":\"ECV FACES\",\"empresa_projeto\":\"TO\",\"empresa_ativa\":true}"))["empresa_id"];
        }

        /// <summary>
        /// the face is registered from the plain photo and recognised in a shifted, enlarged copy.
        /// Names come back upper-cased, and no match or no face gives "".
        /// </summary>
        [Fact]
        public void FaceCadastradaReconhecida()
        {
            var ws = TestService.Novo();
            long empresa_id = Empresa(ws);
            long astronauta = Usuario(ws, empresa_id, "Astronauta");

            Assert.Equal("true", ws.CadastrarBiometriaFacial(astronauta, Astronauta(0, 0, 1)));
            Assert.Equal("ASTRONAUTA", ws.ValidarBiometriaFacial(empresa_id, Astronauta(12, 8, 1.2)));
            Assert.Equal("", ws.ValidarBiometriaFacial(empresa_id, OutraPessoa(0)));
            Assert.Equal("", ws.ValidarBiometriaFacial(empresa_id, SemFace()));

            long outra = Usuario(ws, empresa_id, "Outra Pessoa");
            // saved already cropped to 100x100, as CadastrarBiometriaFacial would store it,
            // without detection.
            Assert.Equal("true", ws.SalvarBiometriaFacialUsuario(outra, OutraPessoa(0, true)));
            Assert.Equal("OUTRA PESSOA", ws.ValidarBiometriaFacial(empresa_id, OutraPessoa(0)));
            // with a second face registered, the astronaut is still told apart, here shrunk to
            // 0.8.
            Assert.Equal("ASTRONAUTA", ws.ValidarBiometriaFacial(empresa_id, Astronauta(0, 0, 0.8)));
        }

        // foto sem rosto nao cadastra; empresa sem faces cadastradas nao reconhece ninguem
        [Fact]
        public void SemFaceNaFotoOuNaEmpresa()
        {
            var ws = TestService.Novo();
            long empresa_id = Empresa(ws);
            long usuario_id = Usuario(ws, empresa_id, "Sem Face");

            Assert.Equal("false", ws.CadastrarBiometriaFacial(usuario_id, SemFace()));
            Assert.Equal("", ws.ValidarBiometriaFacial(empresa_id, Astronauta(0, 0, 1)));
        }
    }
}
