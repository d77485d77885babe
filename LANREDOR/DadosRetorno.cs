/*
 * Summary of a laudo returned to a caller, on top of Resultado: type, plate, chassis, renavam,
 * several ids, boleto text, status, approval and authentication flags, and the registration date
 * as text.
 */
using System;

namespace LANREDOR
{
    public class DadosRetorno : Resultado
    {
        public string tipo { get; set; }
        public string placa { get; set; }
        public string chassi { get; set; }
        /// <summary>
        /// Kept as a long, so leading zeros are lost and must be padded back when displayed.
        /// </summary>
        public long renavam { get; set; }
        public Int64 laudoID { get; set; }
        public Int64 tipoVistoriaID { get; set; }
        public string boleto { get; set; }
        public Int64 empresaID { get; set; }
        public string status { get; set; }
        public bool aprovado { get; set; }
        public bool autenticado { get; set; }
        public Int64 projetoID { get; set; }
        public Int64 mobile { get; set; }
        public string datacadastro { get; set; }
    }
}
