/*
 * Initial data for an inspection: vistoriador and proprietario objects, with process number and
 * year, notaFiscal, vehicle identifiers and UF all as strings, plus a decimal inspection value and
 * a Tipo string.
 */
using System;
using System.Web;

namespace LANREDOR
{
    public class IniciaisProprietario
    {
        public Int64 tipoVistoriaTO_id { get; set; }

        public Usuario vistoriador { get; set; }

        public string numeroProcesso { get; set; }

        public string anoProcesso { get; set; }

        public string notaFiscal { get; set; }

        public string renavam { get; set; }

        public string placa { get; set; }

        public string chassi { get; set; }

        public string uf { get; set; }

        public decimal valorVistoria { get; set; }

        public Proprietario proprietario { get; set; }

        public string Tipo { get; set; }

    }
}
