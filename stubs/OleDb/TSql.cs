// Stand-in for SQL Server's OleDb provider (SQLOLEDB): the statements run on SQLite through Mono.Data.Sqlite.
// The one place where T-SQL is made into SQLite: the data classes' statements, the schema, the result types,
// and the SQL Server functions SQLite lacks (GETDATE, DATEDIFF, CONVERT, TRY_CONVERT, FORMAT, STUFF).
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class TSql
    {
        private const RegexOptions I = RegexOptions.IgnoreCase;
        private const string Literal = "\u0001(\\d+)\u0002";

        // One T-SQL batch -> its statements in SQLite. String literals are set aside first so that no rewrite
        // touches their content; a literal stands as \u0001n\u0002 meanwhile.
        public static List<string> Translate(string sql, Dictionary<string, string> synonyms)
        {
            List<string> literals = new List<string>();
            string masked = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0002"; });
            List<string> result = new List<string>();
            foreach (string part in masked.Split(';'))
            {
                if (part.Trim() == "") continue;
                string s = Regex.Replace(part, @"\b[A-Za-z_]\w*\b", m => synonyms.ContainsKey(m.Value) ? synonyms[m.Value] : m.Value);
                s = Regex.Replace(s, @"\[dbo\]\.|\bdbo\.", "", I);
                s = Regex.Replace(s, @"\s+AS\s+\[text\(\)\]", "", I);
                s = Regex.Replace(s, @"\)\s*\.value\s*\([^)]*\)", ")", I);
                s = ForXml(s);
                s = Unparen(s);
                s = Top(s);
                s = Regex.Replace(s, @"\bCONVERT\s*\(\s*N?(VAR)?CHAR\s*\(\s*(\d+)\s*\)\s*,", "CONVERT($2,", I);
                s = Regex.Replace(s, @"\bTRY_CONVERT\s*\(\s*\w+\s*(\([\d\s,]*\))?\s*,", "TRY_CONVERT(", I);
                s = Regex.Replace(s, @"\bDATEDIFF\s*\(\s*(\w+)\s*,", "DATEDIFF('$1',", I);
                s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)\s*-\s*(\d+)", "GETDATE(-$1)", I);
                s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
                s = Regex.Replace(s, @"\bCOLLATE\s+\w+", "COLLATE NOCASE", I);
                s = Regex.Replace(s, @"@@IDENTITY|\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", I);
                s = Regex.Replace(s, "(" + Literal + @")\s*\+", "$1 ||");
                s = Regex.Replace(s, @"\+\s*(" + Literal + ")", "|| $1");
                result.Add(Regex.Replace(s, Literal, m => literals[int.Parse(m.Groups[1].Value)]));
            }
            return result;
        }

        // schema.sql (T-SQL) -> SQLite statements. The declared type names stay, so results can be typed from them.
        public static List<string> Schema(string sql)
        {
            string s = Regex.Replace(sql, "--[^\n]*", "");
            s = Regex.Replace(s, @"\b\w+(\s*\([\d\s,]+\))?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            s = Regex.Replace(s, @"\(\s*MAX\s*\)", "", I);
            s = Regex.Replace(s, @"\bDEFAULT\s+GETDATE\s*\(\s*\)", "DEFAULT (datetime('now', 'localtime'))", I);
            s = Regex.Replace(s, @"\b(N?VAR)?CHAR\b(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE", I);
            s = Regex.Replace(s, @"\bCREATE\s+SYNONYM\s+(\w+)\s+FOR\s+(\w+)", "CREATE VIEW $1 AS SELECT * FROM $2", I);
            List<string> result = new List<string>();
            foreach (string part in s.Split(';'))
                if (part.Trim() != "") result.Add(part.Trim());
            return result;
        }

        public static int CountMarks(string sql)
        {
            int n = 0;
            foreach (char c in Regex.Replace(sql, "'(?:[^']|'')*'", ""))
                if (c == '?') n++;
            return n;
        }

        // What SQL Server gives through OleDb for a declared column type; null for a computed column.
        // The identity keys are INTEGER in SQLite and NUMERIC(18,0) in the schema.
        public static Type ClrType(string declared)
        {
            string t = (declared ?? "").ToUpperInvariant();
            if (t == "") return null;
            if (t.StartsWith("BIT")) return typeof(bool);
            if (t.Contains("DATE") || t.Contains("TIME")) return typeof(DateTime);
            if (t == "INTEGER" || t.StartsWith("NUMERIC") || t.StartsWith("DECIMAL") || t.StartsWith("MONEY")) return typeof(decimal);
            if (t.StartsWith("BIGINT")) return typeof(long);
            if (t.StartsWith("INT") || t.StartsWith("SMALLINT") || t.StartsWith("TINYINT")) return typeof(int);
            if (t.StartsWith("FLOAT") || t.StartsWith("REAL")) return typeof(double);
            if (t.Contains("BINARY") || t.StartsWith("IMAGE")) return typeof(byte[]);
            return typeof(string);
        }

        // NUMERIC(p,s) and DECIMAL(p,s) values carry s decimals, as SQL Server gives them.
        public static decimal Scaled(decimal d, string declared)
        {
            Match m = Regex.Match(declared, @",\s*(\d+)\s*\)");
            byte scale = m.Success ? byte.Parse(m.Groups[1].Value) : (byte)0;
            return decimal.Round(d, scale) + new decimal(0, 0, 0, false, scale);
        }

        public static object ToType(object v, Type type)
        {
            if (v is DBNull || v.GetType() == type) return v;
            if (type == typeof(byte[])) return v is string ? Encoding.UTF8.GetBytes((string)v) : v;
            if (v is byte[]) return Encoding.UTF8.GetString((byte[])v);
            return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        }

        public static string DateText(DateTime d)
        {
            return d.ToString(d.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public static void RegisterFunctions()
        {
            foreach (Type t in typeof(TSql).GetNestedTypes(BindingFlags.NonPublic))
                if (t.IsSubclassOf(typeof(SqliteFunction))) SqliteFunction.RegisterFunction(t);
        }

        // (SELECT x FROM ... FOR XML PATH('')[, TYPE]) -> (SELECT group_concat(v, '') FROM (SELECT x AS v FROM ...))
        private static string ForXml(string s)
        {
            Regex forXml = new Regex(@"\bFOR\s+XML\s+PATH\s*\(\s*" + Literal + @"\s*\)(\s*,\s*TYPE)?\s*\)", I);
            for (Match m = forXml.Match(s); m.Success; m = forXml.Match(s))
            {
                int open = Open(s, m.Index);
                string inner = s.Substring(open + 1, m.Index - open - 1);
                int from = Find(inner, @"\bFROM\b", 0, inner.Length);
                string column = Regex.Replace(inner.Substring(0, from), @"^\s*SELECT\s+", "", I);
                s = s.Substring(0, open) + "(SELECT group_concat(v, '') FROM (SELECT " + column + " AS v " + inner.Substring(from) + "))"
                    + s.Substring(m.Index + m.Length);
            }
            return s;
        }

        // A parenthesised member of a UNION, or a whole parenthesised statement, loses its parentheses.
        private static string Unparen(string s)
        {
            Regex select = new Regex(@"\(\s*SELECT\b", I);
            for (Match m = select.Match(s); m.Success; m = select.Match(s, m.Index + 1))
            {
                string before = s.Substring(0, m.Index).TrimEnd();
                int close = Close(s, m.Index);
                bool member = before == "" || before.EndsWith("(") || Regex.IsMatch(before, @"\b(UNION|ALL)$", I);
                if (member && (before == "" || Regex.IsMatch(s.Substring(close + 1), @"^\s*UNION\b", I)))
                    s = s.Substring(0, m.Index) + " " + s.Substring(m.Index + 1, close - m.Index - 1) + " " + s.Substring(close + 1);
            }
            return s;
        }

        // SELECT TOP n ... -> SELECT ... LIMIT n; a member of a UNION becomes SELECT * FROM (SELECT ... LIMIT n),
        // leaving out the ORDER BY that ends the last member, which sorts the whole UNION.
        private static string Top(string s)
        {
            Regex top = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?\s*", I);
            for (Match m = top.Match(s); m.Success; m = top.Match(s))
            {
                int open = Open(s, m.Index);
                int end = open < 0 ? s.Length : Close(s, open);
                int body = m.Index + m.Length;
                string head = "SELECT " + m.Groups[1].Value;
                string limit = " LIMIT " + m.Groups[2].Value;
                int union = Find(s, @"\bUNION\b", body, end);
                if (Find(s, @"\bUNION\b", open + 1, end) < 0)
                {
                    s = s.Substring(0, m.Index) + head + s.Substring(body, end - body) + limit + s.Substring(end);
                    continue;
                }
                int stop = union >= 0 ? union : Find(s, @"\bORDER\s+BY\b", body, end);
                if (stop < 0) stop = end;
                s = s.Substring(0, m.Index) + "SELECT * FROM (" + head + s.Substring(body, stop - body) + limit + ") " + s.Substring(stop);
            }
            return s;
        }

        // The "(" that encloses position pos, or -1.
        private static int Open(string s, int pos)
        {
            for (int i = pos - 1, depth = 0; i >= 0; i--)
            {
                if (s[i] == ')') depth++;
                else if (s[i] == '(' && depth-- == 0) return i;
            }
            return -1;
        }

        // The ")" that closes the "(" at open, or the end of the string.
        private static int Close(string s, int open)
        {
            for (int i = open + 1, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) return i;
            }
            return s.Length;
        }

        // First match of pattern between from and to that is not inside parentheses opened after from, or -1.
        private static int Find(string s, string pattern, int from, int to)
        {
            foreach (Match m in new Regex(pattern, I).Matches(s.Substring(0, to), from))
            {
                int depth = 0;
                for (int i = from; i < m.Index; i++)
                    depth += s[i] == '(' ? 1 : s[i] == ')' ? -1 : 0;
                if (depth == 0) return m.Index;
            }
            return -1;
        }

        private static DateTime ToDate(object v)
        {
            return v is DateTime ? (DateTime)v : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
        }

        // GETDATE() and, for GETDATE() - n, GETDATE(-n): local time as the dates are stored.
        [SqliteFunction(Name = "GETDATE", Arguments = -1, FuncType = FunctionType.Scalar)]
        private class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return DateText(DateTime.Now.AddDays(args.Length > 0 ? Convert.ToDouble(args[0]) : 0));
            }
        }

        // DATEDIFF('DAY' | 'HOUR' | 'MINUTE' | 'SECOND', a, b): unit boundaries crossed, as T-SQL counts them.
        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[1] is DBNull || args[2] is DBNull) return null;
                string unit = args[0].ToString().ToUpperInvariant();
                long ticks = unit.StartsWith("D") ? TimeSpan.TicksPerDay : unit.StartsWith("H") ? TimeSpan.TicksPerHour
                    : unit.StartsWith("MI") || unit == "N" ? TimeSpan.TicksPerMinute : TimeSpan.TicksPerSecond;
                return ToDate(args[2]).Ticks / ticks - ToDate(args[1]).Ticks / ticks;
            }
        }

        // CONVERT(CHAR(n), x, style) after the rewrite CONVERT(n, x, style): styles 121, 103 and 108, padded like CHAR(n).
        [SqliteFunction(Name = "CONVERT", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class ConvertChar : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[1] is DBNull) return null;
                int style = Convert.ToInt32(args[2]);
                string format = style == 103 ? "dd/MM/yyyy" : style == 108 ? "HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff";
                DateTime d;
                string s = DateTime.TryParse(args[1].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    ? d.ToString(format, CultureInfo.InvariantCulture) : args[1].ToString();
                int n = Convert.ToInt32(args[0]);
                return s.Length > n ? s.Substring(0, n) : s.PadRight(n);
            }
        }

        // TRY_CONVERT(DECIMAL(p,2), x) after the rewrite TRY_CONVERT(x): the number, or NULL when x is not one.
        [SqliteFunction(Name = "TRY_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class TryConvert : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                decimal d;
                if (!decimal.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return null;
                return (double)Math.Round(d, 2, MidpointRounding.AwayFromZero);
            }
        }

        // FORMAT(x, 'P') and the like, with .NET formatting as SQL Server does.
        [SqliteFunction(Name = "FORMAT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class Format : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull) return null;
                return Convert.ToDouble(args[0], CultureInfo.InvariantCulture).ToString(args[1].ToString(), CultureInfo.CurrentCulture);
            }
        }

        // COLLATE NOCASE, which stands for SQL Server's case-insensitive collations: letters beyond ASCII fold too (É = é).
        [SqliteFunction(Name = "NOCASE", FuncType = FunctionType.Collation)]
        private class NoCase : SqliteFunction
        {
            public override int Compare(string a, string b)
            {
                return string.CompareOrdinal(a.ToUpperInvariant(), b.ToUpperInvariant());
            }
        }

        // STUFF(s, start, length, insert)
        [SqliteFunction(Name = "STUFF", Arguments = 4, FuncType = FunctionType.Scalar)]
        private class Stuff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull) return null;
                string s = args[0].ToString();
                int start = Convert.ToInt32(args[1]) - 1;
                if (start < 0 || start > s.Length) return null;
                return s.Remove(start, Math.Min(Convert.ToInt32(args[2]), s.Length - start)).Insert(start, args[3].ToString());
            }
        }
    }
}
