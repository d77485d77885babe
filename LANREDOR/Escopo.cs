/*
 * Scope entry with a reference code, a description, initial and final decimal values, an active
 * flag and a DateTime registration date.
 */
using System;

namespace LANREDOR
{
    public class Escopo
    {
        public Int64 escopo_id { get; set; }
        public String escopo_codigoReferencia { get; set; }
        public String escopo_descricao { get; set; }
        public Decimal escopo_valorInicial { get; set; }
        public Decimal escopo_valorFinal { get; set; }
        public Boolean escopo_ativo { get; set; }
        public DateTime escopo_dataCadastro { get; set; }
    }
}
