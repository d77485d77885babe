/*
 * Extends Resultado with codigoHttp and descricao strings plus two nested objects, tr921Response
 * and dtoConsultaBaseLocal, each null until set.
 */
using LANREDOR.DF.NEW;
using System.Web;

namespace LANREDOR.DF.NEW
{
    public class DadosVeiculo:Resultado
    {
        public string codigoHttp { get; set; }
        public string descricao { get; set; }
        public Tr921Response tr921Response { get; set; }
        public DtoConsultaBaseLocal dtoConsultaBaseLocal { get; set; }
    }
}
