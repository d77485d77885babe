/*
 * Search criteria for issued laudos on top of Resultado: ids, a list of users, vehicle and owner
 * fields, boleto number, a text date range, status, and two numeric switches.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    public class FiltroLaudosEmitidosWeb : Resultado
    {
        public Int64 projeto_id { get; set; }
        public Int64 empresa_id { get; set; }
        public Int64 tipoVistoria_id { get; set; }
        public Int64 tipoveiculo_codigo { get; set; }
        public Int64 laudo_id { get; set; }
        public Int64 usuario_id { get; set; }
        /// <summary>
        /// Null unless set, so readers must allow for no list at all.
        /// </summary>
        public List<UsuarioECVWeb> usuarioECVWebs { get; set; }
        public string placa { get; set; }
        public string chassi { get; set; }
        public long renavam { get; set; }
        public string motorColetado { get; set; }
        public string numeroBoleto { get; set; }
        public string proprietario_nomeRazao { get; set; }
        public Int64 proprietario_doc { get; set; }
        /// <summary>
        /// The date bounds are strings, so they must be parsed before any comparison, and an empty
        /// or null value has to be handled.
        /// </summary>
        public string dataCadastroInicial { get; set; }
        public string dataCadastroFinal { get; set; }
        public string status { get; set; }
        public Int64 localPermitido_id { get; set; }
        public Int64 retorno { get; set; }
        public int fixoMovel { get; set; }
    }
}
