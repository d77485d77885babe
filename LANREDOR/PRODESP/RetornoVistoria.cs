/*
 * A flat return record whose Arquivo is a string, unlike the byte array in Laudo.
 */
namespace LANREDOR.PRODESP
{
    public class RetornoVistoria
    {
        public bool Sucesso { get; set; }
        public string NumeroLaudo { get; set; }
        public string Status { get; set; }
        public int Tentativa { get; set; }
        public string Arquivo { get; set; }
    }
}
