/*
 * Per-company biometrics settings on top of Resultado: a bool named inicioFim and a numeric type
 * code.
 */
using System;

namespace LANREDOR
{
    public class ConfiguracaoBiometria : Resultado
    {
        public Int64 configuracaoBiometria_id { get; set; }
        public Int64 empresa_id { get; set; }
        public Boolean configuracaoBiometria_inicioFim { get; set; }
        public Int64 configuracaoBiometria_tipo { get; set; }
    }
}
