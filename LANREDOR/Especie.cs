/*
 * Code-and-description pair for an especie entry, on top of Resultado.
 */
using System;

namespace LANREDOR
{
   public class Especie : Resultado
    {
        public Int64 especie_codigo { get; set; }
        public string especie_descricao { get; set; }

    }
}
