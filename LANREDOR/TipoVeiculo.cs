/*
 * A TipoVeiculo row with its id, tipoveiculo_codigo, classification code, description and a
 * DateTime date, plus the Resultado fields.
 */
using System;

namespace LANREDOR
{
    public class TipoVeiculo : Resultado
    {
        public long tipoVeiculo_id { get; set; }
        public long tipoveiculo_codigo { get; set; }
        public long classificacaoVeiculo_codigo { get; set; }
        public string tipoVeiculo_descricao { get; set; }
        public DateTime tipoVeiculo_dataCadastro { get; set; }
    }
}
