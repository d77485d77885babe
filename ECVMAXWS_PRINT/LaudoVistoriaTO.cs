/*
 * Turns an issued inspection record into a text-only PDF report and returns it as Base64. setLaudo
 * stores the record, and createPDF reads it through Linhas, which flattens it into plain text
 * lines. GerarPdf then splits those lines into pages of LINHAS_POR_PAGINA and numbers the PDF
 * objects in a fixed order. It records each object's byte offset while writing, so the xref table
 * can point at it. Texto escapes each line for PDF strings, and Escrever writes everything as
 * Latin-1. With one byte per character, the stream position is the byte offset the xref needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LANREDOR;

namespace ECVMAXWS_PRINT
{
    /// <summary>
    /// LAUDO DE VISTORIA TO EM PDF: LINHAS DE TEXTO EM HELVETICA (PDF 1.4, FONTE PADRAO, SEM IMAGENS).
    /// createPDF DEVOLVE O PDF EM BASE64, COMO O laudo_pathPdf DO LAUDO AUTENTICADO NO DENATRAN.
    /// </summary>
    public class LaudoVistoriaTO
    {
        /// <summary>
        /// The first baseline is at y=800 with a 12 pt leading, so the 60th line lands at 800 -
        /// 59*12 = 92. That is still inside the 842 pt page height.
        /// </summary>
        private const int LINHAS_POR_PAGINA = 60;
        /// <summary>
        /// Width in characters at which each observation line is cut into pieces; other lines are
        /// not wrapped.
        /// </summary>
        private const int COLUNAS = 95;
        private LaudoEmitido laudo;

        /// <summary>
        /// Must be called before createPDF, because Linhas reads this field directly and a null
        /// record throws there.
        /// </summary>
        public void setLaudo(LaudoEmitido laudo)
        {
            this.laudo = laudo;
        }

        public string createPDF()
        {
            // The raw PDF bytes are Base64-encoded, so the caller gets a string rather than a byte
            // array.
            return Convert.ToBase64String(GerarPdf(Linhas()));
        }

        private List<string> Linhas()
        {
            // Each missing part of the record is replaced by an empty object, so its labels still
            // print with blank or default values instead of throwing.
            LaudoBanco l = laudo.laudo ?? new LaudoBanco();
            Veiculo v = laudo.veiculo ?? new Veiculo();
            IniciaisProprietario i = laudo.inicialProprietario ?? new IniciaisProprietario();
            Proprietario p = i.proprietario ?? new Proprietario();
            ResultadoVistoria r = laudo.resultado ?? new ResultadoVistoria();
            List<string> linhas = new List<string>();
            linhas.Add("LAUDO DE VISTORIA VEICULAR - DETRAN-TO");
            linhas.Add("");
            linhas.Add("Laudo: " + l.laudo_id + "    Processo DETRANNET: " + i.numeroProcesso + "/" + i.anoProcesso);
            linhas.Add("Tipo: " + laudo.tipo + "    Status: " + l.laudo_status);
            linhas.Add("Data da vistoria: " + l.laudo_dataVistoria.ToString("dd/MM/yyyy HH:mm") + "    Validade: " + l.laudo_dataValidade.ToString("dd/MM/yyyy"));
            linhas.Add("");
            linhas.Add("VEÍCULO");
            linhas.Add("Placa: " + v.veiculo_placa + "    Renavam: " + v.veiculo_renavam + "    UF: " + i.uf);
            linhas.Add("Chassi: " + v.veiculo_chassi + "    Chassi coletado: " + l.laudo_chassiColetado);
            linhas.Add("Motor coletado: " + l.laudo_motorColetado + "    Ano fab./mod.: " + v.veiculo_anoFabricacao + "/" + v.veiculo_anoModelo);
            linhas.Add("Hodômetro: " + v.veiculo_km + "    Lacre: " + l.laudo_lacre);
            linhas.Add("");
            linhas.Add("PROPRIETÁRIO");
            linhas.Add("Nome: " + p.proprietario_nomeRazao + "    CPF/CNPJ: " + p.proprietario_doc);
            linhas.Add("");
            linhas.Add("RESULTADO: " + (r.aprovado ? "APROVADO" : "REPROVADO"));
            linhas.Add("Remarcar chassi: " + (r.remarcarChassi ? "S" : "N") + "    Remarcar motor: " + (r.remarcarMotor ? "S" : "N")
                + "    Mudar placa: " + (r.mudarPlaca ? "S" : "N") + "    Baixar veículo: " + (r.baixarVeiculo ? "S" : "N"));
            linhas.Add("Observação:");
            // CR characters are dropped and the text is split on LF. Each piece is cut at 95
            // characters, so a 200-character line gives pieces of 95, 95 and 10. The c == 0 test
            // lets an empty line (or a null observation) still add one indented blank line.
            foreach (string linha in (r.observacao ?? "").Replace("\r", "").Split('\n'))
                for (int c = 0; c == 0 || c < linha.Length; c += COLUNAS)
                    linhas.Add("  " + linha.Substring(c, Math.Min(COLUNAS, linha.Length - c)));
            linhas.Add("");
            // If no inspector is set, the label prints with nothing after it.
            linhas.Add("Vistoriador: " + (i.vistoriador == null ? "" : i.vistoriador.usuario_nome));
            return linhas;
        }

        private static string Texto(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s ?? "")
            {
                // Backslash and parentheses would end or alter a PDF literal string, so each one
                // gets a preceding backslash.
                if (ch == '\\' || ch == '(' || ch == ')') sb.Append('\\');
                // Characters above 0xFF or below 0x20 become '?'. Every character left therefore
                // fits in one Latin-1 byte, so Length and the xref offsets stay exact.
                sb.Append(ch > 0xFF || ch < 0x20 ? '?' : ch);
            }
            return sb.ToString();
        }

        // PDF 1.4: CATALOGO (1), PAGINAS (2), FONTE HELVETICA (3), E POR PAGINA UM OBJETO PAGE E UM CONTEUDO
        private static byte[] GerarPdf(List<string> linhas)
        {
            // This is a ceiling division with a minimum of one page. For example, 23 lines give 1
            // page, 60 give 1 and 61 give 2.
            int paginas = Math.Max(1, (linhas.Count + LINHAS_POR_PAGINA - 1) / LINHAS_POR_PAGINA);
            List<string> objetos = new List<string>();
            StringBuilder kids = new StringBuilder();
            // Page n becomes object 4 + 2n and its content stream 5 + 2n, so page 0 is object 4
            // and page 1 is object 6. The objects.Add calls below must keep exactly this order.
            for (int n = 0; n < paginas; n++)
                kids.Append(4 + 2 * n).Append(" 0 R ");
            objetos.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objetos.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + paginas + " >>");
            objetos.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int n = 0; n < paginas; n++)
            {
                // Text is set in font F1 at size 10 with a 12 pt leading, starting at (50, 800).
                // Each line is drawn with Tj, and T* then moves down one leading.
                StringBuilder conteudo = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
                // This takes the slice of lines for page n. For n = 1 that is indexes 60 to 119,
                // clipped to the line count.
                for (int k = n * LINHAS_POR_PAGINA; k < Math.Min(linhas.Count, (n + 1) * LINHAS_POR_PAGINA); k++)
                    conteudo.Append("(").Append(Texto(linhas[k])).Append(") Tj T*\n");
                conteudo.Append("ET");
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * n) + " 0 R >>");
                // Length is the Latin-1 byte count of the stream data, not counting the newlines
                // around the stream and endstream keywords.
                objetos.Add("<< /Length " + Latin1.GetByteCount(conteudo.ToString()) + " >>\nstream\n" + conteudo + "\nendstream");
            }
            using (MemoryStream ms = new MemoryStream())
            {
                List<long> posicoes = new List<long>();
                Escrever(ms, "%PDF-1.4\n");
                for (int n = 0; n < objetos.Count; n++)
                {
                    // The offset is taken before the "n 0 obj" header is written, because the xref
                    // entry must point at the start of the object.
                    posicoes.Add(ms.Position);
                    Escrever(ms, (n + 1) + " 0 obj\n" + objetos[n] + "\nendobj\n");
                }
                long xref = ms.Position;
                // Object 0 is the head of the free list, so the table has one more entry than
                // there are objects. Each entry is exactly 20 bytes, with a 10-digit offset, a
                // 5-digit generation, the type letter, a space and a newline.
                StringBuilder tabela = new StringBuilder("xref\n0 " + (objetos.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long pos in posicoes)
                    tabela.Append(pos.ToString("0000000000")).Append(" 00000 n \n");
                // startxref gives the byte offset of the xref keyword captured before the table
                // was written.
                tabela.Append("trailer\n<< /Size " + (objetos.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Escrever(ms, tabela.ToString());
                return ms.ToArray();
            }
        }

        /// <summary>
        /// ISO-8859-1 maps each character 0 to 255 to one byte, which Texto guarantees for the page
        /// text.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        private static void Escrever(Stream s, string texto)
        {
            byte[] b = Latin1.GetBytes(texto);
            s.Write(b, 0, b.Length);
        }
    }
}
