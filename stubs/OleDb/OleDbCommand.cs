// Stand-in for SQL Server's OleDb provider (SQLOLEDB): the statements run on SQLite through Mono.Data.Sqlite.
// Only the members the data classes use. Parameters are the "?" marks, bound by position.
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer = 3,
        Date = 7,
        Boolean = 11,
        Decimal = 14,
        Numeric = 131,
        VarChar = 200,
        LongVarChar = 201,
        LongVarWChar = 203,
        VarBinary = 204,
        LongVarBinary = 205
    }

    public class OleDbParameter
    {
        public string ParameterName { get; set; }
        public OleDbType OleDbType { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }

        // The value as SQL Server would have stored it: dates as 'yyyy-MM-dd HH:mm:ss(.fff)' text, BIT as 0/1.
        internal object SqliteValue()
        {
            object v = Value;
            if (v == null || v is DBNull) return DBNull.Value;
            switch (OleDbType)
            {
                case OleDbType.Boolean:
                    return Convert.ToBoolean(v, CultureInfo.InvariantCulture) ? 1L : 0L;
                case OleDbType.Date:
                    return TSql.DateText(Convert.ToDateTime(v, CultureInfo.CurrentCulture));
                case OleDbType.Integer:
                    return Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case OleDbType.Numeric:
                case OleDbType.Decimal:
                    decimal d = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                    if (d == decimal.Truncate(d) && Math.Abs(d) < long.MaxValue) return (long)d;
                    return (double)d;
                case OleDbType.VarBinary:
                case OleDbType.LongVarBinary:
                    return v;
                default:
                    string s = Convert.ToString(v, CultureInfo.InvariantCulture);
                    return Size > 0 && s.Length > Size ? s.Substring(0, Size) : s;
            }
        }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        public OleDbParameter this[string name]
        {
            get
            {
                OleDbParameter p = Find(x => string.Equals(x.ParameterName, name, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new IndexOutOfRangeException("No parameter named " + name + ".");
                return p;
            }
        }

        public OleDbParameter Add(string name, OleDbType type)
        {
            return Add(name, type, 0);
        }

        public OleDbParameter Add(string name, OleDbType type, int size)
        {
            OleDbParameter p = new OleDbParameter { ParameterName = name, OleDbType = type, Size = size };
            Add(p);
            return p;
        }

        public OleDbParameter AddWithValue(string name, object value)
        {
            // Unlike the real collection, which takes the type from the value's .NET type (an int
            // gives Integer, a decimal gives Decimal), every number here, int included, becomes
            // Numeric.
            OleDbType type = value is bool ? OleDbType.Boolean : value is DateTime ? OleDbType.Date
                : value is byte[] ? OleDbType.VarBinary : value is string || value == null ? OleDbType.VarChar : OleDbType.Numeric;
            OleDbParameter p = Add(name, type);
            p.Value = value;
            return p;
        }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection)
        {
            Transaction = transaction;
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            int affected;
            Execute(out affected);
            return affected;
        }

        // Every use is "INSERT ...; SELECT SCOPE_IDENTITY()" or "@@IDENTITY": SQL Server gives the identity as numeric.
        public object ExecuteScalar()
        {
            int affected;
            DataTable t = Execute(out affected);
            if (t == null || t.Rows.Count == 0) return null;
            object v = t.Rows[0][0];
            // Any 64-bit integer in the first cell comes back as decimal here, whatever the query;
            // the real provider returns the column's own type, such as int for an INT column.
            return v is long ? (object)Convert.ToDecimal(v) : v;
        }

        /// <summary>
        /// Does nothing here; the real OleDbCommand releases its provider resources on Dispose.
        /// </summary>
        public void Dispose()
        {
        }

        // Runs the statements of the batch in turn and returns the rows of the last one that gives a result.
        internal DataTable Execute(out int affected)
        {
            if (Connection == null || Connection.Sqlite == null)
                throw new InvalidOperationException("The command needs an open connection.");
            if (Connection.Pending != null && Transaction != Connection.Pending)
                throw new InvalidOperationException("The command needs the transaction its connection has pending.");
            DataTable result = null;
            affected = 0;
            int next = 0;
            foreach (string sql in TSql.Translate(CommandText, Connection.Synonyms))
            {
                using (SqliteCommand cm = Connection.Sqlite.CreateCommand())
                {
                    cm.CommandText = sql;
                    for (int marks = TSql.CountMarks(sql); marks > 0; marks--)
                    {
                        // The real provider reports this as an OleDbException from the provider,
                        // not an InvalidOperationException.
                        if (next >= Parameters.Count)
                            throw new InvalidOperationException("No value given for one or more required parameters.");
                        SqliteParameter p = new SqliteParameter();
                        p.Value = Parameters[next++].SqliteValue();
                        cm.Parameters.Add(p);
                    }
                    using (SqliteDataReader r = cm.ExecuteReader())
                    {
                        if (r.FieldCount > 0) result = Read(r);
                        else affected += r.RecordsAffected;
                    }
                }
            }
            return result;
        }

        // Columns are typed as SQL Server returns them through OleDb: from the declared type of the column,
        // or, for computed columns, from the values themselves. NUMERIC is read as text, so no digit is lost,
        // and keeps the scale of its declared type (DECIMAL(18,2): 1.50).
        private static DataTable Read(SqliteDataReader r)
        {
            int n = r.FieldCount;
            string[] declared = new string[n];
            Type[] types = new Type[n];
            for (int i = 0; i < n; i++)
            {
                declared[i] = r.GetDataTypeName(i);
                types[i] = TSql.ClrType(declared[i]);
            }
            List<object[]> rows = new List<object[]>();
            while (r.Read())
            {
                object[] row = new object[n];
                for (int i = 0; i < n; i++)
                    row[i] = r.IsDBNull(i) ? DBNull.Value : types[i] == typeof(decimal) ? TSql.Scaled(r.GetDecimal(i), declared[i]) : r.GetValue(i);
                rows.Add(row);
            }
            DataTable t = new DataTable();
            for (int i = 0; i < n; i++)
            {
                string name = r.GetName(i);
                for (int k = 1; t.Columns.Contains(name); k++) name = r.GetName(i) + k;
                t.Columns.Add(name, types[i] ?? Infer(rows, i));
            }
            foreach (object[] row in rows)
            {
                for (int i = 0; i < n; i++) row[i] = TSql.ToType(row[i], t.Columns[i].DataType);
                t.Rows.Add(row);
            }
            return t;
        }

        // A computed column: integers, text or bytes as they came; reals are decimals (SUM of DECIMAL, TRY_CONVERT,
        // CAST AS DECIMAL: the schema has no FLOAT column); integers mixed with reals are decimals, anything
        // mixed with text is text.
        private static Type Infer(List<object[]> rows, int i)
        {
            Type type = null;
            foreach (object[] row in rows)
            {
                if (row[i] is DBNull) continue;
                Type u = row[i].GetType();
                if (type == null || type == u) type = u;
                else if ((type == typeof(long) || type == typeof(double)) && (u == typeof(long) || u == typeof(double))) type = typeof(double);
                else type = typeof(string);
            }
            return type == typeof(double) ? typeof(decimal) : type ?? typeof(string);
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            int affected;
            // Unlike DbDataAdapter.Fill, which opens a closed connection and closes it again
            // afterwards, this needs the connection already open and throws otherwise.
            DataTable t = SelectCommand.Execute(out affected);
            if (t == null) return 0;
            t.TableName = srcTable;
            if (dataSet.Tables.Contains(srcTable)) dataSet.Tables[srcTable].Merge(t);
            else dataSet.Tables.Add(t);
            return t.Rows.Count;
        }

        public void Dispose()
        {
        }
    }
}
