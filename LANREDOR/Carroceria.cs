/*
 * Code-and-description pair for a carroceria, on top of Resultado.
 */
using System;

namespace LANREDOR
{
    public class Carroceria : Resultado
    {
        public Int64 carroceria_codigo { get; set; }
        public String carroceria_descricao { get; set; }
    }
}
