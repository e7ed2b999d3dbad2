// Stands in for Microsoft SQL Server, which these machines cannot have. It speaks the part of the
// TDS protocol that Mono's managed System.Data.SqlClient uses (PRELOGIN without encryption,
// LOGIN7, SQL batches, RPC sp_executesql, transaction manager requests) and hands the statements
// to SQLite (Mono.Data.Sqlite), one database file <Initial Catalog>.db in the working directory.
// Usage: mono SqlServer.exe "<SqlConn connection string>" [schema.sql]
//   It listens on 127.0.0.1 at the port after the comma in Data Source, and loads schema.sql into
//   each database file it creates.
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            string conn = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["SqlConn"];
            string schema = args.Length > 1 ? Path.GetFullPath(args[1]) : null;
            string source = new SqlConnectionStringBuilder(conn).DataSource;
            int comma = source.LastIndexOf(',');
            int port = comma < 0 ? 1433 : int.Parse(source.Substring(comma + 1).Trim());
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}", port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(() => new TdsSession(client, schema).Run());
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
