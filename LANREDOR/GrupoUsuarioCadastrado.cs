/*
 * Registered user group with an id and a description.
 */
using System;
using System.Collections.Generic;

namespace LANREDOR
{
    public class GrupoUsuarioCadastrado
    {
        public Int64 grupoUsuario_id { get; set; }
        public String grupoUsuario_Descricao { get; set; }
        /// <summary>
        /// Private, so only code inside this class can reach it.
        /// </summary>
        private List<GrupoFuncionalidadeCadastrado> gruposFunciolidade { get; set; }
    }
}
