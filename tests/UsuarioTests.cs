/*
 * Integration tests that drive the service's public methods end to end against a real database,
 * covering access requests, desktop and web logins, users, groups, companies and UGCs. The static
 * constructor seeds the read-only lookup rows the service needs, and `Novo` hands out increasing
 * numbers used as CNPJs and CPFs. `Empresa` and `UsuarioDesktop` build the JSON for a fresh
 * company or desktop user, so each test works on its own records. Every assertion parses the JSON
 * string a service method returns.
 */
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace wsecvmax.Tests
{
    // Solicitacao de acesso, login, usuarios, grupos, empresas, UGCs e consulta de CNPJ
    // pelos metodos do servico.
    public class UsuarioTests
    {
        /// <summary>
        /// Starts from the clock so numbers differ between runs, since records from earlier runs
        /// can remain. Example: if Ticks % 1000000000 is 123456789, seq starts at 12345678900 and
        /// the first call to Novo returns 12345678901.
        /// </summary>
        private static long seq = System.DateTime.Now.Ticks % 1000000000 * 100;

        /// <summary>
        /// Runs once, before the first test of this class touches the helpers. Only the user-type
        /// insert is guarded by NOT EXISTS; the functionality ids 51 and 52 are fixed because the
        /// group tests below refer to them.
        /// </summary>
        static UsuarioTests()
        {
            // tabelas que o servico so le: tipos de usuario e catalogo de funcionalidades
            TestDatabase.Executar("INSERT INTO tblECVMAX_TipoUsuario (tipoUsuario_id, tipoUsuario_descricao) SELECT 2, 'VISTORIADOR' WHERE NOT EXISTS (SELECT 1 FROM tblECVMAX_TipoUsuario WHERE tipoUsuario_id = 2)");
            TestDatabase.Executar("INSERT INTO tblECVMAX_GrupoFuncionalidade (grupoFuncionalidade_id, grupoFuncionalidade_descricao) VALUES (51, 'CADASTROS')");
            TestDatabase.Executar("INSERT INTO tblECVMAX_ItemGrupoFuncionalidade (itemFuncionalidade_id, grupoFuncionalidade_id, itemFuncionalidade_codigo, itemFuncionalidade_descricao) VALUES (51, 51, 'CAD01', 'USUARIOS'), (52, 51, 'CAD02', 'EMPRESAS')");
        }

        /// <summary>
        /// Interlocked keeps values unique when xUnit runs tests in parallel; each call yields a
        /// new number used as a CNPJ, CPF or name suffix.
        /// </summary>
        private static long Novo() { return Interlocked.Increment(ref seq); }

        /// <summary>
        /// Saves a new active company under the given project and returns the service's response;
        /// callers read empresa_id or empresa_cnpj from it.
        /// </summary>
        private static JObject Empresa(string projeto)
        {
            long cnpj = Novo();
            return JObject.Parse(TestService.Novo().salvarDadosEmpresa(
                "{\"empresa_cnpj\":" + cnpj + ",\"empresa_razao\":\"ECV " + cnpj + "\",\"empresa_projeto\":\"" + projeto + "\",\"empresa_ativa\":true}"));
        }

        /// <summary>
        /// tipoUsuario_id 2 matches the VISTORIADOR row seeded above, and the login is "v" plus the
        /// generated CPF, so no two test users collide.
        /// </summary>
        private static JObject UsuarioDesktop(long empresa_id, string senha)
        {
            long cpf = Novo();
            return JObject.Parse(TestService.Novo().salvarDadosUsuario(
                "{\"empresa_id\":" + empresa_id + ",\"tipoUsuario_id\":2,\"grupoUsuario_id\":1,\"usuario_cpf\":" + cpf +
                ",\"usuario_nome\":\"VISTORIADOR " + cpf + "\",\"usuario_login\":\"v" + cpf + "\",\"usuario_senha\":\"" + senha + "\",\"usuario_ativo\":true}"));
        }

        [Fact]
        public void SolicitacaoDeAcessoAprovadaPeloSuporte()
        {
            // The token is the encrypted text "cnpj|mac|network"; the same token is sent twice so
            // the second call can find the first request.
            string token = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt(Empresa("TO")["empresa_cnpj"] + "|00:11:22:33:44:55|REDE");
            var ws = TestService.Sem();
            JObject pedido = JObject.Parse(ws.ValidarAcesso(token));
            long id = (long)pedido["solicitacao_id"];
            // A first request starts as not permitted and must be listed among all pending
            // requests.
            Assert.Equal(0L, (long)pedido["permitido"]);
            Assert.Contains(JArray.Parse(TestService.Novo().GetAllSolicitacoesAcesso()), s => (long)s["solicitacaoAcesso_id"] == id);

            // The Sem() instance gets null back from the status and lookup calls, while a Novo()
            // instance performs them; the test checks both behaviours.
            Assert.Null(ws.SetStatusSolicitacaoAcesso(id, "A"));
            Assert.Equal("true", TestService.Novo().SetStatusSolicitacaoAcesso(id, "A"));
            Assert.Null(ws.GetSoliciacaoByID(id));
            Assert.Equal("A", (string)JObject.Parse(TestService.Novo().GetSoliciacaoByID(id))["solicitacaoAcesso_status"]);
            // After approval the same token now returns permitido 1 with the original
            // solicitacao_id, showing the request was found again rather than created anew.
            JObject denovo = JObject.Parse(ws.ValidarAcesso(token));
            Assert.Equal(1L, (long)denovo["permitido"]);
            Assert.Equal(id, (long)denovo["solicitacao_id"]);
        }

        [Fact]
        public void EmpresaPelaConsultaDoCNPJEUGC()
        {
            var ws = TestService.Novo();
            // The lookup takes a formatted CNPJ and returns a company object that can be saved
            // after only the project and active flag are set.
            JObject empresa = JObject.Parse(ws.GetDadosCNPJReceitaFederal("11.222.333/0001-81"));
            Assert.Equal("VISTORIA MODELO LTDA", (string)empresa["empresa_razao"]);
            Assert.Equal("PALMAS", (string)empresa["municipio_nome"]);

            empresa["empresa_projeto"] = "PA";
            empresa["empresa_ativa"] = true;
            empresa = JObject.Parse(ws.salvarDadosEmpresa(empresa.ToString()));
            long id = (long)empresa["empresa_id"];
            empresa["empresa_razao"] = "ECV ALTERADA " + id;
            // A codigoResultado of 0 marks a successful update.
            Assert.Equal(0L, (long)JObject.Parse(ws.atualizarDadosEmpresa(empresa.ToString()))["codigoResultado"]);
            JObject lida = JObject.Parse(ws.buscarDadosEmpresaById(id));
            Assert.Equal("ECV ALTERADA " + id, (string)lida["empresa_razao"]);
            // Although looked up as "11.222.333/0001-81", the stored CNPJ reads back as the plain
            // number 11222333000181.
            Assert.Equal(11222333000181L, (long)lida["empresa_cnpj"]);
            // Listing by project includes the company under "PA" and leaves it out under "TO".
            Assert.Contains(JArray.Parse(ws.GetAllDadosEmpresaByProjeto("PA")), e => (long)e["empresa_id"] == id);
            Assert.DoesNotContain(JArray.Parse(ws.GetAllDadosEmpresaByProjeto("TO")), e => (long)e["empresa_id"] == id);

            long ugc_id = (long)JObject.Parse(ws.SalvarDadosUGC("{\"ugc_cnpj\":" + Novo() + ",\"ugc_razao\":\"UGC\",\"ugc_projeto\":\"PA\",\"ugc_ativa\":true}"))["ugc_id"];
            Assert.Equal("UGC", (string)JObject.Parse(ws.GetDadosUGCById(ugc_id))["ugc_razao"]);
        }

        [Fact]
        public void LoginDesktopEWeb()
        {
            var ws = TestService.Novo();
            long empresa_id = (long)Empresa("TO")["empresa_id"];
            JObject usuario = UsuarioDesktop(empresa_id, "s3nha");
            // Desktop login takes the password in plain text, as it was given when the user was
            // saved.
            JObject logado = JObject.Parse(ws.ValidarUsuario((string)usuario["usuario_login"], "s3nha"));
            Assert.Equal(0L, (long)logado["codigoResultado"]);
            Assert.Equal((long)usuario["usuario_id"], (long)logado["usuario_id"]);

            // o portal web manda a senha cifrada
            long cpf = Novo();
            ws.InsertUsuarioWeb("{\"empresa_id\":" + empresa_id + ",\"usuario_tipo\":2,\"usuario_cpf\":" + cpf + ",\"usuario_nome\":\"WEB\",\"usuario_senha\":\"w3b\",\"usuario_ativo\":true,\"tipoUsuario_id\":2}");
            // The user was inserted with the plain "w3b", yet login succeeds only with
            // Encrypt("w3b").
            JObject web = JObject.Parse(ws.ValidarLoginUsuarioWeb(cpf, ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt("w3b")));
            Assert.Equal(0L, (long)web["codigoResultado"]);
            // The description comes from the tipoUsuario_id 2 row seeded in the static
            // constructor.
            Assert.Equal("VISTORIADOR", (string)web["tipoUsuario_descricao"]);
        }

        [Fact]
        public void LoginComSenhaErradaRecusado()
        {
            JObject usuario = UsuarioDesktop((long)Empresa("TO")["empresa_id"], "certa");
            JObject logado = JObject.Parse(TestService.Novo().ValidarUsuario((string)usuario["usuario_login"], "errada"));
            // A wrong password gives -1000 and a usuario_id of 0, not the real user's id.
            Assert.Equal(-1000L, (long)logado["codigoResultado"]);
            Assert.Equal(0L, (long)logado["usuario_id"]);
            // the built-in support login is off while its setting is empty
            Assert.Equal(-1000L, (long)JObject.Parse(TestService.Novo().ValidarUsuario("ADMIN_LOGIN_PLACEHOLDER", "ADMIN_PASSWORD_PLACEHOLDER"))["codigoResultado"]);
        }

        [Fact]
        public void UsuariosDesktopEWeb()
        {
            var ws = TestService.Novo();
            long empresa_id = (long)Empresa("DF")["empresa_id"];
            JObject usuario = UsuarioDesktop(empresa_id, "s3nha");
            long id = (long)usuario["usuario_id"];

            usuario["usuario_nome"] = "NOME NOVO";
            ws.atualizarDadosUsuario(usuario.ToString());
            Assert.Equal("NOME NOVO", (string)JObject.Parse(ws.getUsuarioByIdUsuario(id))["usuario_nome"]);
            // The company is new, so exactly one user and one VISTORIADOR are expected for it.
            Assert.Single(JArray.Parse(ws.getAllUsuarioByIdEmpresa(empresa_id)));
            Assert.Single(JArray.Parse(ws.getAllVistoriadoresByIdEmpresa(empresa_id)));
            Assert.Equal("true", ws.SalvarAssinaturaUsuario(id, "AQID"));
            // The signature comes back as a JSON string, hence JToken.Parse rather than
            // JObject.Parse.
            Assert.Equal("AQID", (string)JToken.Parse(ws.GetAssinaturaUsuario(id)));

            // The company id is passed as ugc_id, so the ECV group belongs to that company.
            long grupo_id = (long)JObject.Parse(ws.InsertGrupoUsuarioECV("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"ATENDENTES\",\"grupoUsuario_ativo\":true}"))["grupoUsuario_id"];
            long web_id = (long)JObject.Parse(ws.InsertUsuarioWeb("{\"empresa_id\":" + empresa_id + ",\"usuario_tipo\":2,\"grupoUsuario_id\":" + grupo_id +
                ",\"usuario_cpf\":" + Novo() + ",\"usuario_nome\":\"WEB\",\"usuario_senha\":\"w\",\"usuario_ativo\":true,\"tipoUsuario_id\":2,\"usuarioECVWebs\":[{\"empresa_id\":" + empresa_id + "}]}"))["usuario_id"];
            JObject lido = JObject.Parse(ws.GetUsuarioWebByID(web_id));
            Assert.Equal("ATENDENTES", (string)lido["grupoUsuario"]["grupoUsuario_nome"]);
            // The usuarioECVWebs link to the company is read back with that company's project,
            // which also limits the project listing for this user to a single company.
            Assert.Equal("DF", (string)lido["usuarioECVWebs"][0]["empresa_projeto"]);
            Assert.Single(JArray.Parse(ws.GetAllDadosEmpresaByProjetoUsuario("DF", web_id)));
        }

        [Fact]
        public void GruposDesktopEWeb()
        {
            var ws = TestService.Novo();
            long grupo_id = (long)JObject.Parse(ws.salvarGrupoUsuario("{\"grupoUsuario_Descricao\":\"GRUPO " + Novo() + "\"}"))["grupoUsuario_id"];
            Assert.Equal("true", ws.salvarItensFuncionalidadeGrupoUsuario("[{\"grupoUsuario_id\":" + grupo_id + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":51}," +
                "{\"grupoUsuario_id\":" + grupo_id + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":52}]"));
            // Both items just linked to the new group are returned, and functionality group 51
            // lists exactly the two seeded items.
            Assert.Equal(2, JArray.Parse(ws.getAllItensFuncionalidadeGrupoUsuarioByIdGrupo(grupo_id)).Count);
            Assert.Equal(2, JArray.Parse(ws.getFuncionalidadeByIdGrupo(51)).Count);

            // portal web: grupos da ECV, separados dos grupos da UGC
            long empresa_id = (long)Empresa("TO")["empresa_id"];
            long ecv = (long)JObject.Parse(ws.InsertGrupoUsuarioECV("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"ECV\",\"grupoUsuario_ativo\":true}"))["grupoUsuario_id"];
            // A UGC group is added for the same company so the ECV queries below can be seen to
            // leave it out.
            ws.InsertGrupoUsuario("{\"ugc_id\":" + empresa_id + ",\"grupoUsuario_nome\":\"UGC\",\"grupoUsuario_ativo\":true}");
            Assert.Equal("true", ws.SaveFuncionalidadesGrupoUsuarioECV("[{\"grupoUsuario_id\":" + ecv + ",\"grupoFuncionalidade_id\":51,\"itemFuncionalidade_id\":52}]"));

            JObject grupo = JObject.Parse(ws.GetGrupoUsuarioByIDECV(ecv));
            // Only item 52 was linked, so the group's first functionality group holds that single
            // item.
            Assert.Equal("EMPRESAS", (string)grupo["grupoFuncionalidades"][0]["itemFuncionalidades"].Single()["itemFuncionalidade_nome"]);
            // The items still available to the group exclude the linked item 52, leaving only item
            // 51 under group 51.
            Assert.Equal(51L, (long)JArray.Parse(ws.GetGrupoFuncionalidadeDisponivelECV(ecv)).Single(g => (long)g["grupoFuncionalidade_id"] == 51)["itemFuncionalidades"].Single()["itemFuncionalidade_id"]);
            Assert.Equal("ECV", (string)JArray.Parse(ws.GetAllGrupoUsuarioByEmpresaIDECV(empresa_id)).Single()["grupoUsuario_nome"]);
            // Looking up an ECV group with the non-ECV method gives codigoResultado -1.
            Assert.Equal(-1L, (long)JObject.Parse(ws.GetGrupoUsuarioByID(ecv))["codigoResultado"]);
        }
    }
}
