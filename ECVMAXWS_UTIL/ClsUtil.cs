/*
 * Shared helpers for server folders, row-to-entity mapping, CPF/CNPJ masks, CPF validation, plate
 * conversion and image resizing. The folder properties build paths under the application base
 * directory and create the folder on every read. ToObject maps a single row, and DataTableToList
 * applies it to every row of a table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ECVMAXWS_UTIL
{
    /// <summary>
    /// UTILITARIOS COMUNS: CAMINHOS DO SERVIDOR, MAPEAMENTO DE DATAROW PARA ENTIDADE, MASCARAS E IMAGENS
    /// </summary>
    public static class ClsUtil
    {
        private static string Pasta(string nome)
        {
            // CreateDirectory does nothing when the folder already exists. The trailing separator
            // lets callers append a file name directly.
            string caminho = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, nome);
            Directory.CreateDirectory(caminho);
            return caminho + Path.DirectorySeparatorChar;
        }

        /// <summary>PASTA DO filecnfg.ini E DOS ARQUIVOS DE CONFIGURACAO</summary>
        public static string PATHCONFIG { get { return Pasta("config"); } }

        /// <summary>PASTA DAS IMAGENS TEMPORARIAS</summary>
        public static string PATHIMAGE { get { return Pasta("imagens"); } }

        /// <summary>PASTA DOS LOGS DE ENVIO AO DETRANNET</summary>
        public static string PATHLOGSDETRANNET { get { return Pasta(Path.Combine("logs", "detrannet")); } }

        public static T ToObject<T>(DataRow row) where T : new()
        {
            T obj = new T();
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                // Only writable properties whose name matches a column are filled. Any other
                // property keeps the value set by its constructor.
                if (!prop.CanWrite || !row.Table.Columns.Contains(prop.Name)) continue;
                object valor = row[prop.Name];
                // DBNull leaves the property at its default instead of writing null.
                if (valor == null || valor == DBNull.Value) continue;
                // A Nullable<T> property is converted to T, so an int column can fill an int?
                // property.
                Type tipo = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                if (!tipo.IsInstanceOfType(valor))
                {
                    // a value of another kind (e.g. 'SISCSV' AS tipoVistoriaTO_id) is left out, as the readers expect
                    try { valor = Convert.ChangeType(valor, tipo); }
                    catch (FormatException) { continue; }
                }
                prop.SetValue(obj, valor, null);
            }
            return obj;
        }

        public static List<T> DataTableToList<T>(DataTable table) where T : new()
        {
            return table.Rows.Cast<DataRow>().Select(ToObject<T>).ToList();
        }

        private static string SoDigitos(string valor)
        {
            return new string((valor ?? "").Where(char.IsDigit).ToArray());
        }

        public static string mascaraCPF(string cpf)
        {
            // Non-digits are removed before the number is formatted. So "123.456.789-09" gives
            // "123.456.789-09", and ten digits such as "1234567890" get a leading zero:
            // "012.345.678-90". Input with no digits throws in Convert.ToUInt64.
            return Convert.ToUInt64(SoDigitos(cpf)).ToString(@"000\.000\.000\-00");
        }

        public static string mascaraCNPJ(string cnpj)
        {
            return Convert.ToUInt64(SoDigitos(cnpj)).ToString(@"00\.000\.000\/0000\-00");
        }

        public static bool IsCpf(string cpf)
        {
            // Short inputs are left-padded with zeros; more than 11 digits fails the length test.
            // A string of one repeated digit (including the all-zero result of empty input) is
            // rejected even though its check digits would match.
            cpf = SoDigitos(cpf).PadLeft(11, '0');
            if (cpf.Length != 11 || cpf.Distinct().Count() == 1) return false;
            for (int tamanho = 9; tamanho <= 10; tamanho++)
            {
                int soma = 0;
                // Weights run from tamanho + 1 down to 2. For 11144477735, the first pass gives
                // sum 162, 162 % 11 = 8, so the digit is 11 - 8 = 3. The second pass gives 204,
                // 204 % 11 = 6, so the digit is 5, and the CPF is valid.
                for (int i = 0; i < tamanho; i++) soma += (cpf[i] - '0') * (tamanho + 1 - i);
                int digito = soma % 11 < 2 ? 0 : 11 - soma % 11;
                if (cpf[tamanho] - '0' != digito) return false;
            }
            return true;
        }

        /// <summary>CONVERTE A PLACA DO PADRAO ANTIGO (ABC1234) PARA O PADRAO MERCOSUL (ABC1C34)</summary>
        public static string CorrigirMercosul(string placa)
        {
            // Plates that are not 7 characters long, or already have a letter in position 5, are
            // returned unchanged.
            if (placa == null || placa.Length != 7 || !char.IsDigit(placa[4])) return placa;
            // The fifth digit becomes the letter at that offset from 'A': ABC1234 has '2', so 'A'
            // + 2 = 'C', giving ABC1C34.
            return placa.Substring(0, 4) + (char)('A' + (placa[4] - '0')) + placa.Substring(5);
        }

        /// <summary>REDIMENSIONA A IMAGEM E DEVOLVE O CAMINHO DO ARQUIVO JPEG GERADO</summary>
        public static string ScaleImage(byte[] imagem, Size tamanho)
        {
            string caminho = Path.Combine(PATHIMAGE, Guid.NewGuid().ToString() + ".jpg");
            using (var ms = new MemoryStream(imagem))
            using (var original = Image.FromStream(ms))
            {
                // The smaller ratio keeps the aspect ratio and fits the whole image inside the
                // box. For example, 4000x3000 into 800x800 gives 0.2, which is 800x600. Smaller
                // images are scaled up.
                double escala = Math.Min((double)tamanho.Width / original.Width, (double)tamanho.Height / original.Height);
                // Math.Max keeps each side at least 1 pixel when the scaled value rounds down to
                // 0.
                using (var nova = new Bitmap(original, Math.Max(1, (int)(original.Width * escala)), Math.Max(1, (int)(original.Height * escala))))
                    nova.Save(caminho, ImageFormat.Jpeg);
            }
            // Each call writes a new GUID-named file under PATHIMAGE, and nothing here deletes it.
            return caminho;
        }
    }
}
