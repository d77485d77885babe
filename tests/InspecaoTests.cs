using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Inspection types, checklists, media, payments, reports, configuration, documents, allowed places,
    // signatures and the SP checklist (J11-J13, J20, J23, J25-J28, J31, J33) through their controllers
    public class InspecaoTests
    {
        public InspecaoTests() { TestDatabase.Ensure(); }

        private static readonly Random sorteio = new Random();

        // ids and codes no other test uses
        private static long NovoId() { lock (sorteio) return sorteio.Next(1000000, int.MaxValue); }

        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        private static string Json(object objeto) { return JsonConvert.SerializeObject(objeto); }

        // rows of the tables the service only reads, written through the service's own connection
        private class Banco : TELRERA.DataBase
        {
            public void Executar(string sql)
            {
                openConnection();
                try
                {
                    Type comando = typeof(TELRERA.DataBase).GetField("CM", BindingFlags.NonPublic | BindingFlags.Instance).FieldType;
                    comando.GetMethod("ExecuteNonQuery").Invoke(Activator.CreateInstance(comando, sql, CN), null);
                }
                finally { closeConnection(); }
            }
        }

        private static void Sql(string sql) { new Banco().Executar(sql); }

        // a TO report of today for the company, with its vehicle, owner, inspector and inspection type
        private static long GravarLaudoTO(long empresa, string placa)
        {
            long id = NovoId();
            Sql($"INSERT INTO tblECVMAX_Veiculo (veiculo_id, veiculo_placa, veiculo_chassi, tipoveiculo_codigo) VALUES ({id}, '{placa}', '9BWZZZ377VT00{id % 10000:0000}', 2)");
            Sql($"INSERT INTO tblECVMAX_Proprietario (proprietario_id, proprietario_nomeRazao, proprietario_doc) VALUES ({id}, 'MARIA DA SILVA', 12345678909)");
            Sql($"INSERT INTO tblECVMAX_Usuario (usuario_id, usuario_nome, empresa_id) VALUES ({id}, 'JOAO VISTORIADOR', {empresa})");
            Sql($"INSERT INTO tblECVMAX_TipoVistoriaTO (tipoVistoriaTO_id, tipoVistoriaTO_nome, tipoVistoriaTO_descricao) VALUES ({id}, 'TRANSFERENCIA', 'TRANSFERENCIA DE PROPRIEDADE')");
            Sql("INSERT INTO tblDORROVO_LaudoTO (laudoTO_id, empresa_id, veiculo_id, proprietario_id, usuario_idVistoriador, tipoVistoriaTO_id, tipoLaudo_id, laudoTO_status, laudoTO_aprovado, laudoTO_autenticado, laudoTO_analise, laudoTO_valorBoleto, laudoTO_video, laudoTO_dataCadastro)"
                + $" VALUES ({id}, {empresa}, {id}, {id}, {id}, {id}, 2, 'N', 1, 0, 0, 'R$ 150,50', 'videos/360/{id}.mp4', '{DateTime.Now:yyyy-MM-dd HH:mm:ss}')");
            return id;
        }

        private static string FiltrosDoDia(long empresa)
        {
            return Json(new Filtros { empresa_id = empresa, dataInicial = DateTime.Today, dataFinal = DateTime.Today, placa = "", chassi = "", status = "" });
        }

        [Fact]
        public void TipoLaudoSalvaAtualizaELista()
        {
            long projeto = NovoId();
            var controle = new SELSATOR.TIPO_LAUDO.TipoLaudo();
            var tipo = new TipoVistoriaTO { projeto_id = projeto, tipoVistoriaTO_nome = "TRANSFERENCIA " + projeto, tipoVistoriaTO_descricao = "TRANSFERENCIA", tipoVistoriaTO_valorFixa = 120.5m, tipoVistoriaTO_valorMovel = 180m, tipoVistoriaTO_ativo = true };
            Assert.Equal(0, De<TipoVistoriaTO>(controle.SalvarTipoLaudoTO(Json(tipo))).codigoResultado);

            var salvo = Assert.Single(De<List<TipoVistoriaTO>>(controle.GetAllTipoLaudoTO(projeto)));
            Assert.Equal(120.5m, salvo.tipoVistoriaTO_valorFixa);
            Assert.Equal(salvo.tipoVistoriaTO_id, De<TipoVistoriaTO>(controle.GetTipoLaudoTOByName(tipo.tipoVistoriaTO_nome)).tipoVistoriaTO_id);

            salvo.tipoVistoriaTO_ativo = false;
            Assert.Equal(0, De<TipoVistoriaTO>(controle.AtualizarTipoLaudoTO(Json(salvo))).codigoResultado);
            Assert.Single(De<List<TipoVistoriaTO>>(controle.GetAllTipoLaudoTOByStatus(false, projeto)));
            Assert.Null(De<List<TipoVistoriaTO>>(controle.GetAllTipoLaudoTOByStatus(true, projeto)));
            Assert.False(De<TipoVistoriaTO>(controle.GetTipoLaudoTOById(salvo.tipoVistoriaTO_id)).tipoVistoriaTO_ativo);
        }

        [Fact]
        public void TipoLaudoDesconhecidoOuJsonVazioVoltaComoErro()
        {
            var controle = new SELSATOR.TIPO_LAUDO.TipoLaudo();
            Assert.Equal(-1, De<TipoVistoriaTO>(controle.GetTipoLaudoTOById(NovoId())).codigoResultado);
            Assert.Equal("", controle.SalvarTipoLaudoTO(""));
        }

        [Fact]
        public void TiposDePlacaInutilizadaECodigoDeErroDENATRAN()
        {
            long codigo = NovoId();
            Sql($"INSERT INTO tblECVMAX_TipoPlacaInutilizada (tipoPlacaInutulizada_codigo, tipoPlacaInutulizada_descricao) VALUES ({codigo}, 'PLACA EXTRAVIADA')");
            Sql($"INSERT INTO tblECVMAX_CodigoErroDENATRAN (codigoErroDENATRAN_codigo, codigoErroDENATRAN_descricao) VALUES ({codigo}, 'Chassi nao confere')");

            Assert.Contains(De<List<TipoPlacaInutilizada>>(new SELSATOR.TIPOPLACA.TipoPlaca().GetAllTipoPlacaInutilizada()),
                t => t.tipoPlacaInutulizada_codigo == codigo && t.tipoPlacaInutulizada_descricao == "PLACA EXTRAVIADA");

            var erro = new SELSATOR.ERRODENATRAN.CodigoErroDENATRAN();
            Assert.Equal("CHASSI NAO CONFERE", De<CodigoErroDENATRAN>(erro.GetErroDENATRANByCodigo(codigo)).codigoErroDENATRAN_descricao);
            Assert.Null(De<CodigoErroDENATRAN>(erro.GetErroDENATRANByCodigo(-codigo)));
        }

        // item codes repeat from group to group, and the rows of a classification come in any order
        [Fact]
        public void CheckListSISCSVPorClassificacaoItemECondicao()
        {
            long grupo = NovoId(), outro = grupo + 1, classificacao = NovoId();
            Sql($"INSERT INTO tblECVMAX_GrupoItensVistoria (grupoItensVistoria_codigo, grupoItensVistoria_descricao, grupoItensVistoria_ativo) VALUES ({grupo}, 'VIDROS', 1), ({outro}, 'PNEUS', 1)");
            Sql($"INSERT INTO tblECVMAX_ItensVistoria (grupoItensVistoria_codigo, itensVistoria_codigo, itensVistoria_descricao, itensVistoria_ativo) VALUES ({grupo}, 1, 'PARA-BRISA', 1), ({grupo}, 2, 'VIGIA', 1), ({outro}, 1, 'DIANTEIRO', 1)");
            Sql("INSERT INTO tblECVMAX_CondicaoItem (grupoItensVistoria_codigo, itensVistoria_codigo, condicaoItem_codigo, condicaoItem_descricao)"
                + $" VALUES ({outro}, 1, 2, 'CARECA'), ({grupo}, 1, 1, 'TRINCADO'), ({grupo}, 1, 2, 'QUEBRADO'), ({grupo}, 2, 1, 'AUSENTE')");
            Sql($"INSERT INTO tblECVMAX_ClassificacaoAplicavel (classificacaoVeiculo_codigo, grupoItensVistoria_codigo, itensVistoria_codigo) VALUES ({classificacao}, {grupo}, 1), ({classificacao}, {outro}, 1), ({classificacao}, {grupo}, 2)");
            var controle = new SELSATOR.CHECKLIST.CheckListSISCSV();

            var checkList = De<List<CheckList>>(controle.getCheckListSISCSVByClassificacaoCodigo(classificacao));
            Assert.Equal(new[] { grupo, outro }, checkList.Select(c => c.grupo.grupoItensVistoria_codigo));
            Assert.Equal(new[] { "PARA-BRISA", "VIGIA" }, checkList[0].itens.Select(i => i.item.itensVistoria_descricao));
            Assert.Equal(new[] { "TRINCADO", "QUEBRADO" }, checkList[0].itens[0].condicoes.Select(c => c.condicaoItem_descricao));
            Assert.Equal("AUSENTE", Assert.Single(De<List<CondicaoItem>>(controle.getAllCondicoesItem(grupo, 2))).condicaoItem_descricao);
            Assert.Equal("GRUPO: VIDROS - ITEM: PARA-BRISA - CONDIÇÃO: QUEBRADO", controle.GetDescricaoGrupoItemCondicao((int)grupo, 1, 2));
            Assert.Null(De<List<CheckList>>(controle.getCheckListSISCSVByClassificacaoCodigo(-classificacao)));
        }

        [Fact]
        public void VideoEImagensDoLaudo()
        {
            long empresa = NovoId();
            long laudo = GravarLaudoTO(empresa, "ABC1D23");
            Assert.True(new TELRERA.IMAGENS.Imagens().salvarImagensTO(laudo, new List<ImagemVistoria>
            {
                new ImagemVistoria { imagemVistoria_tipo = "TRA", imagemVistoria_md5 = "md5-traseira", imagemVistoria_imagem = new byte[] { 1, 2, 3 }, imagemVistoria_latitude = "-10.18", imagemVistoria_longitude = "-48.33" }
            }));
            var controle = new SELSATOR.VIDEOVISTORIA.VideoVistoria();

            Assert.Equal(laudo, Assert.Single(De<List<RelatorioLaudoTO>>(controle.GetRelatorioVideoVistoria(FiltrosDoDia(empresa)))).laudoTO_id);
            Assert.Equal($"videos/360/{laudo}.mp4", controle.GetVideo360ByLaudoId(laudo));
            var imagem = Assert.Single(De<List<ImagemVistoria>>(controle.GetImagensByLaudoId(laudo, 2)));
            Assert.Equal("md5-traseira", imagem.imagemVistoria_md5);
            Assert.Equal(new byte[] { 1, 2, 3 }, imagem.imagemVistoria_imagem);
            Assert.Equal("", controle.GetImagensByLaudoId(laudo, 1));
            Assert.Equal("", controle.GetRelatorioVideoVistoria(""));
        }

        [Fact]
        public void FormaDePagamentoEPagamentoDaOrdemDeServico()
        {
            long empresa = NovoId(), ordemServico = NovoId();
            var formas = new SELSATOR.FINANCEIRO.FormaPagamento();
            Assert.Equal(0, De<FormaPagamento>(formas.SalvarFormaPagamento(Json(new FormaPagamento { empresa_id = empresa, formaPagamento_descricao = "PIX" }))).codigoResultado);
            Assert.Equal(-1, De<FormaPagamento>(formas.SalvarFormaPagamento(Json(new FormaPagamento { empresa_id = empresa, formaPagamento_descricao = "PIX" }))).codigoResultado);
            long pix = Assert.Single(De<List<FormaPagamento>>(formas.GetAllFormaPagamentoByEmpresaID(empresa))).formaPagamento_id;

            var pagamentos = new SELSATOR.FINANCEIRO.Pagamento();
            var pagamento = new PagamentoCompleto
            {
                pagamento = new Pagamento { empresa_id = empresa, usuario_id = 1, ordemServico_id = ordemServico, pagamento_valorTotal = 150.5m, pagamento_valorPago = 150.5m, pagamento_ativo = true },
                itemPagamentos = new List<ItemPagamento> { new ItemPagamento { formaPagamento_id = pix, itemPagamento_valor = 150.5m } }
            };
            Assert.Equal(0, De<PagamentoCompleto>(pagamentos.SalvarPagamento(Json(pagamento))).codigoResultado);
            Assert.Equal(150.5m, Assert.Single(De<PagamentoCompleto>(pagamentos.GetPagamentoAtivoByOrdemServico(empresa, ordemServico)).itemPagamentos).itemPagamento_valor);
            Assert.Equal(150.5m, Assert.Single(De<ResumoPagamento>(formas.GetResumoPagamento(empresa, Json(new[] { ordemServico }))).resumoFormaPagamentos).valorTotalFormaPagamento);
            Assert.Equal("PIX", formas.GetFormasPagamentoByOrdemServicoID(ordemServico));

            Assert.Equal(0, De<PagamentoCompleto>(pagamentos.DesativarPagamentoByOrdemServicoID(empresa, ordemServico, 1)).codigoResultado);
            Assert.Equal(-1, De<PagamentoCompleto>(pagamentos.GetPagamentoAtivoByOrdemServico(empresa, ordemServico)).codigoResultado);
            Assert.Equal(-1, De<FormaPagamento>(formas.GetFormaPagamentoById(-pix)).codigoResultado);
            Assert.Equal(-1, De<PagamentoCompleto>(pagamentos.SalvarPagamento("")).codigoResultado);
        }

        [Fact]
        public void RelatorioTOEDashboardDoMes()
        {
            long empresa = NovoId();
            long laudo = GravarLaudoTO(empresa, "XYZ9K88");

            var linha = Assert.Single(De<List<RelatorioLaudoTO>>(new SELSATOR.RELATORIO.LautoTO().getRelatotioVistoriaTO(FiltrosDoDia(empresa))));
            Assert.Equal(laudo, linha.laudoTO_id);
            Assert.Equal("XYZ9K88", linha.veiculo_placa);
            Assert.Equal("TRANSFERENCIA", linha.tipoVistoriaTO_nome);
            Assert.Equal("JOAO VISTORIADOR", linha.usuario_nome);
            Assert.Equal(150.5m, linha.laudoTO_valorBoleto);

            var dashboard = new SELSATOR.DASHBOARD.DashBoard();
            string mes = DateTime.Today.ToString("yyyy-MM");
            Assert.Equal("1", dashboard.GetTotalLaudoTO(empresa, mes));
            Assert.Equal("1", dashboard.GetTotalLaudoTOConforme(empresa, mes));
            Assert.Equal("0", dashboard.GetTotalLaudoTONaoConforme(empresa, mes));
            Assert.Null(De<List<RelatorioLaudoTO>>(new SELSATOR.RELATORIO.LautoTO().getRelatotioVistoriaTO("")));
        }

        [Fact]
        public void ConfiguracoesGeraisDaEmpresa()
        {
            long empresa = NovoId();
            var controle = new SELSATOR.CONFIGURACAO.Configuracao();
            var configuracao = new ConfiguracaoGeral { empresa_id = empresa, configuracaoGeral_projeto = "TO", configuracaoGeral_MesaAnalise = 1, configuracaoGeral_distancia = 500, configuracaoGeral_videoMovel = true };

            Assert.Equal("true", controle.SalvarConfiguracoesGerais(new List<ConfiguracaoGeral> { configuracao }));
            var salva = Assert.Single(De<List<ConfiguracaoGeral>>(controle.GetAllConfiguracaoGeralByEmpresaId(empresa)));
            Assert.Equal(500, salva.configuracaoGeral_distancia);
            Assert.True(salva.configuracaoGeral_videoMovel);
            Assert.Equal("false", controle.SalvarConfiguracoesGerais(new List<ConfiguracaoGeral>()));
            Assert.Null(De<List<ConfiguracaoGeral>>(controle.GetAllConfiguracaoGeralByEmpresaId(-empresa)));
        }

        [Fact]
        public void DocumentosDaEmpresa()
        {
            long empresa = NovoId();
            var controle = new SELSATOR.DOCUMENTO.Documento();
            var documento = new Documentos { empresa_id = empresa, documento_nome = "ALVARA", documento_documento = Convert.ToBase64String(new byte[] { 37, 80, 68, 70 }), documento_validade = "2030-01-31" };

            Assert.Equal(0, De<Documentos>(controle.SalvarDocumento(Json(documento))).codigoResultado);
            var salvo = Assert.Single(De<List<Documentos>>(controle.GetAllDOcumentoByEmpresaId(empresa)));
            Assert.Equal("ALVARA", salvo.documento_nome);
            Assert.Equal("true", controle.DesativarDocumento(salvo.documento_id));
            Assert.Null(De<List<Documentos>>(controle.GetAllDOcumentoByEmpresaId(empresa)));
            Assert.Equal("false", controle.DesativarDocumento(-salvo.documento_id));
            Assert.Equal("", controle.SalvarDocumento(""));
        }

        [Fact]
        public void LocaisPermitidosSalvaListaEDesativa()
        {
            var controle = new SELSATOR.LOCAISPERMITIDOS.LocaisPermitidos();
            string endereco = "AV. JK, " + NovoId() + " - PALMAS";
            var local = De<LocaisPermitidos>(controle.SalvarLocalPermitido(Json(new LocaisPermitidos { localPermitido_endereco = endereco, localPermitido_latitude = "-10.184", localPermitido_longitude = "-48.333" })));

            Assert.True(local.localPermitido_id > 0);
            Assert.Contains(De<List<LocaisPermitidos>>(controle.GetAllLocaisPermitidos()), l => l.localPermitido_id == local.localPermitido_id && l.localPermitido_endereco == endereco);
            Assert.Equal("true", controle.DesativarLocalPermitido(local.localPermitido_id));
            Assert.DoesNotContain(De<List<LocaisPermitidos>>(controle.GetAllLocaisPermitidos()) ?? new List<LocaisPermitidos>(), l => l.localPermitido_id == local.localPermitido_id);
            Assert.Equal("false", controle.DesativarLocalPermitido(-local.localPermitido_id));
            Assert.Equal("", controle.SalvarLocalPermitido(""));
        }

        [Fact]
        public void SolicitacaoDeAssinaturaPendenteEAtualizada()
        {
            var controle = new SELSATOR.SIGNATURE.SignatureDocument();
            var solicitacao = De<SolicitacaoSign>(controle.InsertSolicitacaoSign(Json(new SolicitacaoSign { empresa_id = NovoId(), usuario_id = 7, solicitacaoSign_situacao = "P" })));

            Assert.True(solicitacao.solicitacaoSign_id > 0);
            Assert.Contains(De<List<SolicitacaoSign>>(controle.GetAllSolicitacoesPendentes()), s => s.solicitacaoSign_id == solicitacao.solicitacaoSign_id);
            solicitacao.solicitacaoSign_situacao = "A";
            Assert.Equal(0, De<SolicitacaoSign>(controle.UpdateSolicitacaoSign(Json(solicitacao))).codigoResultado);
            Assert.Equal("A", De<SolicitacaoSign>(controle.GetSolicitacaoSignById(solicitacao.solicitacaoSign_id)).solicitacaoSign_situacao);
            Assert.Equal(-1, De<SolicitacaoSign>(controle.GetSolicitacaoSignById(-solicitacao.solicitacaoSign_id)).codigoResultado);
            Assert.Equal("", controle.InsertSolicitacaoSign(""));
        }

        [Fact]
        public void CheckListSPPorTipoDeVeiculoEModalidade()
        {
            var modalidade = new LANREDOR.PRODESP.ModalidadesVistoria { Codigo = 3, Descricao = "TRANSFERENCIA", TiposVeiculos = new List<LANREDOR.PRODESP.TiposVeiculos> { new LANREDOR.PRODESP.TiposVeiculos { Codigo = 2, Descricao = "AUTOMOVEL" } } };
            var checkList = new LANREDOR.PRODESP.CheckListProdesp
            {
                GruposItensVistorias = new List<LANREDOR.PRODESP.GruposItensVistoria>
                {
                    new LANREDOR.PRODESP.GruposItensVistoria
                    {
                        Codigo = 1, Descricao = "IDENTIFICACAO",
                        ItensVistoria = new List<LANREDOR.PRODESP.ItensVistoria>
                        {
                            new LANREDOR.PRODESP.ItensVistoria { Codigo = 1, Descricao = "CHASSI", ModalidadesVistoria = new List<LANREDOR.PRODESP.ModalidadesVistoria> { modalidade },
                                CondicoesItensVistoria = new List<LANREDOR.PRODESP.CondicoesItensVistoria> { new LANREDOR.PRODESP.CondicoesItensVistoria { Codigo = 1, Descricao = "ADULTERADO" } } },
                            new LANREDOR.PRODESP.ItensVistoria { Codigo = 2, Descricao = "MOTOR", ModalidadesVistoria = new List<LANREDOR.PRODESP.ModalidadesVistoria>() }
                        }
                    }
                }
            };
            var controle = new SELSATOR.PRODESP.CHECKLIST.CheckList();

            Assert.Equal(0, De<LANREDOR.PRODESP.CheckListProdesp>(controle.SyncronizaCheckListProdeSP(Json(checkList))).codigoResultado);
            var grupo = Assert.Single(De<LANREDOR.PRODESP.CheckListProdesp>(controle.GetCheckListSP(2, 3)).GruposItensVistorias);
            var item = Assert.Single(grupo.ItensVistoria);
            Assert.Equal("CHASSI", item.Descricao);
            Assert.Equal("ADULTERADO", Assert.Single(item.CondicoesItensVistoria).Descricao);
            Assert.Equal("TRANSFERENCIA", Assert.Single(De<List<LANREDOR.PRODESP.ModalidadesVistoria>>(controle.GetAllModalidadesVistoria())).Descricao);
            Assert.Equal(-1, De<LANREDOR.PRODESP.CheckListProdesp>(controle.GetCheckListSP(9, 3)).codigoResultado);
            Assert.Equal(-1, De<LANREDOR.PRODESP.CheckListProdesp>(controle.SyncronizaCheckListProdeSP("")).codigoResultado);
        }

        // the company's IP goes to its remote panoramic cameras, the local ones keep theirs
        [Fact]
        public void CamerasRemotasRecebemOIpDaEmpresa()
        {
            long empresa = NovoId();
            Sql($"INSERT INTO tblECVMAX_CamerasPanoramicas (empresa_id, cameraPanoramica_ip, cameraPanoramica_name, cameraPanoramica_remota) VALUES ({empresa}, '192.168.0.10', 'BOX 1', 0), ({empresa}, '0.0.0.0', 'PATIO', 1)");
            var cameras = new TELRERA.CAMERAS.Cameras();

            cameras.SetIpClientEmpresa(empresa, "203.0.113.7");
            var ips = cameras.GetAllCamerasPanoramicasByEmpresaId(empresa).ToDictionary(c => c.cameraPanoramica_name, c => c.cameraPanoramica_ip);
            Assert.Equal("192.168.0.10", ips["BOX 1"]);
            Assert.Equal("203.0.113.7", ips["PATIO"]);
        }
    }
}
