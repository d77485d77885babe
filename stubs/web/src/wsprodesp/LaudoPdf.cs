// Stand-in for the Prodesp relay (DETRAN-SP): the report PDF it returns, one page of text made from the recorded inspection.
using System.Collections.Generic;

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
            return PdfSimples.Gerar(linhas);
        }
    }
}
