using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // Jobs J02 (solicitacao de acesso), J03 (login), J04 (usuarios), J05 (grupos) e J07 (empresas e UGCs)
    // pelos controllers SELSATOR.
    public class UsuarioTests
    {
        private static long seq = System.DateTime.Now.Ticks % 1000000000 * 100;

        static UsuarioTests()
        {
            TestDatabase.Ensure();
            var banco = new Banco();
            banco.Executar("INSERT INTO tblECVMAX_TipoUsuario (tipoUsuario_id, tipoUsuario_descricao) SELECT 2, 'VISTORIADOR' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_TipoUsuario WHERE tipoUsuario_id = 2)");
            banco.Executar("INSERT INTO tblECVMAX_GrupoFuncionalidade (grupoFuncionalidade_id, grupoFuncionalidade_descricao) VALUES (51, 'CADASTROS')");
            banco.Executar("INSERT INTO tblECVMAX_ItemGrupoFuncionalidade (itemFuncionalidade_id, grupoFuncionalidade_id, itemFuncionalidade_codigo, itemFuncionalidade_descricao) VALUES (51, 51, 'CAD01', 'USUARIOS'), (52, 51, 'CAD02', 'EMPRESAS')");
        }

        // linhas das tabelas que o servico so le (tipos de usuario, catalogo de funcionalidades)
        class Banco : TELRERA.DataBase
        {
            static T Criar<T>(T tipo, params object[] argumentos) { return (T)System.Activator.CreateInstance(typeof(T), argumentos); }

            public void Executar(string sql)
            {
                openConnection();
                CM = Criar(CM, sql, CN);
                CM.ExecuteNonQuery();
                closeConnection();
            }
        }

        private static long Novo() { return Interlocked.Increment(ref seq); }

        private static JObject Empresa(string projeto)
        {
            long cnpj = Novo();
            return JObject.Parse(new SELSATOR.EMPRESA.Empresa().salvarDadosEmpresa(
                "{\"empresa_cnpj\":" + cnpj + ",\"empresa_razao\":\"ECV " + cnpj + "\",\"empresa_projeto\":\"" + projeto + "\",\"empresa_ativa\":true}"));
        }

        // pede acesso (ValidarAcesso) com o token de um posto da empresa; devolve o token
        private static string PedirAcesso(JObject empresa, out JObject dados)
        {
            string token = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(empresa["empresa_cnpj"] + "|00:11:22:33:44:" + Novo() % 100 + "|REDE");
            dados = JObject.Parse(new SELSATOR.VALIDAR_ACESSO.ValidarAcesso().ValidaPermissaoAcesso(token, "127.0.0.1"));
            return token;
        }

        private static bool Cabecalho(string token)
        {
            return new SELSATOR.SOLICITACAO_ACESSO.SoapHeader().ValidarSoapHeader(new LANREDOR.SoapHeaderHelp { client_token = token }, "testes");
        }

        private static JObject UsuarioDesktop(long empresa_id, string senha)
        {
            long cpf = Novo();
            return JObject.Parse(new SELSATOR.USUARIO.Usuario().salvarDadosUsuario(
                "{\"empresa_id\":" + empresa_id + ",\"tipoUsuario_id\":2,\"grupoUsuario_id\":1,\"usuario_cpf\":" + cpf +
                ",\"usuario_nome\":\"VISTORIADOR " + cpf + "\",\"usuario_login\":\"v" + cpf + "\",\"usuario_senha\":\"" + senha + "\",\"usuario_ativo\":true}"));
        }

        [Fact]
        public void J02_SolicitacaoAprovadaLiberaCabecalho()
        {
            JObject dados;
            string token = PedirAcesso(Empresa("TO"), out dados);
            long id = (long)dados["solicitacao_id"];
            Assert.True(id > 0);
            Assert.Equal(0L, (long)dados["codigoResultado"]);

            var solicitacao = new SELSATOR.SOLICITACAO_ACESSO.SolicitacaoAcesso();
            Assert.Equal("true", solicitacao.SetStatusSolicitacaoAcesso(id, "A"));
            Assert.Equal("A", (string)JObject.Parse(solicitacao.GetSoliciacaoByID(id))["solicitacaoAcesso_status"]);
            Assert.True(Cabecalho(token));

            JObject denovo = JObject.Parse(new SELSATOR.VALIDAR_ACESSO.ValidarAcesso().ValidaPermissaoAcesso(token, "127.0.0.1"));
            Assert.Equal(1L, (long)denovo["permitido"]);
            Assert.Equal(id, (long)denovo["solicitacao_id"]);
        }

        [Fact]
        public void J07_EmpresaEUGC()
        {
            JObject empresa = Empresa("PA");
            long id = (long)empresa["empresa_id"];
            var ctrl = new SELSATOR.EMPRESA.Empresa();

            empresa["empresa_razao"] = "ECV ALTERADA " + id;
            Assert.Equal(0L, (long)JObject.Parse(ctrl.AtualizarDadosEmpresa(empresa.ToString()))["codigoResultado"]);
            Assert.Equal("ECV ALTERADA " + id, (string)JObject.Parse(ctrl.getDadosEmpresaById(id))["empresa_razao"]);
            Assert.Contains(JArray.Parse(ctrl.GetAllDadosEmpresaByProjeto("PA")), e => (long)e["empresa_id"] == id);
            Assert.DoesNotContain(JArray.Parse(ctrl.GetAllDadosEmpresaByProjeto("TO")), e => (long)e["empresa_id"] == id);

            var ugc = new SELSATOR.UGC.UGC();
            long ugc_id = (long)JObject.Parse(ugc.SalvarDadosUGC("{\"ugc_cnpj\":" + Novo() + ",\"ugc_razao\":\"UGC\",\"ugc_projeto\":\"PA\",\"ugc_ativa\":true}"))["ugc_id"];
            Assert.Equal("UGC", (string)JObject.Parse(ugc.GetDadosUGCById(ugc_id))["ugc_razao"]);
        }

        [Fact]
        public void J03_LoginDesktopEWeb()
        {
            long empresa_id = (long)Empresa("TO")["empresa_id"];
            JObject usuario = UsuarioDesktop(empresa_id, "s3nha");
            JObject logado = JObject.Parse(new SELSATOR.USUARIO.Usuario().ValidarUsuario((string)usuario["usuario_login"], "s3nha"));
            Assert.Equal(0L, (long)logado["codigoResultado"]);
            Assert.Equal((long)usuario["usuario_id"], (long)logado["usuario_id"]);

            long cpf = Novo();
            new SELSATOR.USUARIO.UsuarioWeb().InsertUsuario("{\"empresa_id\":" + empresa_id + ",\"usuario_tipo\":2,\"usuario_cpf\":" + cpf + ",\"usuario_nome\":\"WEB\",\"usuario_senha\":\"w3b\",\"usuario_ativo\":true,\"tipoUsuario_id\":2}");
            JObject web = JObject.Parse(new SELSATOR.USUARIO.UsuarioWeb().ValidarLoginUsuario(cpf, "w3b"));
            Assert.Equal(0L, (long)web["codigoResultado"]);
            Assert.Equal("VISTORIADOR", (string)web["tipoUsuario_descricao"]);
        }

        [Fact]
        public void LoginComSenhaErradaRecusado()
        {
            JObject usuario = UsuarioDesktop((long)Empresa("TO")["empresa_id"], "certa");
            JObject logado = JObject.Parse(new SELSATOR.USUARIO.Usuario().ValidarUsuario((string)usuario["usuario_login"], "errada"));
            Assert.Equal(-1000L, (long)logado["codigoResultado"]);
            Assert.Equal(0L, (long)logado["usuario_id"]);
        }

        [Fact]
        public void J04_UsuariosDesktopEWeb()
        {
            JObject empresa = Empresa("DF");
            long empresa_id = (long)empresa["empresa_id"];
            var ctrl = new SELSATOR.USUARIO.Usuario();
            JObject usuario = UsuarioDesktop(empresa_id, "s3nha");
            long id = (long)usuario["usuario_id"];

            usuario["usuario_nome"] = "NOME NOVO";
            ctrl.atualizarDadosUsuario(usuario.ToString());
            Assert.Equal("NOME NOVO", (string)JObject.Parse(ctrl.getUsuarioById(id))["usuario_nome"]);
            Assert.Single(JArray.Parse(ctrl.getAllUsuarioByIdEmpresa(empresa_id)));
            Assert.Single(JArray.Parse(ctrl.getAllVistoriadorByIdEmpresa(empresa_id)));

            long grupo_id = (long)JObject.Parse(new SELSATOR.GRUPOUSUARIO.GrupoUsuarioUGC().InsertGrupoUsuarioECV("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"ATENDENTES\",\"grupoUsuario_ativo\":true}"))["grupoUsuario_id"];
            var web = new SELSATOR.USUARIO.UsuarioWeb();
            long web_id = (long)JObject.Parse(web.InsertUsuario("{\"empresa_id\":" + empresa_id + ",\"usuario_tipo\":2,\"grupoUsuario_id\":" + grupo_id +
                ",\"usuario_cpf\":" + Novo() + ",\"usuario_nome\":\"WEB\",\"usuario_senha\":\"w\",\"usuario_ativo\":true,\"tipoUsuario_id\":2,\"usuarioECVWebs\":[{\"empresa_id\":" + empresa_id + "}]}"))["usuario_id"];
            JObject lido = JObject.Parse(web.GetUsuarioWebByID(web_id));
            Assert.Equal("ATENDENTES", (string)lido["grupoUsuario"]["grupoUsuario_nome"]);
            Assert.Equal("DF", (string)lido["usuarioECVWebs"][0]["empresa_projeto"]);
            Assert.Single(JArray.Parse(new SELSATOR.EMPRESA.Empresa().GetAllDadosEmpresaByProjetoUsuario("DF", web_id)));
        }

        [Fact]
        public void J05_GruposDesktopEWeb()
        {
            var ctrl = new SELSATOR.USUARIO.Usuario();
            long grupo_id = (long)JObject.Parse(ctrl.salvarGrupoUsuario("{\"grupoUsuario_Descricao\":\"GRUPO " + Novo() + "\"}"))["grupoUsuario_id"];
            Assert.Equal("true", ctrl.salvarItemFuncionalidadeGrupoUsurio("[{\"grupoUsuario_id\":" + grupo_id + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":51}," +
                "{\"grupoUsuario_id\":" + grupo_id + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":52}]"));
            Assert.Equal(2, JArray.Parse(ctrl.getAllItensFuncionalidadeByIdGrupo(grupo_id)).Count);
            Assert.Equal(2, JArray.Parse(ctrl.getFuncionalidadeByIdGrupo(51)).Count);

            long empresa_id = (long)Empresa("TO")["empresa_id"];
            var web = new SELSATOR.GRUPOUSUARIO.GrupoUsuarioUGC();
            long ecv = (long)JObject.Parse(web.InsertGrupoUsuarioECV("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"ECV\",\"grupoUsuario_ativo\":true}"))["grupoUsuario_id"];
            web.InsertGrupoUsuario("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"UGC\",\"grupoUsuario_ativo\":true}");
            Assert.Equal("true", web.SaveFuncionalidadesGrupoUsuarioECV("[{\"grupoUsuario_id\":" + ecv + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":52}]"));

            JObject grupo = JObject.Parse(web.GetGrupoUsuarioByIDECV(ecv));
            Assert.Equal("EMPRESAS", (string)grupo["grupoFuncionalidades"][0]["itemFuncionalidades"].Single()["itemFuncionalidade_nome"]);
            Assert.Equal(51L, (long)JArray.Parse(web.GetGrupoFuncionalidadeDisponivelECV(ecv)).Single(g => (long)g["grupoFuncionalidade_id"] == 51)["itemFuncionalidades"].Single()["itemFuncionalidade_id"]);
            Assert.Equal("ECV", (string)JArray.Parse(web.GetAllGrupoUsuarioByEmpresaIDECV(empresa_id)).Single()["grupoUsuario_nome"]);
            Assert.Equal(-1L, (long)JObject.Parse(web.GetGrupoUsuarioByID(ecv))["codigoResultado"]);
        }
    }
}
