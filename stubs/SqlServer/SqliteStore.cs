// Stands in for Microsoft SQL Server's storage engine: a SQLite database file per catalog. It
// translates the T-SQL that differs in SQLite: SCOPE_IDENTITY(), "int IDENTITY(1,1) PRIMARY KEY", "(max)"
// and "BACKUP DATABASE <db> to disk = <file>" (the file is replaced by a copy of the database).
// Like SQL Server (error 8127), it refuses a SELECT COUNT(*) without GROUP BY sorted by a column.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Opens the catalog's SQLite file under a lock shared by all instances. It creates the file,
    /// switches it to WAL and runs the translated schema script only when the file did not exist.
    /// Execute then translates each batch, splits it at semicolons and runs the statements one by
    /// one, passing result rows or change counts to the callbacks.
    /// </summary>
    class SqliteStore : IDisposable
    {
        static readonly object createLock = new object();
        readonly SqliteConnection db;
        public long TransactionId;
        bool inTransaction;

        public SqliteStore(string catalog, string schema)
        {
            string file = Path.GetFullPath((catalog == "" ? "master" : catalog) + ".db");
            lock (createLock)
            {
                bool created = !File.Exists(file);
                db = new SqliteConnection("Data Source=" + file);
                db.Open();
                NonQuery("PRAGMA busy_timeout=30000");
                if (created)
                {
                    NonQuery("PRAGMA journal_mode=WAL");
                    if (schema != null)
                        foreach (string s in Split(Translate(File.ReadAllText(schema)))) NonQuery(s);
                }
            }
        }

        public void Begin()
        {
            NonQuery("BEGIN IMMEDIATE");
            inTransaction = true;
            TransactionId++;
        }

        /// <summary>
        /// With no transaction begun here, Commit and Rollback do nothing, unlike SQL Server, which
        /// raises an error for a COMMIT or ROLLBACK that has no open transaction.
        /// </summary>
        public void Commit() { if (inTransaction) NonQuery("COMMIT"); inTransaction = false; }

        public void Rollback() { if (inTransaction) NonQuery("ROLLBACK"); inTransaction = false; }

        public void Dispose() { Rollback(); db.Dispose(); }

        void NonQuery(string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, db)) cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs each statement of a batch; a statement with columns gives its rows to result, any
        /// other gives its kind (TDS CurCmd) and the rows it changed to done.
        /// </summary>
        public void Execute(string sql, List<SqliteParameter> pars, Action<string[], List<object[]>> result, Action<ushort, long> done)
        {
            foreach (string statement in Split(Translate(sql)))
            {
                Match sorted = Regex.Match(statement, @"^\s*SELECT\s+COUNT\s*\(\s*\*\s*\)(?:(?!\bGROUP\s+BY\b).)*\bORDER\s+BY\s+([\w.]+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (sorted.Success)
                    throw new Exception(string.Format("Column \"{0}\" is invalid in the ORDER BY clause because it is not contained in either an aggregate function or the GROUP BY clause.", sorted.Groups[1].Value));
                using (SqliteCommand cmd = new SqliteCommand(statement, db))
                {
                    foreach (SqliteParameter p in pars)
                        if (statement.IndexOf(p.ParameterName, StringComparison.OrdinalIgnoreCase) >= 0)
                            cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
                    if (statement.TrimStart().StartsWith("VACUUM INTO", StringComparison.OrdinalIgnoreCase) && cmd.Parameters.Count > 0)
                        File.Delete(Convert.ToString(cmd.Parameters[0].Value));
                    using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount == 0)
                        {
                            string verb = statement.TrimStart().Split(' ')[0].ToUpperInvariant();
                            done(verb == "INSERT" ? (ushort)0xC3 : verb == "DELETE" ? (ushort)0xC4 : verb == "UPDATE" ? (ushort)0xC5 : (ushort)0xC6, Math.Max(r.RecordsAffected, 0));
                            continue;
                        }
                        string[] cols = new string[r.FieldCount];
                        for (int i = 0; i < cols.Length; i++) cols[i] = r.GetName(i);
                        List<object[]> rows = new List<object[]>();
                        while (r.Read())
                        {
                            object[] row = new object[cols.Length];
                            for (int i = 0; i < cols.Length; i++)
                                row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                            rows.Add(row);
                        }
                        result(cols, rows);
                    }
                }
            }
        }

        static string Translate(string sql)
        {
            RegexOptions o = RegexOptions.IgnoreCase;
            sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", o);
            sql = Regex.Replace(sql, @"\b(n?varchar|varbinary)\s*\(\s*max\s*\)", "$1", o);
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+(NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", o);
            return Regex.Replace(sql, @"\bBACKUP\s+DATABASE\s+\S+\s+TO\s+DISK\s*=", "VACUUM INTO", o);
        }

        /// <summary>
        /// Splits a batch at the semicolons outside quotes and brackets.
        /// </summary>
        static List<string> Split(string sql)
        {
            List<string> list = new List<string>();
            StringBuilder cur = new StringBuilder();
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '[') quote = ']';
                else if (c == ';') { if (cur.ToString().Trim().Length > 0) list.Add(cur.ToString()); cur.Clear(); continue; }
                cur.Append(c);
            }
            if (cur.ToString().Trim().Length > 0) list.Add(cur.ToString());
            return list;
        }
    }
}
