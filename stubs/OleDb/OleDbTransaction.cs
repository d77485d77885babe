// Stand-in for SQL Server's OleDb provider (SQLOLEDB): a local transaction, a SQLite transaction of the connection.
// Disposed without Commit, it rolls back.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbTransaction : IDisposable
    {
        private readonly OleDbConnection connection;
        private readonly SqliteTransaction sqlite;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction sqlite)
        {
            this.connection = connection;
            this.sqlite = sqlite;
        }

        public void Commit()
        {
            sqlite.Commit();
            End();
        }

        public void Rollback()
        {
            sqlite.Rollback();
            End();
        }

        public void Dispose()
        {
            sqlite.Dispose();
            End();
        }

        private void End()
        {
            if (connection.Pending == this) connection.Pending = null;
        }
    }
}
