/*
 * Exercises the post/patio and lead-source registries. Each test saves a record, reads it by id
 * and by project or company, updates it, and reads it again. Project ids, documents, company ids
 * and municipality codes come from Novo, so each list a test reads holds only its own rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANREDOR;
using Newtonsoft.Json;
using Xunit;

namespace wsecvmax.Tests
{
    // Posts/patios and lead sources through the web methods
    public class PostoCaptadorTests
    {
        private static readonly Random sorteio = new Random();

        /// <summary>
        /// Each test instance calls TestDatabase.Ensure before its test runs.
        /// </summary>
        public PostoCaptadorTests() { TestDatabase.Ensure(); }

        /// <summary>
        /// Numbers from 1000000 to int.MaxValue - 1, locked because the shared Random is not
        /// thread-safe.
        /// </summary>
        private static long Novo() { lock (sorteio) return sorteio.Next(1000000, int.MaxValue); }

        private static T De<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        private static string Json(object objeto) { return JsonConvert.SerializeObject(objeto); }

        private static PostoPatio Posto(long projeto, long doc, long municipio)
        {
            // An active post with fixed code 501 and coordinates; only project, document and
            // municipality vary between calls.
            return new PostoPatio { projeto_id = projeto, tipoPostoPatio_id = 1, postoPatio_codigo = 501, postoPatio_razaoSocial = "PATIO CENTRAL LTDA", postoPatio_fantasia = "PATIO CENTRAL", postoPatio_doc = doc, Municipio_Codigo = municipio, postoPatio_latitude = "-23.538000", postoPatio_longitude = "-46.590000", postoPatio_ativo = true };
        }

        private static long Municipio(string nome)
        {
            long codigo = Novo();
            // A municipality with a random code and the given name. Posts store the code, and
            // reads by id return the name.
            TestDatabase.Executar("INSERT INTO tblECVMAX_Municipio (Municipio_Nome, Municipio_UF, Municipio_Codigo) VALUES ('" + nome + "', 'SP', " + codigo + ")");
            return codigo;
        }

        [Fact]
        public void PostoSalvoConsultadoEDesativado()
        {
            var ws = TestService.Novo();
            long projeto = Novo(), municipio = Municipio("SAO PAULO");
            PostoPatio posto = De<PostoPatio>(ws.InsertPostoPatio(Json(Posto(projeto, Novo(), municipio))));
            Assert.Equal(0, posto.codigoResultado);
            // The read by id returns the municipality name for the stored code.
            Assert.Equal("SAO PAULO", De<PostoPatio>(ws.GetPostoPatioByID(posto.postoPatio_id)).Municipio_Nome);
            Assert.Equal(posto.postoPatio_id, Assert.Single(De<List<PostoPatio>>(ws.GetAllPostoPatioByProjetoID(projeto))).postoPatio_id);

            // an inactive post is no longer offered for its project, though still registered
            posto.postoPatio_ativo = false;
            Assert.Equal(0, De<PostoPatio>(ws.UpdatePostoPatio(Json(posto))).codigoResultado);
            // With its only post inactive, the project list answers null. The full list still
            // holds the post, marked inactive.
            Assert.Null(De<List<PostoPatio>>(ws.GetAllPostoPatioByProjetoID(projeto)));
            Assert.Contains(De<List<PostoPatio>>(ws.GetAllPostoPatio()), p => p.postoPatio_id == posto.postoPatio_id && !p.postoPatio_ativo);
        }

        [Fact]
        public void PostoDeDocumentoJaCadastradoRecusadoEOCadastradoRecebeCodigoEMunicipio()
        {
            var ws = TestService.Novo();
            long doc = Novo(), outro = Municipio("CAMPINAS");
            long id = De<PostoPatio>(ws.InsertPostoPatio(Json(Posto(Novo(), doc, Municipio("SAO PAULO"))))).postoPatio_id;
            PostoPatio repetido = Posto(Novo(), doc, outro);
            repetido.postoPatio_codigo = 777;
            // A second insert with the same document is refused with this message. Yet the first
            // post afterwards carries code 777 and the second municipality, so the refused insert
            // still wrote to the existing record.
            Assert.Equal("Posto/Pátio ja cadastrado.", De<PostoPatio>(ws.InsertPostoPatio(Json(repetido))).descricaoResultado);
            PostoPatio lido = De<PostoPatio>(ws.GetPostoPatioByID(id));
            Assert.Equal(777, lido.postoPatio_codigo);
            Assert.Equal("CAMPINAS", lido.Municipio_Nome);
        }

        [Fact]
        public void CaptadorSalvoAtualizadoEListadoPorEmpresa()
        {
            var ws = TestService.Novo();
            long empresa = Novo();
            var captador = new Captador { empresa_id = empresa, usuario_id = 1, captador_cpf = 12345678909, captador_nome = "JOAO CAPTADOR", captador_dataNascimento = "1980-05-17", captador_telefone = "63999990000", captador_ativo = true };
            captador = De<Captador>(ws.InsertCaptador(Json(captador)));
            Assert.Equal(0, captador.codigoResultado);
            // The birth date is sent year-month-day and read back day/month/year.
            Assert.Equal("17/05/1980", De<Captador>(ws.GetCaptadorByID(captador.captador_id)).captador_dataNascimento);

            captador.captador_nome = "JOAO C. SILVA";
            captador.captador_ativo = false;
            Assert.Equal(0, De<Captador>(ws.UpdateCaptador(Json(captador))).codigoResultado);
            Captador lido = Assert.Single(De<List<Captador>>(ws.GetAllCaptadorByEmpresaID(empresa)));
            Assert.Equal("JOAO C. SILVA", lido.captador_nome);
            Assert.False(lido.captador_ativo);

            // A negated id matches no lead source, so both update and read answer -1.
            captador.captador_id = -captador.captador_id;
            Assert.Equal(-1, De<Captador>(ws.UpdateCaptador(Json(captador))).codigoResultado);
            Assert.Equal(-1, De<Captador>(ws.GetCaptadorByID(captador.captador_id)).codigoResultado);
        }
    }
}
