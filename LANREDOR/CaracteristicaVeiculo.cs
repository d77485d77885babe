/*
 * Vehicle characteristics on top of Resultado, one plain string per attribute, such as make and
 * model, fuel, color and body.
 */
namespace LANREDOR
{
    public class CaracteristicaVeiculo : Resultado
    {
        public string MARCAMODELO { get; set; }
        public string ESPECIE { get; set; }
        public string TIPO { get; set; }
        public string COMBUSTIVEL { get; set; }
        public string COR { get; set; }
        public string CATEGORIA { get; set; }
        public string CLASSIFICACAO { get; set; }
        public string CARROCERIA { get; set; }
    }
}
