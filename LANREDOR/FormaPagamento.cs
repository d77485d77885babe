/*
 * Payment method for a company on top of Resultado, with a description and a text registration
 * date.
 */
using System;

namespace LANREDOR
{
    public class FormaPagamento : Resultado
    {
        public Int64 formaPagamento_id { get; set; }
        public Int64 empresa_id { get; set; }
        public String formaPagamento_descricao { get; set; }
        public String formaPagamento_dataCadastro { get; set; }
    }
}
