// Stand-in for SQL Server, for this project's tests and example only: not SQL Server.
// It speaks as much TDS 7.4 as System.Data.SqlClient uses for the DAL classes, and runs
// their T-SQL (translated by TSqlTranslator) on MariaDB, one MariaDB connection per client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MySqlConnector;

namespace com.alrato.zalrilor.Stubs.SqlServer
{
    public static class Program
    {
        /// <summary>
        /// 用法: SqlServer &lt;schema.sql&gt; [--port 1433] [--mariadb-port 3306] [--database zalrilor] [--user zalrilor] [--password zalrilor_pwd]
        /// </summary>
        public static int Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                { "--port", "1433" }, { "--mariadb-port", "3306" }, { "--database", "zalrilor" },
                { "--user", "zalrilor" }, { "--password", "zalrilor_pwd" },
            };
            string schema = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (settings.ContainsKey(args[i]) && i + 1 < args.Length) settings[args[i]] = args[++i];
                else schema = args[i];
            }
            if (schema == null)
            {
                Console.Error.WriteLine("usage: SqlServer <schema.sql> [--port N] [--mariadb-port N] [--database DB] [--user U] [--password P]");
                return 2;
            }

            MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder
            {
                Server = "127.0.0.1", Port = uint.Parse(settings["--mariadb-port"]),
                UserID = settings["--user"], Password = settings["--password"],
                SslMode = MySqlSslMode.None, CharacterSet = "utf8mb4", TreatTinyAsBoolean = false,
            };
            string database = settings["--database"];
            using (MySqlConnection conn = new MySqlConnection(csb.ConnectionString))
            {
                conn.Open();
                // Each start drops and recreates the database and reloads the schema, so no data
                // survives between runs, unlike SQL Server, which keeps its databases.
                new MySqlCommand("DROP DATABASE IF EXISTS `" + database + "`; CREATE DATABASE `" + database + "` CHARACTER SET utf8mb4", conn).ExecuteNonQuery();
            }
            csb.Database = database;
            TSqlTranslator translator = new TSqlTranslator();
            using (MySqlConnection conn = new MySqlConnection(csb.ConnectionString))
            {
                conn.Open();
                foreach (string batch in TSqlTranslator.SplitGo(File.ReadAllText(schema)))
                {
                    if (translator.TryRegisterFunction(batch)) continue;
                    new MySqlCommand(translator.Translate(batch), conn).ExecuteNonQuery();
                }
            }

            int port = int.Parse(settings["--port"]);
            // Listens only on the loopback address, so clients on other machines cannot connect,
            // unlike a SQL Server instance that accepts TCP connections.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", MariaDB database " + database);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => new TdsSession(client, csb.ConnectionString, translator).Run());
            }
        }
    }
}
