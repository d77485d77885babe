/*
 * Id-and-description pair for a functionality group.
 */
namespace LANREDOR
{
    public class GrupoFuncionalidade
    {
         public long grupoFuncionalidade_id { get; set; }
        public string grupoFuncionalidade_descricao { get; set; }
    }
}
