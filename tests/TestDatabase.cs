using System;
using System.Configuration;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace wsecvmax.Tests
{
    /// <summary>
    /// The test run's settings: the service's filecnfg.ini, copied into the test output's config folder
    /// (ClsUtil.PATHCONFIG), with [DATABASE] SERVER pointing at a fresh SQLite file made from the schema.
    /// </summary>
    public static class TestDatabase
    {
        public static readonly string Arquivo;

        static TestDatabase()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pt-BR");
            string config = ECVMAXWS_UTIL.ClsUtil.PATHCONFIG;
            Arquivo = Path.Combine(Path.GetTempPath(), "wsecvmax-tests-" + Guid.NewGuid().ToString("N") + ".db");
            string ini = File.ReadAllText(Path.Combine(config, "filecnfg.ini"));
            File.WriteAllText(Path.Combine(config, "filecnfg.ini"), Regex.Replace(ini, @"(?m)^SERVER=.*$", "SERVER=" + Arquivo));
            string cascade = "/usr/share/opencv4/haarcascades/haarcascade_frontalface_default.xml";
            if (File.Exists(cascade)) File.Copy(cascade, Path.Combine(config, Path.GetFileName(cascade)), true);
            // Mono's settings provider reads the entry assembly's config file, which a test host has not:
            // apply tests/app.config's applicationSettings to the Settings classes, as Web.config does in the host.
            foreach (Type tipo in typeof(TELRERA.DataBase).Assembly.GetTypes().Where(t => typeof(ApplicationSettingsBase).IsAssignableFrom(t)))
            {
                var secao = ConfigurationManager.GetSection("applicationSettings/" + tipo.FullName) as ClientSettingsSection;
                if (secao == null) continue;
                var settings = (SettingsBase)tipo.GetProperty("Default").GetValue(null);
                foreach (SettingElement s in secao.Settings) settings[s.Name] = s.Value.ValueXml.InnerText;
            }
        }

        /// <summary>Makes sure the settings above are in place before a test touches the service.</summary>
        public static void Ensure() { }

        /// <summary>Runs a statement on the test database (rows of the tables the service only reads); values fill its ? marks.</summary>
        public static void Executar(string sql, params object[] valores)
        {
            new Banco().Executar(sql, false, valores);
        }

        /// <summary>Runs an INSERT and returns the identity of the new row.</summary>
        public static long Inserir(string sql, params object[] valores)
        {
            return new Banco().Executar(sql + "; SELECT SCOPE_IDENTITY()", true, valores);
        }

        /// <summary>The first value a query gives (rows the service writes and no web method reads).</summary>
        public static object Ler(string sql)
        {
            return new Banco().Ler(sql);
        }

        private class Banco : TELRERA.DataBase
        {
            // the service's own OleDbCommand (System.Data has one of the same name)
            static T Criar<T>(T tipo, params object[] argumentos) { return (T)Activator.CreateInstance(typeof(T), argumentos); }

            public long Executar(string sql, bool identidade, object[] valores)
            {
                openConnection();
                CM = Criar(CM, sql, CN);
                for (int i = 0; i < valores.Length; i++) CM.Parameters.AddWithValue("p" + i, valores[i]);
                object retorno = identidade ? CM.ExecuteScalar() : CM.ExecuteNonQuery();
                closeConnection();
                return Convert.ToInt64(retorno);
            }

            public object Ler(string sql)
            {
                openConnection();
                CM = Criar(CM, sql, CN);
                object retorno = CM.ExecuteScalar();
                closeConnection();
                return retorno;
            }
        }
    }
}
