// Stand-in for the Prodesp relay (DETRAN-SP): the report PDF it returns, one page of text made from the recorded inspection.
using System.Collections.Generic;
using System.Text;

namespace Stubs
{
    public static class LaudoPdf
    {
        public static byte[] Gerar(LaudoSP l)
        {
            var linhas = new List<string>
            {
                "DETRAN-SP - LAUDO DE VISTORIA " + l.Numero,
                "Modalidade: " + l.Modalidade + (l.Retificado ? " (RETIFICADO)" : ""),
                "Placa: " + l.Placa + "   Renavam: " + l.Renavam + "   Chassi: " + l.Chassi,
                "Consulta: " + l.Consulta + "   Vistoriador: " + l.Vistoriador,
                "Resultado: " + (l.Status == "I" ? "IRREGULAR" : "SEM IRREGULARIDADES"),
                "Recebido em " + l.Recebido.ToString("dd/MM/yyyy HH:mm") + (l.Assinado ? " - assinado pelo vistoriador" : "")
            };
            var texto = new StringBuilder("BT /F1 11 Tf 50 780 Td 16 TL\n");
            foreach (string linha in linhas)
                texto.Append('(').Append(linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            texto.Append("ET");
            string[] objetos =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + Encoding.ASCII.GetByteCount(texto.ToString()) + " >>\nstream\n" + texto + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posicoes) pdf.Append(p.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
