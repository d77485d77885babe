/*
 * A vehicle row that extends Resultado: the _codigo fields are long numeric codes, measurements
 * are decimal, and years, counts and km are long.
 */
namespace LANREDOR
{
    public class Veiculo : Resultado
    {
        public long veiculo_id { get; set; }
        public long carroceria_codigo { get; set; }
        public long categoria_codigo { get; set; }
        public long combustivel_codigo { get; set; }
        public long cor_codigo { get; set; }
        public long especie_codigo { get; set; }
        public long marcaModelo_codigo { get; set; }
        public long tipoveiculo_codigo { get; set; }
        public long tipoVeiculoClassificacao_codigo { get; set; }
        public long Municipio_Codigo { get; set; }
        /// <summary>
        /// veiculo_placa and veiculo_chassi are strings while veiculo_renavam is a long, so a
        /// renavam with leading zeros loses them.
        /// </summary>
        public string veiculo_placa { get; set; }
        public string veiculo_chassi { get; set; }
        public long veiculo_renavam { get; set; }
        public string veiculo_notaFiscal { get; set; }
        public long veiculo_anoFabricacao { get; set; }
        public long veiculo_anoModelo { get; set; }
        /// <summary>
        /// Caracteristicas holds CapCarga, CMT and PTB as floats, so moving values between it and
        /// these decimals needs explicit casts.
        /// </summary>
        public decimal veiculo_carga { get; set; }
        public decimal veiculo_pdt { get; set; }
        public decimal veiculo_cmt { get; set; }
        public decimal veiculo_tara { get; set; }
        public long veiculo_passageiros { get; set; }
        /// <summary>
        /// A long here but an int Potencia in Caracteristicas, so copying it there needs a
        /// narrowing cast.
        /// </summary>
        public long veiculo_potenca { get; set; }
        public long veiculo_cilindrada { get; set; }
        public long veiculo_km { get; set; }
        public long veiculo_eixo { get; set; }
        public bool veiculo_novo { get; set; }
        public long veiculo_CodConsultaBIN { get; set; }
        /// <summary>
        /// Defaults to 0 when unset, and there is no flag to tell 0 apart from a missing value.
        /// </summary>
        public long Municipio_Destino_Codigo { get; set; }
        public string veiculo_motor { get; set; }
        public string tipoOdometro { get; set; }
    }
}
