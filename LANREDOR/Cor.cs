/*
 * Code-and-description pair for a color, on top of Resultado.
 */
using System;

namespace LANREDOR
{
    public class Cor : Resultado
    {
        public Int64 cor_codigo { get; set; }
        public string cor_descricao { get; set; }
    }
}
