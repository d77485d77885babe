/*
 * Version record of a system: id, name, version text and registration date, extending Resultado.
 */
namespace LANREDOR
{
    public class VersaoSistema : Resultado
    {
        public long versaoSistema_id { get; set; }
        public string versaoSistema_sistema { get; set; }
        public string versaoSistema_versao { get; set; }
        public string versaoSistema_dataCadastro { get; set; }
    }
}
