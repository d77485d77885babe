/*
 * A serializable photo type for one UF and tipoveiculo_codigo. It has a name, description, sigla
 * and a required flag that is false when not set.
 */
using System;

namespace LANREDOR
{
    [System.Serializable]
    public class TipoFotoUF : Resultado
    {
        public long tipoFotoUF_id { get; set; }
        public string tipoFotoUF_nome { get; set; }
        public string tipoFotoUF_descricao { get; set; }
        public  bool tipoFotoUF_required { get; set; }
        public string tipoFotoUF_UF { get; set; }
        public string tipoFotoUF_sigla { get; set; }
        public  long tipoveiculo_codigo { get; set; }
    }
}
