/*
 * The id, code, description and string date of one MotivoVistoriaDF; TipoVistoriaTO has a matching
 * motivoVistoria_id property.
 */
namespace LANREDOR
{
    public class MotivoVistoriaDF : Resultado
    {
        public long motivoVistoria_id { get; set; }
        public long motivoVistoria_codigo { get; set; }
        public string motivoVistoria_descricao { get; set; }
        public string motivoVistoria_dataCadastro { get; set; }
    }
}
