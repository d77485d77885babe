namespace ECVMAXWS_UTIL
{
    /// <summary>CODIGOS DE ERRO DEVOLVIDOS NO codigoResultado</summary>
    public enum TipoErro : long
    {
        ERRO_DATA_CENTER = -1
    }

    /// <summary>CODIGO DE SUCESSO DO codigoResultado</summary>
    public enum TipoSucesso : long
    {
        SUCESSO = 0
    }

    /// <summary>TIPOS DE LAUDO GRAVADOS NO LOG DE TRANSACAO</summary>
    public static class TipoLaudo
    {
        public const long VISTORIA_TO = 2;
    }

    /// <summary>TIPOS DE LOG DE TRANSACAO (3 AUTENTICAR, 4/9/10/11 LAUDO SISCSV, 19 ROLLBACK)</summary>
    public enum TipoLogTransacao : long
    {
        SALVAR_LAUDO_TO = 5,
        SALVAR_LAUDO_TO_MOBILE = 6,
        ATUALIZAR_LAUDO_TO = 7,
        DESATIVAR_LAUDO = 11,
        UPLOAD_LAUDO_ASSINADO = 12
    }
}
