// Stand-in for SQL Server's OleDb provider (SQLOLEDB): the statements run on SQLite through Mono.Data.Sqlite.
// The connection string's "Data Source" names the SQLite file; a missing file is created from database/schema.sql.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        private static readonly object createLock = new object();

        internal SqliteConnection Sqlite;
        // Synonym name -> base table, read from the views the schema's CREATE SYNONYM lines became.
        internal Dictionary<string, string> Synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static OleDbConnection()
        {
            TSql.RegisterFunctions();
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;
            object source;
            if (!builder.TryGetValue("Data Source", out source) || source.ToString().Trim() == "")
                throw new InvalidOperationException("The connection string has no Data Source.");
            // Only Data Source is read: the real connection needs a Provider keyword and hands
            // Data Source to that provider, while this resolves it against the application's base
            // directory and builds a missing database file from the schema.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, source.ToString().Trim());
            if (!File.Exists(path))
                Create(path);

            Sqlite = new SqliteConnection("Data Source=" + path);
            Sqlite.Open();
            using (SqliteCommand cm = Sqlite.CreateCommand())
            {
                cm.CommandText = "PRAGMA busy_timeout = 30000";
                cm.ExecuteNonQuery();
                cm.CommandText = "SELECT name, sql FROM sqlite_master WHERE type = 'view'";
                using (SqliteDataReader r = cm.ExecuteReader())
                {
                    while (r.Read())
                    {
                        Match m = Regex.Match(r.GetString(1), @"\bFROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
                        if (m.Success) Synonyms[r.GetString(0)] = m.Groups[1].Value;
                    }
                }
            }
        }

        // The local transaction in progress: SQL Server wants it on every command of the connection.
        internal OleDbTransaction Pending;

        public OleDbTransaction BeginTransaction()
        {
            if (Sqlite == null) throw new InvalidOperationException("The transaction needs an open connection.");
            return Pending = new OleDbTransaction(this, Sqlite.BeginTransaction());
        }

        public void Close()
        {
            Pending = null;
            if (Sqlite != null) Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        // Builds the database in a temporary file and moves it into place, so no connection sees it half made.
        private static void Create(string path)
        {
            lock (createLock)
            {
                if (File.Exists(path)) return;
                string schema = FindSchema();
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                string temp = Path.Combine(dir, Path.GetFileName(path) + "." + Guid.NewGuid().ToString("N") + ".tmp");
                using (SqliteConnection cn = new SqliteConnection("Data Source=" + temp))
                {
                    cn.Open();
                    List<string> statements = TSql.Schema(File.ReadAllText(schema));
                    statements.Insert(0, "BEGIN");
                    statements.Add("COMMIT");
                    foreach (string sql in statements)
                    {
                        using (SqliteCommand cm = cn.CreateCommand())
                        {
                            cm.CommandText = sql;
                            cm.ExecuteNonQuery();
                        }
                    }
                }
                try
                {
                    File.Move(temp, path);
                }
                catch (IOException)
                {
                    File.Delete(temp);
                    if (!File.Exists(path)) throw;
                }
            }
        }

        // database/schema.sql in the nearest folder at or above the application's base directory.
        private static string FindSchema()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string file = Path.Combine(Path.Combine(d.FullName, "database"), "schema.sql");
                if (File.Exists(file)) return file;
            }
            throw new FileNotFoundException("database/schema.sql not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
