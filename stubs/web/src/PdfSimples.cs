// One page of text lines as a PDF 1.4 (Helvetica): the documents the stand-ins return (reports, boletos).
using System.Collections.Generic;
using System.Text;

namespace Stubs
{
    public static class PdfSimples
    {
        public static byte[] Gerar(IEnumerable<string> linhas)
        {
            StringBuilder conteudo = new StringBuilder("BT /F1 11 Tf 14 TL 50 790 Td\n");
            foreach (string linha in linhas)
                conteudo.Append("(").Append((linha ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            conteudo.Append("ET");
            string[] objetos = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + Latin1.GetByteCount(conteudo.ToString()) + " >>\nstream\n" + conteudo + "\nendstream" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> posicoes = new List<int>();
            for (int n = 0; n < objetos.Length; n++)
            {
                posicoes.Add(Latin1.GetByteCount(pdf.ToString()));
                pdf.Append(n + 1).Append(" 0 obj\n").Append(objetos[n]).Append("\nendobj\n");
            }
            int xref = Latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posicoes) pdf.Append(p.ToString("0000000000")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Latin1.GetBytes(pdf.ToString());
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
    }
}
