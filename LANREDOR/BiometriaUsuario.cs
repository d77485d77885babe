/*
 * Carries one user's stored fingerprint as raw bytes plus an active flag, on top of Resultado.
 */
using System;

namespace LANREDOR
{
   public class BiometriaUsuario : Resultado
    {
        public Int64 biometriaUsuario_id { get; set; }
        public Int64 usuario_id { get; set; }
        public byte[] biometriaUsuario_digital { get; set; }
        public bool biometriaUsuario_ativo { get; set; }
    }
}
