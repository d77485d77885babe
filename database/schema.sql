-- The service's database, SQL Server (T-SQL): one table per logical table the data classes use.
-- tblECVMAX_X and tblDORROVO_X name the same table: the spelling most statements use is the table,
-- the other a synonym. The OleDb stand-in (stubs/OleDb) creates its SQLite file from this script.

CREATE TABLE tblECVMAX_AnaliseAndamento (
    usuario_id NUMERIC(18,0),
    laudo_id NUMERIC(18,0),
    empresa_id NUMERIC(18,0),
    analiseAndamento_tipo NUMERIC(18,0),
    analiseAndamento_dataInicio DATETIME
);

CREATE TABLE tblECVMAX_AnaliseRealizada (
    analiseRealizada_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    analiseRealizada_observacao VARCHAR(MAX),
    laudo_id NUMERIC(18,0),
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    analiseRealizada_aprovada BIT,
    analiseRealizada_proprietario BIT,
    analiseRealizada_veiculo BIT,
    analiseRealizada_vistoria BIT,
    analiseRealizada_imagens BIT,
    analiseRealizada_resultado BIT,
    analiseRealizada_fotosvideos BIT,
    analiseRealizada_dataCadastro DATETIME
);

CREATE TABLE tblDORROVO_BiometriaUsuario (
    biometriaUsuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    biometriaUsuario_ativo BIT,
    biometriaUsuario_digital VARBINARY(MAX)
);

CREATE TABLE tblECVMAX_BoxVistoria (
    boxVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    boxVistoria_name VARCHAR(20),
    boxVistoria_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_CamerasBox (
    empresa_id NUMERIC(18,0),
    boxVistoria_id NUMERIC(18,0),
    cameraPanoramica_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_CamerasOCR (
    cameraOcr_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    cameraOcr_ip VARCHAR(20),
    cameraOcr_port NUMERIC(18,0),
    cameraOcr_user VARCHAR(20),
    cameraOcr_pwd VARCHAR(20),
    cameraOcr_name VARCHAR(100),
    cameraOcr_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_CamerasPanoramicas (
    cameraPanoramica_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    cameraPanoramica_identificacaoPC VARCHAR(100),
    cameraPanoramica_tipo NUMERIC(18,0),
    cameraPanoramica_ip VARCHAR(250),
    cameraPanoramica_port NUMERIC(18,0),
    cameraPanoramica_portRemota NUMERIC(18,0),
    cameraPanoramica_user VARCHAR(20),
    cameraPanoramica_pwd VARCHAR(150),
    cameraPanoramica_name VARCHAR(100),
    cameraPanoramica_iframe VARCHAR(100),
    cameraPanoramica_isVLC BIT,
    cameraPanoramica_videosSimultaneos NUMERIC(18,0),
    cameraPanoramica_remota BIT,
    cameraPanoramica_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_Captador (
    captador_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    captador_nome VARCHAR(MAX),
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    captador_cpf NUMERIC(18,0),
    captador_dataNascimento DATETIME,
    captador_telefone VARCHAR(MAX),
    captador_ativo BIT,
    captador_dataCadastro DATETIME
);

CREATE TABLE tblDORROVO_Carroceria (
    carroceria_codigo NUMERIC(18,0),
    carroceria_descricao VARCHAR(80)
);

CREATE TABLE tblDORROVO_Categoria (
    categoria_codigo NUMERIC(18,0),
    categoria_descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_Certificado (
    certificado_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    ceritifcado_status BIT,
    certificado_nome VARCHAR(MAX),
    certificado_validade DATETIME,
    certificado_documento VARCHAR(MAX),
    certificado_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_CheckListVistoria (
    vistoria_id NUMERIC(18,0),
    grupoItensVistoria_codigo NUMERIC(18,0),
    itensVistoria_codigo NUMERIC(18,0),
    condicaoItem_codigo NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_CheckListVistoriaTO (
    vistoria_id NUMERIC(18,0),
    grupoItensVistoria_codigo NUMERIC(18,0),
    itensVistoria_codigo NUMERIC(18,0),
    condicaoItem_codigo NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_ClassificacaoAplicavel (
    classificacaoAplicavel_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoItensVistoria_codigo NUMERIC(18,0),
    classificacaoVeiculo_codigo NUMERIC(18,0),
    itensVistoria_codigo NUMERIC(18,0)
);

CREATE TABLE tblDORROVO_ClassificacaoVeiculo (
    classificacaoVeiculo_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    classificacaoVeiculo_codigo NUMERIC(18,0),
    classificacaoVeiculo_descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_CodigoErroDENATRAN (
    codigoErroDENATRAN_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    codigoErroDENATRAN_codigo NUMERIC(18,0),
    codigoErroDENATRAN_descricao VARCHAR(MAX)
);

CREATE TABLE tblDORROVO_Combustivel (
    combustivel_codigo NUMERIC(18,0),
    combustivel_descricao VARCHAR(80),
    combustivel_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_CondicaoItem (
    condicaoItem_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    condicaoItem_codigo INT,
    condicaoItem_descricao VARCHAR(MAX),
    itensVistoria_codigo NUMERIC(18,0),
    grupoItensVistoria_codigo NUMERIC(18,0),
    condicaoItem_ativo BIT,
    condicaoItem_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_CondicoesItensVistoriaSP (
    Descricao VARCHAR(MAX),
    grupo_codigo NUMERIC(18,0),
    item_codigo NUMERIC(18,0),
    Codigo NUMERIC(18,0)
);

CREATE TABLE tblDORROVO_ConfiguracaoBiometria (
    configuracaoBiometria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    configuracaoBiometria_tipo NUMERIC(18,0),
    configuracaoBiometria_inicioFim BIT
);

CREATE TABLE tblDORROVO_ConfiguracaoGeral (
    configuracaoGeral_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    configuracaoGeral_projeto VARCHAR(3),
    configuracaoGeral_MesaAnalise INT,
    configuracaoGeral_OrdemServico INT,
    configuracaoGeral_tipoSISECV INT,
    configuracaoGeral_tipoTO INT,
    configuracaoGeral_tipoDF INT,
    configuracaoGeral_tipoConsultaOS INT,
    configuracaoGeral_grantType VARCHAR(50),
    configuracaoGeral_userName VARCHAR(50),
    configuracaoGeral_passwordDF VARCHAR(50),
    configuracaoGeral_clientID VARCHAR(50),
    configuracaoGeral_ClientSecret VARCHAR(50),
    configuracaoGeral_validarBoletoAlianca BIT,
    configuracaoGeral_tokenEmpresa VARCHAR(150),
    configuracaoGeral_tipoSP INT,
    configuracaoGeral_distancia NUMERIC(18,0),
    configuracaoGeral_videoFixa BIT,
    configuracaoGeral_videoMovel BIT,
    configuracaoGeral_biometriaFixa BIT,
    configuracaoGeral_biometriaMovel BIT,
    configuracaoGeral_exigirfacialfinal BIT,
    configuracaoGeral_leveminimo INT,
    configuracaoGeral_levemaximo INT,
    configuracaoGeral_pesadominimo INT,
    configuracaoGeral_pesadomaximo INT,
    configuracaoGeral_exibirpanoramica BIT
);

CREATE TABLE tblDORROVO_ConsultaCheckPro (
    consultaCheckPro_protocolo VARCHAR(50),
    consultaCheckPro_placa VARCHAR(10),
    consultaCheckPro_chassi VARCHAR(50),
    consultaCheckPro_json VARCHAR(MAX),
    consultaCheckPro_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblDORROVO_Cor (
    cor_codigo NUMERIC(18,0),
    cor_descricao VARCHAR(50),
    cor_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_CrashApp (
    crashApp_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    crashApp_json VARCHAR(MAX),
    crashApp_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_DadosDetrannetLaudo (
    detrannet_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    idLaudo NUMERIC(18,0),
    detrannet_numeroProcesso NUMERIC(18,0),
    detrannet_anoProcesso NUMERIC(18,0),
    detrannet_observacao VARCHAR(MAX),
    detrannet_remarcarMotor BIT,
    detrannet_remarcarChassi BIT,
    detrannet_criticarMotor BIT,
    detrannet_baixarVeiculo BIT,
    detrannet_mudarPlaca BIT,
    detrannet_motorNaoVisualizado BIT
);

CREATE TABLE tblECVMAX_DadosDetrannetLaudoTO (
    detrannet_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    idLaudo NUMERIC(18,0),
    detrannet_numeroProcesso NUMERIC(18,0),
    detrannet_anoProcesso NUMERIC(18,0),
    detrannet_observacao VARCHAR(MAX),
    detrannet_remarcarMotor BIT,
    detrannet_remarcarChassi BIT,
    detrannet_criticarMotor BIT,
    detrannet_baixarVeiculo BIT,
    detrannet_mudarPlaca BIT,
    detrannet_motorNaoVisualizado BIT
);

CREATE TABLE tblECVMAX_Documentos (
    documento_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    documento_nome VARCHAR(150),
    documento_documento VARCHAR(MAX),
    documento_validade DATETIME,
    documento_status BIT,
    documento_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_DocumentosVistoriador (
    documento_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    documento_nome VARCHAR(150),
    documento_documento VARCHAR(MAX),
    documento_validade DATETIME,
    documento_status BIT,
    documento_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_Empresa (
    empresa_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_cnpj NUMERIC(18,0),
    empresa_razao VARCHAR(MAX),
    empresa_nomeFantasia VARCHAR(MAX),
    empresa_projeto VARCHAR(MAX),
    empresa_ativa BIT,
    empresa_codigoDenatran NUMERIC(18,0),
    empresa_cep VARCHAR(10),
    empresa_logradouro VARCHAR(150),
    empresa_logradouroNumero VARCHAR(20),
    empresa_complemento VARCHAR(100),
    empresa_bairro VARCHAR(150),
    municipio_codigo NUMERIC(18,0),
    empresa_telefone1 NUMERIC(18,0),
    empresa_telefone2 NUMERIC(18,0),
    empresa_email VARCHAR(150),
    empresa_latitude VARCHAR(50),
    empresa_longitude VARCHAR(50),
    empresa_dataCadastro DATETIME
);

CREATE TABLE tblDORROVO_Especie (
    especie_codigo NUMERIC(18,0),
    especie_descricao VARCHAR(50),
    especie_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_FormaPagamento (
    formaPagamento_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    formaPagamento_descricao VARCHAR(100),
    formaPagamento_dataCadastro DATETIME
);

CREATE TABLE tblDORROVO_FotoPanoramicaVistoria (
    fotoPanoramicaVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    videoVistoria_id NUMERIC(18,0),
    empresa_id NUMERIC(18,0),
    cameraPanoramica_id NUMERIC(18,0),
    fotoPanoramicaVistoria_image VARCHAR(MAX),
    fotoPanoramicaVistoria_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_GrupoFuncionalidade (
    grupoFuncionalidade_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoFuncionalidade_descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_GrupoItensVistoria (
    grupoItensVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoItensVistoria_descricao VARCHAR(MAX),
    grupoItensVistoria_codigo NUMERIC(18,0),
    grupoItensVistoria_ativo BIT,
    grupoItensVistoria_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_GruposItensVistoriasSP (
    Codigo NUMERIC(18,0),
    Descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_GrupoUsuario (
    grupoUsuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoUsuario_Descricao VARCHAR(150),
    ugc_id NUMERIC(18,0),
    grupoUsuario_tipo NUMERIC(18,0),
    grupoUsuario_ativo BIT,
    grupoUsuario_dataCadastro DATETIME
);

CREATE TABLE tblDORROVO_ImagemVistoriaBox (
    imagemVistoriaBox_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    vistoriaBox_id NUMERIC(18,0),
    imagemVistoriaBox_image NVARCHAR(MAX),
    imagemVistoriaBox_md5 VARCHAR(50),
    imagemVistoriaBox_tipo VARCHAR(2),
    imagemVistoria_latitude VARCHAR(MAX),
    imagemVistoria_longitude VARCHAR(MAX),
    imagemVistoriaBox_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_ImagemVistoriaSISCSV (
    vistoriaSISCSV_id NUMERIC(18,0),
    imagemVistoria_tipo VARCHAR(3),
    imagemVistoria_md5 VARCHAR(100),
    imagemVistoria_imagem VARBINARY(MAX),
    imagemVistoria_latitude VARCHAR(50),
    imagemVistoria_longitude VARCHAR(50)
);

CREATE TABLE tblECVMAX_ImagemVistoriaTO (
    imagemVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    vistoriaTO_id NUMERIC(18,0),
    imagemVistoria_tipo VARCHAR(3),
    imagemVistoria_md5 VARCHAR(100),
    imagemVistoria_imagem VARBINARY(MAX),
    imagemVistoria_latitude VARCHAR(50),
    imagemVistoria_longitude VARCHAR(50)
);

CREATE TABLE tblECVMAX_ItemFuncionalidadeGrupoUsuario (
    itemGrupoUsuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoUsuario_id NUMERIC(18,0),
    grupoFuncionalidade_id NUMERIC(18,0),
    itemFuncionalidade_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_ItemGrupoFuncionalidade (
    itemFuncionalidade_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    grupoFuncionalidade_id NUMERIC(18,0),
    itemFuncionalidade_codigo VARCHAR(MAX),
    itemFuncionalidade_descricao VARCHAR(MAX),
    itemFuncionalidade_info VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_ItemPagamento (
    itemPagamento_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    itemPagamento_valor DECIMAL(18,2),
    pagamento_id NUMERIC(18,0),
    formaPagamento_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_ItensVistoria (
    itensVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    itensVistoria_descricao VARCHAR(MAX),
    itensVistoria_codigo NUMERIC(18,0),
    grupoItensVistoria_codigo NUMERIC(18,0),
    itensVistoria_ativo BIT,
    itensVistoria_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_ItensVistoriaSP (
    Descricao VARCHAR(MAX),
    grupo_codigo NUMERIC(18,0),
    Codigo NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_LaudoSISCSV (
    laudoSISCSV_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    laudoSISCSV_video VARCHAR(MAX),
    empresa_id NUMERIC(18,0),
    laudoSISCSV_status VARCHAR(2),
    laudoSISCSV_dataCadastro DATETIME DEFAULT GETDATE(),
    veiculo_id NUMERIC(18,0),
    laudoSISCSV_autenticado BIT DEFAULT 0,
    laudoSISCSV_aprovado BIT,
    laudoSISCSV_mobile INT,
    laudoSISCSV_analise INT,
    ordemServico_id NUMERIC(18,0) DEFAULT 0,
    tipoLaudo_id NUMERIC(18,0),
    laudoSISCSV_valorBoleto VARCHAR(50),
    proprietario_id NUMERIC(18,0),
    usuario_idVistoriador NUMERIC(18,0),
    laudoSISCSV_numeroBoleto VARCHAR(50),
    usuario_id NUMERIC(18,0),
    laudoSISCSV_chassiColetado VARCHAR(50),
    laudoSISCSV_motorColetado VARCHAR(50),
    laudoSISCSV_plaqueta BIT,
    laudoSISCSV_dificilAcesso BIT,
    laudoSISCSV_recall BIT,
    laudoSISCSV_situacaoChassi VARCHAR(2),
    laudoSISCSV_origemChassi VARCHAR(2),
    laudoSISCSV_situacaoMotor VARCHAR(2),
    laudoSISCSV_dataVistoria DATETIME,
    laudoSISCSV_dataValidade DATETIME,
    laudoSISCSV_lacre VARCHAR(50),
    laudoSISCSV_observacao VARCHAR(MAX),
    laudoSISCSV_pdf VARBINARY(MAX),
    laudoSISCSV_numeroSISCSV VARCHAR(15),
    tipoPlacaInutulizada_id NUMERIC(18,0),
    laudoSISCSV_serialPlacaDianteira VARCHAR(20),
    laudoSISCSV_serialPlacaTraseira VARCHAR(20),
    projeto_id NUMERIC(18,0),
    tipoVistoriaSISCSV_id NUMERIC(18,0),
    laudoSISCSV_dataInicio DATETIME,
    laudoSISCSV_duracao NUMERIC(18,0),
    localPermitido_id NUMERIC(18,0)
);

CREATE TABLE tblDORROVO_LaudoTO (
    laudoTO_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    laudoTO_video VARCHAR(MAX),
    empresa_id NUMERIC(18,0),
    laudoTO_status VARCHAR(2),
    laudoTO_dataCadastro DATETIME DEFAULT GETDATE(),
    tipoVistoriaTO_id NUMERIC(18,0),
    veiculo_id NUMERIC(18,0),
    laudoTO_autenticado BIT DEFAULT 0,
    laudoTO_aprovado BIT,
    projeto_id NUMERIC(18,0),
    proprietario_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    usuario_idVistoriador NUMERIC(18,0),
    laudoTO_chassiColetado VARCHAR(50),
    laudoTO_motorColetado VARCHAR(50),
    laudoTO_plaqueta BIT,
    laudoTO_dificilAcesso BIT,
    laudoTO_recall BIT,
    laudoTO_situacaoChassi VARCHAR(2),
    laudoTO_origemChassi VARCHAR(2),
    laudoTO_situacaoMotor VARCHAR(2),
    laudoTO_dataVistoria DATETIME,
    laudoTO_dataValidade DATETIME,
    laudoTO_lacre VARCHAR(50),
    laudoTO_observacao VARCHAR(MAX),
    tipoPlacaInutulizada_id NUMERIC(18,0),
    laudoTO_serialPlacaDianteira VARCHAR(20),
    laudoTO_serialPlacaTraseira VARCHAR(20),
    laudoTO_numeroBoleto VARCHAR(50),
    laudoTO_analise INT,
    laudoTO_valorBoleto VARCHAR(50),
    tipoLaudo_id NUMERIC(18,0),
    videoVistoria_id NUMERIC(18,0),
    ordemServico_id NUMERIC(18,0) DEFAULT 0,
    laudoTO_mobile INT,
    laudoTO_dataInicio DATETIME,
    laudoTO_duracao NUMERIC(18,0),
    localPermitido_id NUMERIC(18,0),
    laudoTO_pdf VARBINARY(MAX),
    laudoTO_numeroSISCSV VARCHAR(15)
);

CREATE TABLE tblECVMAX_LocaisPermitidos (
    localPermitido_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    localPermitido_endereco VARCHAR(300),
    localPermitido_latitude VARCHAR(50),
    localPermitido_longitude VARCHAR(50),
    localPermitido_ativo BIT,
    localPermitido_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_LogTransacao (
    logTransacao_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoLog_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    logTransacao_descricao VARCHAR(500),
    logTransacao_dataCadastro DATETIME DEFAULT GETDATE(),
    tipolaudo NUMERIC(18,0),
    numeroLaudo NUMERIC(18,0)
);

CREATE TABLE tblDORROVO_MarcaModelo (
    marcaModelo_codigo NUMERIC(18,0),
    marcaModelo_descricao VARCHAR(150),
    marcaModelo_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_ModalidadesVistoriaSP (
    grupo_codigo NUMERIC(18,0),
    item_codigo NUMERIC(18,0),
    Codigo NUMERIC(18,0),
    Descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_MotivoVistoriaDF (
    motivoVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    motivoVistoria_codigo NUMERIC(18,0),
    motivoVistoria_descricao VARCHAR(MAX),
    motivoVistoria_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_Municipio (
    Municipio_ID INT IDENTITY(1,1) PRIMARY KEY,
    Municipio_Nome VARCHAR(MAX),
    Municipio_UF VARCHAR(MAX),
    Municipio_Codigo INT
);

CREATE TABLE tblECVMAX_MunicipioProdesp (
    Codigo NUMERIC(18,0),
    Nome VARCHAR(250),
    UF VARCHAR(2)
);

CREATE TABLE tblECVMAX_OrdemServico (
    ordemServico_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    ordemServico_codigo NUMERIC(18,0),
    ordemServico_status VARCHAR(1),
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    proprietario_id NUMERIC(18,0),
    veiculo_id NUMERIC(18,0),
    ordemServico_condutor VARCHAR(300),
    ordemServico_dataCadastro DATETIME,
    ordemServico_numeroLaudo NUMERIC(18,0),
    vistoriador_id NUMERIC(18,0),
    ordemServico_anoProcesso NUMERIC(18,0),
    ordemServico_nf VARCHAR(20),
    ordemServico_placa VARCHAR(10),
    ordemServico_chassi VARCHAR(35),
    ordemServico_renavam NUMERIC(18,0),
    ordemServico_uf VARCHAR(2),
    captador_id NUMERIC(18,0),
    projeto_id NUMERIC(18,0),
    ordemServico_numeroNF VARCHAR(MAX),
    ordemServico_dataEmissao DATETIME,
    tipoLaudo_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_Pagamento (
    pagamento_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    ordemServico_id NUMERIC(18,0),
    pagamento_ativo BIT,
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    pagamento_valorDesconto DECIMAL(18,2),
    pagamento_valorTotal DECIMAL(18,2),
    pagamento_valorPago DECIMAL(18,2),
    pagamento_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_PostoPatio (
    postoPatio_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    projeto_id NUMERIC(18,0),
    tipoPostoPatio_id NUMERIC(18,0),
    postoPatio_codigo NUMERIC(18,0),
    postoPatio_razaoSocial VARCHAR(MAX),
    postoPatio_fantasia VARCHAR(MAX),
    postoPatio_doc NUMERIC(18,0),
    postoPatio_cep VARCHAR(MAX),
    postoPatio_endereco VARCHAR(MAX),
    postoPatio_numero VARCHAR(MAX),
    postoPatio_complemento VARCHAR(MAX),
    postoPatio_bairro VARCHAR(MAX),
    Municipio_Codigo NUMERIC(18,0),
    postoPatio_telefone VARCHAR(MAX),
    postoPatio_latitude VARCHAR(MAX),
    postoPatio_longitude VARCHAR(MAX),
    postoPatio_ativo BIT,
    postoPatio_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_Projeto (
    projeto_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    projeto_uf VARCHAR(MAX),
    projeto_descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_Proprietario (
    proprietario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    proprietario_nomeRazao VARCHAR(150),
    proprietario_doc NUMERIC(18,0),
    proprietario_logradouro VARCHAR(150),
    proprietario_logradouroNumero VARCHAR(20),
    proprietario_bairro VARCHAR(150),
    proprietario_telefone1 NUMERIC(18,0),
    municipio_codigo NUMERIC(18,0),
    proprietario_cep VARCHAR(10),
    proprietario_complemento VARCHAR(100),
    proprietario_telefone2 NUMERIC(18,0),
    proprietario_email VARCHAR(150),
    proprietario_ativa BIT DEFAULT 1,
    proprietario_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_ServicoOs (
    servicoOs_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    servicoOs_valorCobrado DECIMAL(18,2),
    ordemServico_id NUMERIC(18,0),
    tipoVistoriaTO_id NUMERIC(18,0),
    servicoOs_valorDesconto DECIMAL(18,2)
);

CREATE TABLE tblECVMAX_SolicitacaoAcesso (
    solicitacaoAcesso_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    solicitacaoAcesso_mac VARCHAR(MAX),
    solicitacaoAcesso_networking VARCHAR(MAX),
    solicitacaoAcesso_ip VARCHAR(MAX),
    solicitacaoAcesso_status VARCHAR(MAX),
    solicitacaoAcesso_token VARCHAR(MAX),
    solicitacaoAcesso_dataCadastro DATETIME,
    solicitacaoAcesso_dataModificacao DATETIME
);

CREATE TABLE tblECVMAX_SolicitacaoSign (
    solicitacaoSign_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    solicitacaoSign_situacao VARCHAR(1),
    solicitacaoSign_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_SolicitacaoStreaming (
    solicitacaoStreaming_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    cameraPanoramica_id NUMERIC(18,0),
    solicitacaoStreaming_status VARCHAR(MAX),
    solicitacaoStreaming_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_TipoFotoUF (
    tipoFotoUF_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoFotoUF_nome VARCHAR(30),
    tipoFotoUF_descricao VARCHAR(150),
    tipoFotoUF_required BIT,
    tipoFotoUF_UF VARCHAR(2),
    tipoFotoUF_sigla VARCHAR(3),
    tipoveiculo_codigo NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_TipoPlacaInutilizada (
    tipoPlacaInutulizada_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoPlacaInutulizada_codigo NUMERIC(18,0),
    tipoPlacaInutulizada_descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_TiposVeiculosSP (
    grupo_codigo NUMERIC(18,0),
    item_codigo NUMERIC(18,0),
    modalidade_codigo NUMERIC(18,0),
    Codigo NUMERIC(18,0),
    Descricao VARCHAR(MAX)
);

CREATE TABLE tblECVMAX_TipoUsuario (
    tipoUsuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoUsuario_descricao VARCHAR(MAX)
);

CREATE TABLE tblDORROVO_TipoVeiculo (
    tipoVeiculo_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoveiculo_codigo NUMERIC(18,0),
    classificacaoVeiculo_codigo NUMERIC(18,0),
    tipoVeiculo_descricao VARCHAR(100),
    tipoVeiculo_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_TipoVistoriaTO (
    tipoVistoriaTO_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    tipoVistoriaTO_nome VARCHAR(100),
    tipoVistoriaTO_valorFixa DECIMAL(18,2),
    tipoVistoriaTO_valorMovel DECIMAL(18,2),
    motivoVistoria_id NUMERIC(18,0),
    tipoVistoriaTO_descricao VARCHAR(300),
    tipoVistoriaTO_ativo BIT,
    tipoVistoriaTO_dataCadastro DATETIME,
    tipoVistoriaTO_denatran BIT,
    projeto_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_UGC (
    ugc_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    ugc_cnpj NUMERIC(18,0),
    ugc_razao VARCHAR(150),
    ugc_nomeFantasia VARCHAR(150),
    ugc_codigoDenatran NUMERIC(18,0),
    ugc_cep VARCHAR(10),
    ugc_logradouro VARCHAR(150),
    ugc_logradouroNumero VARCHAR(20),
    ugc_complemento VARCHAR(100),
    ugc_bairro VARCHAR(150),
    municipio_codigo NUMERIC(18,0),
    ugc_telefone1 VARCHAR(15),
    ugc_telefone2 VARCHAR(15),
    ugc_email VARCHAR(150),
    ugc_inscMunicipal VARCHAR(50),
    ugc_inscEstadual VARCHAR(50),
    ugc_ativa BIT,
    ugc_projeto VARCHAR(2),
    ugc_logoMarca VARCHAR(MAX),
    ugc_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_Usuario (
    usuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_nome VARCHAR(150),
    usuario_cpf NUMERIC(18,0),
    empresa_id NUMERIC(18,0),
    usuario_ativo BIT,
    tipoUsuario_id NUMERIC(18,0),
    grupoUsuario_id NUMERIC(18,0),
    usuario_codigoDenatran NUMERIC(18,0),
    usuario_login VARCHAR(50),
    usuario_senha VARCHAR(10),
    usuario_email VARCHAR(150),
    usuario_assinatura VARCHAR(MAX),
    usuario_fotoPerfil VARCHAR(MAX),
    usuario_podecancelar BIT,
    usuario_podereenviar BIT,
    usuario_face VARBINARY(MAX)
);

CREATE TABLE tblECVMAX_UsuarioECVWeb (
    usuarioEcv_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    empresa_id NUMERIC(18,0)
);

CREATE TABLE tblECVMAX_UsuarioOnline (
    usuarioOnline_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    usuarioOnline_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblECVMAX_UsuarioWeb (
    usuario_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    usuario_tipo NUMERIC(18,0),
    grupoUsuario_id NUMERIC(18,0),
    usuario_cpf NUMERIC(18,0),
    usuario_nome VARCHAR(250),
    usuario_email VARCHAR(250),
    usuario_telefone VARCHAR(20),
    usuario_senha VARCHAR(50),
    usuario_foto VARCHAR(MAX),
    usuario_ativo BIT,
    tipoUsuario_id NUMERIC(18,0),
    usuario_certificado VARCHAR(MAX),
    usuario_senhaCertificado VARCHAR(50),
    usuario_dataAdmissao DATETIME,
    usuario_dataDesligamento DATETIME,
    usuario_motivoSuspensao VARCHAR(MAX),
    usuario_dataCadastro DATETIME
);

CREATE TABLE tblECVMAX_Veiculo (
    veiculo_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    marcaModelo_codigo NUMERIC(18,0),
    veiculo_placa VARCHAR(10),
    veiculo_chassi VARCHAR(50),
    tipoveiculo_codigo NUMERIC(18,0),
    carroceria_codigo NUMERIC(18,0),
    categoria_codigo NUMERIC(18,0),
    combustivel_codigo NUMERIC(18,0),
    cor_codigo NUMERIC(18,0),
    especie_codigo NUMERIC(18,0),
    tipoVeiculoClassificacao_codigo NUMERIC(18,0),
    Municipio_Codigo NUMERIC(18,0),
    veiculo_renavam NUMERIC(18,0),
    veiculo_notaFiscal VARCHAR(20),
    veiculo_anoFabricacao NUMERIC(18,0),
    veiculo_anoModelo NUMERIC(18,0),
    veiculo_carga DECIMAL(18,2),
    veiculo_pdt DECIMAL(18,2),
    veiculo_cmt DECIMAL(18,2),
    veiculo_tara DECIMAL(18,2),
    veiculo_passageiros NUMERIC(18,0),
    veiculo_potenca NUMERIC(18,0),
    veiculo_cilindrada NUMERIC(18,0),
    veiculo_km NUMERIC(18,0),
    veiculo_eixo NUMERIC(18,0),
    veiculo_novo BIT,
    veiculo_CodConsultaBIN NUMERIC(18,0),
    Municipio_Destino_Codigo NUMERIC(18,0),
    veiculo_motor VARCHAR(50),
    tipoOdometro VARCHAR(1)
);

CREATE TABLE tblECVMAX_VersaoSistema (
    versaoSistema_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    versaoSistema_sistema VARCHAR(50),
    versaoSistema_versao VARCHAR(20),
    versaoSistema_dataCadastro DATETIME DEFAULT GETDATE()
);

CREATE TABLE tblDORROVO_VideoBiometria (
    videoBiometria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    usuario_id NUMERIC(18,0),
    videoBiometria_video VARCHAR(MAX),
    videoBiometria_tipo INT,
    videoBiometria_DataCadastro DATETIME
);

CREATE TABLE tblDORROVO_VideoMobile (
    videomobile_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    videomobile_video VARCHAR(MAX),
    laudo_id NUMERIC(18,0),
    videomobile_tipo INT,
    videomobile_datacadastro DATETIME
);

CREATE TABLE tblDORROVO_VideoPanoramica (
    videoPanoramica_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    videoPanoramica_pathRemoto VARCHAR(500),
    videoVistoria_id NUMERIC(18,0),
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    veiculo_placa VARCHAR(8),
    videoPanoramica_pathLocal VARCHAR(500),
    videoPanoramica_dataCadastro DATETIME,
    ordemservico_id NUMERIC(18,0)
);

CREATE TABLE tblDORROVO_VideoVistoria (
    videoVistoria_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    usuario_id NUMERIC(18,0),
    ordemservico_id NUMERIC(18,0),
    cameraPanoramica_id NUMERIC(18,0),
    videoVistoria_path VARCHAR(500),
    videoVistoria_status VARCHAR(1),
    videoVistoria_placa VARCHAR(10),
    videoVistoria_dataCadastro DATETIME,
    videoVistoria_thumbnail VARCHAR(MAX)
);

CREATE TABLE tblDORROVO_VistoriaBox (
    vistoriaBox_id NUMERIC(18,0) IDENTITY(1,1) PRIMARY KEY,
    empresa_id NUMERIC(18,0),
    vistoriaBox_numero NUMERIC(18,0),
    vistoriaBox_placa VARCHAR(10),
    vistoriaBox_dataCadastro DATETIME DEFAULT GETDATE(),
    vistoriaBox_utilizada BIT DEFAULT 0
);

CREATE SYNONYM tblDORROVO_AnaliseRealizada FOR tblECVMAX_AnaliseRealizada;
CREATE SYNONYM tblDORROVO_ClassificacaoAplicavel FOR tblECVMAX_ClassificacaoAplicavel;
CREATE SYNONYM tblDORROVO_Empresa FOR tblECVMAX_Empresa;
CREATE SYNONYM tblECVMAX_ImagemVistoriaBox FOR tblDORROVO_ImagemVistoriaBox;
CREATE SYNONYM tblDORROVO_LaudoSISCSV FOR tblECVMAX_LaudoSISCSV;
CREATE SYNONYM tblECVMAX_LaudoTO FOR tblDORROVO_LaudoTO;
CREATE SYNONYM tblECVMAX_MarcaModelo FOR tblDORROVO_MarcaModelo;
CREATE SYNONYM tblDORROVO_OrdemServico FOR tblECVMAX_OrdemServico;
CREATE SYNONYM tblDORROVO_Proprietario FOR tblECVMAX_Proprietario;
CREATE SYNONYM tblDORROVO_ServicoOs FOR tblECVMAX_ServicoOs;
CREATE SYNONYM tblECVMAX_TipoVeiculo FOR tblDORROVO_TipoVeiculo;
CREATE SYNONYM tblDORROVO_TipoVistoriaTO FOR tblECVMAX_TipoVistoriaTO;
CREATE SYNONYM tblDORROVO_Usuario FOR tblECVMAX_Usuario;
CREATE SYNONYM tblDORROVO_Veiculo FOR tblECVMAX_Veiculo;
CREATE SYNONYM tblECVMAX_VideoPanoramica FOR tblDORROVO_VideoPanoramica;
CREATE SYNONYM tblECVMAX_VistoriaBox FOR tblDORROVO_VistoriaBox;
