using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // J16 mobile authentication end to end against the DENATRAN and DETRANNET stand-ins on 127.0.0.1:8080
    // (their vehicles and processes: stubs/web/data/wssisecvdenatran.json and vistoriaveicular.json)
    public class AutenticacaoTests
    {
        public AutenticacaoTests() { TestDatabase.Ensure(); }

        [Fact]
        public void LaudoSISCSVMobileRegistradoNoDenatranEAutenticado()
        {
            long laudo_id = Laudos.SISCSV("BRA2E19", 500001, 41019);
            long empresa_id = Convert.ToInt64(Laudos.Linha("SELECT empresa_id FROM tblECVMAX_LaudoSISCSV WHERE laudoSISCSV_id = " + laudo_id)[0]);
            var autenticacao = new SELSATOR.AUTENTICACAO.Autenticacao();
            Assert.Single(JsonConvert.DeserializeObject<List<LaudoEmitido>>(autenticacao.getAutenticacao(empresa_id, "127.0.0.1")));
            LaudoEmitido lau = Autenticar(laudo_id, false);
            Assert.Equal("[]", autenticacao.getAutenticacao(empresa_id, "127.0.0.1"));
            Assert.Equal(0, lau.codigoResultado);
            Assert.Null(lau.descricaoResultado);
            Assert.Matches(@"^\d+-\d$", lau.laudo.laudo_numeroSISCSV);
            Assert.Equal("N", lau.laudo.laudo_status);
            DataRow gravado = Laudos.Linha("SELECT laudoSISCSV_autenticado, laudoSISCSV_numeroSISCSV, laudoSISCSV_pdf FROM tblECVMAX_LaudoSISCSV WHERE laudoSISCSV_id = " + laudo_id);
            Assert.True(Convert.ToBoolean(gravado["laudoSISCSV_autenticado"]));
            Assert.Equal(lau.laudo.laudo_numeroSISCSV, gravado["laudoSISCSV_numeroSISCSV"]);
            Assert.StartsWith("%PDF-", System.Text.Encoding.ASCII.GetString((byte[])gravado["laudoSISCSV_pdf"], 0, 5));
        }

        [Fact]
        public void ConsultaBINRecusadaPeloDenatranEhRefeitaEORegistroRepetido()
        {
            // the vehicle has no BIN consult: DENATRAN answers 3061, the code consults the vehicle and registers again
            long laudo_id = Laudos.SISCSV("ABC-1234", 0, 41020);
            LaudoEmitido lau = Autenticar(laudo_id, false);
            Assert.Equal(0, lau.codigoResultado);
            Assert.Matches(@"^\d+-\d$", lau.laudo.laudo_numeroSISCSV);
            DataRow veiculo = Laudos.Linha("SELECT veiculo_CodConsultaBIN FROM tblECVMAX_Veiculo WHERE veiculo_id = " + lau.laudo.veiculo_id);
            Assert.NotEqual(0L, Convert.ToInt64(veiculo["veiculo_CodConsultaBIN"]));
        }

        [Fact]
        public void LaudoTOMobileInformadoAoDetranNetEAutenticadoComPdf()
        {
            long laudo_id = Laudos.TO("MVX1234", 41017);
            LaudoEmitido lau = Autenticar(laudo_id, true);
            Assert.Equal(0, lau.codigoResultado);
            Assert.True(Convert.ToBoolean(Laudos.Linha("SELECT laudoTO_autenticado FROM tblDORROVO_LaudoTO WHERE laudoTO_id = " + laudo_id)[0]));
            string pdf = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(Convert.FromBase64String(lau.laudo.laudo_pathPdf));
            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.Contains("(Placa: MVX1234", pdf);
            var consulta = JsonConvert.DeserializeObject<LANREDOR.DETRANTO.ConsultaLaudo>(new SELSATOR.DETRANTO.DetranTO().ConsultaLaudo(2025, 41017));
            Assert.Equal("APROVADO", consulta.ResultadoLaudo);
        }

        private static LaudoEmitido Autenticar(long laudo_id, bool to)
        {
            var autenticacao = new SELSATOR.AUTENTICACAO.Autenticacao();
            return JsonConvert.DeserializeObject<LaudoEmitido>(to ? autenticacao.AutenticaLaudoTOMobile(laudo_id) : autenticacao.AutenticaLaudoSISECVMobile(laudo_id));
        }
    }

    // A mobile report waiting for authentication, written in the test database with the tables the authentication reads.
    internal class Laudos : TELRERA.DataBase
    {
        public static long SISCSV(string placa, long codConsultaBIN, long numeroProcesso)
        {
            Laudos b = new Laudos();
            object[] ids = b.Comuns(placa, codConsultaBIN, numeroProcesso);
            long laudo_id = b.Inserir("INSERT INTO tblECVMAX_LaudoSISCSV (empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_idVistoriador, ordemServico_id, laudoSISCSV_status, laudoSISCSV_aprovado, laudoSISCSV_autenticado, laudoSISCSV_mobile, laudoSISCSV_chassiColetado, laudoSISCSV_motorColetado, laudoSISCSV_plaqueta, laudoSISCSV_dificilAcesso, laudoSISCSV_recall, laudoSISCSV_situacaoMotor, laudoSISCSV_dataVistoria, laudoSISCSV_dataValidade, laudoSISCSV_lacre, laudoSISCSV_observacao, tipoPlacaInutulizada_id, tipoLaudo_id, projeto_id) VALUES (?, ?, ?, ?, ?, ?, 'N', 1, 0, 1, 'CHASSI', 'MOTOR', 0, 0, 0, 'N', ?, ?, 'L1', 'SEM AVARIAS', 0, 1, 1)", ids);
            b.Filhos(laudo_id, numeroProcesso, "tblECVMAX_ImagemVistoriaSISCSV (vistoriaSISCSV_id", "tblECVMAX_CheckListVistoria", "tblECVMAX_DadosDetrannetLaudo");
            return laudo_id;
        }

        public static long TO(string placa, long numeroProcesso)
        {
            Laudos b = new Laudos();
            object[] ids = b.Comuns(placa, 0, numeroProcesso);
            long laudo_id = b.Inserir("INSERT INTO tblDORROVO_LaudoTO (empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_idVistoriador, ordemServico_id, laudoTO_status, laudoTO_aprovado, laudoTO_autenticado, laudoTO_mobile, laudoTO_chassiColetado, laudoTO_motorColetado, laudoTO_plaqueta, laudoTO_dificilAcesso, laudoTO_recall, laudoTO_situacaoMotor, laudoTO_dataVistoria, laudoTO_dataValidade, laudoTO_lacre, laudoTO_observacao, tipoPlacaInutulizada_id, tipoVistoriaTO_id, tipoLaudo_id, projeto_id) VALUES (?, ?, ?, ?, ?, ?, 'N', 1, 0, 1, 'CHASSI', 'MOTOR', 0, 0, 0, 'N', ?, ?, 'L1', 'SEM AVARIAS', 0, 1, 2, 1)", ids);
            b.Filhos(laudo_id, numeroProcesso, "tblECVMAX_ImagemVistoriaTO (vistoriaTO_id", "tblECVMAX_CheckListVistoriaTO", "tblECVMAX_DadosDetrannetLaudoTO");
            return laudo_id;
        }

        public static DataRow Linha(string sql)
        {
            return new Laudos().select(sql).Tables["TBL"].Rows[0];
        }

        // company (DENATRAN ECV 9001), inspector (7001), owner, vehicle and service order of the DETRANNET process
        private object[] Comuns(string placa, long codConsultaBIN, long numeroProcesso)
        {
            if (select("SELECT projeto_id FROM tblECVMAX_Projeto WHERE projeto_uf = 'TO'") == null)
            {
                Inserir("INSERT INTO tblECVMAX_Projeto (projeto_uf, projeto_descricao) VALUES ('TO', 'TOCANTINS')");
                Inserir("INSERT INTO tblECVMAX_Municipio (Municipio_Nome, Municipio_UF, Municipio_Codigo) VALUES ('PALMAS', 'TO', 9341)");
            }
            long empresa_id = Inserir("INSERT INTO tblECVMAX_Empresa (empresa_cnpj, empresa_razao, empresa_projeto, empresa_ativa, empresa_codigoDenatran) VALUES (12345678000195, 'ECV TESTE', 'TO', 1, 9001)");
            long usuario_id = Inserir("INSERT INTO tblECVMAX_Usuario (usuario_nome, empresa_id, usuario_ativo, usuario_codigoDenatran) VALUES ('VISTORIADOR TESTE', ?, 1, 7001)", empresa_id);
            long proprietario_id = Inserir("INSERT INTO tblECVMAX_Proprietario (proprietario_nomeRazao, proprietario_doc, proprietario_logradouro, proprietario_logradouroNumero, proprietario_bairro, proprietario_cep, proprietario_complemento, municipio_codigo, proprietario_telefone1) VALUES ('ANA BEATRIZ SOUZA', 39053344705, 'QUADRA 104 NORTE', '12', 'PLANO DIRETOR NORTE', '77006-010', '', 9341, 63999990000)");
            long veiculo_id = Inserir("INSERT INTO tblECVMAX_Veiculo (veiculo_placa, veiculo_chassi, veiculo_renavam, marcaModelo_codigo, tipoveiculo_codigo, carroceria_codigo, categoria_codigo, combustivel_codigo, cor_codigo, especie_codigo, Municipio_Codigo, Municipio_Destino_Codigo, veiculo_anoFabricacao, veiculo_anoModelo, veiculo_carga, veiculo_pdt, veiculo_cmt, veiculo_passageiros, veiculo_potenca, veiculo_cilindrada, veiculo_km, veiculo_CodConsultaBIN, tipoVeiculoClassificacao_codigo, veiculo_notaFiscal, veiculo_tara, veiculo_eixo, veiculo_novo) VALUES (?, 'CHASSI', 1234567890, 155013, 6, 999, 1, 16, 11, 1, 9341, 9341, 2019, 2020, 0.45, 1.4, 1.9, 5, 84, 999, 35120, ?, 1, '', 0.95, 2, 0)", placa, codConsultaBIN);
            long os_id = Inserir("INSERT INTO tblECVMAX_OrdemServico (ordemServico_codigo, ordemServico_status, empresa_id, usuario_id, proprietario_id, veiculo_id, vistoriador_id, ordemServico_numeroLaudo, ordemServico_anoProcesso, ordemServico_placa, ordemServico_dataCadastro) VALUES (1, 'A', ?, ?, ?, ?, ?, ?, 2025, ?, GETDATE())", empresa_id, usuario_id, proprietario_id, veiculo_id, usuario_id, numeroProcesso, placa);
            return new object[] { empresa_id, proprietario_id, veiculo_id, usuario_id, usuario_id, os_id, DateTime.Now, DateTime.Now.AddDays(30) };
        }

        // one photo, one checklist condition and the DETRANNET process of the report
        private void Filhos(long laudo_id, long numeroProcesso, string imagem, string checkList, string detrannet)
        {
            byte[] foto;
            using (Bitmap b = new Bitmap(16, 12))
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Jpeg);
                foto = ms.ToArray();
            }
            Inserir("INSERT INTO " + imagem + ", imagemVistoria_tipo, imagemVistoria_md5, imagemVistoria_imagem) VALUES (?, 'FRO', 'MD5', ?)", laudo_id, foto);
            Inserir("INSERT INTO " + checkList + " (vistoria_id, grupoItensVistoria_codigo, itensVistoria_codigo, condicaoItem_codigo) VALUES (?, 1, 1, 1)", laudo_id);
            Inserir("INSERT INTO " + detrannet + " (idLaudo, detrannet_numeroProcesso, detrannet_anoProcesso, detrannet_remarcarMotor, detrannet_remarcarChassi, detrannet_criticarMotor, detrannet_baixarVeiculo, detrannet_mudarPlaca, detrannet_motorNaoVisualizado) VALUES (?, ?, 2025, 0, 0, 0, 0, 0, 0)", laudo_id, numeroProcesso);
        }

        private long Inserir(string sql, params object[] valores)
        {
            openConnection();
            Novo(ref CM, sql + "; SELECT SCOPE_IDENTITY()");
            for (int i = 0; i < valores.Length; i++)
                CM.Parameters.AddWithValue("p" + i, valores[i]);
            object id = CM.ExecuteScalar();
            closeConnection();
            return id == null || id == DBNull.Value ? 0 : Convert.ToInt64(id);
        }

        // a command of the OleDb stand-in, whose type the field gives (System.Data has one of the same name)
        private void Novo<T>(ref T comando, string sql)
        {
            comando = (T)Activator.CreateInstance(typeof(T), sql, CN);
        }
    }
}
