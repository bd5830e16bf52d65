// Stand-in for SQL Server: creates its PostgreSQL database afresh with db/schema.sql and
// db/sample.sql, then listens on 127.0.0.1 for TDS clients.
// Usage: SqlServerStandIn <tds port> <PostgreSQL connection string> <folder of schema.sql and sample.sql>
using System.Net;
using System.Net.Sockets;
using Npgsql;

var port = int.Parse(args[0]);
var pg = new NpgsqlConnectionStringBuilder(args[1]);
const string database = "restaurant";
using (var admin = new NpgsqlConnection(pg.ConnectionString))
{
    admin.Open();
    new NpgsqlCommand($"DROP DATABASE IF EXISTS {database} WITH (FORCE)", admin).ExecuteNonQuery();
    new NpgsqlCommand($"CREATE DATABASE {database}", admin).ExecuteNonQuery();
}
pg.Database = database;
using (var conn = new NpgsqlConnection(pg.ConnectionString))
{
    conn.Open();
    foreach (var file in new[] { "schema.sql", "sample.sql" })
        new NpgsqlCommand(Translator.Translate(File.ReadAllText(Path.Combine(args[2], file)), new List<string>()), conn).ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    var session = new TdsSession(client, pg.ConnectionString);
    new Thread(session.Run) { IsBackground = true }.Start();
}
