/*
 * A TipoVistoriaTO for one project, linked to a motivoVistoria_id. It has a name and description,
 * decimal valorFixa and valorMovel, active and denatran flags, and a string date.
 */
namespace LANREDOR
{
    public class TipoVistoriaTO : Resultado
    {
        public long tipoVistoriaTO_id { get; set; }
        public long motivoVistoria_id { get; set; }
        public string tipoVistoriaTO_nome { get; set; }
        public string tipoVistoriaTO_descricao { get; set; }
        public decimal tipoVistoriaTO_valorFixa { get; set; }
        public decimal tipoVistoriaTO_valorMovel { get; set; }
        public bool tipoVistoriaTO_ativo { get; set; }
        public string tipoVistoriaTO_dataCadastro { get; set; }
        public bool tipoVistoriaTO_denatran { get; set; }
        public long projeto_id { get; set; }
    }
}
