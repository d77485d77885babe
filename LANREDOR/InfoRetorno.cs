/*
 * List of info strings plus a flag, on top of Resultado.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace LANREDOR
{
    public class InfoRetorno : Resultado
    {
       public List<String> infos { get; set; }
       public bool isRetorno { get; set; }
    }
}
