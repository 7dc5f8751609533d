// Stand-in for the game's servers: the web page that tells the client where SQL Server is
// (127.0.0.1:8080), and SQL Server itself (127.0.0.1:1433), speaking the TDS that System.Data.SqlClient
// sends, each database an in-memory SQLite database and each stored procedure one procs/NAME.sql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

public static class Server
{
    private static TcpListener sql;
    private static HttpListener web;
    private static readonly Dictionary<string, SqliteConnection> databases = new Dictionary<string, SqliteConnection>();

    public static void Main()
    {
        Start();
        Console.WriteLine("GameServer: page on 127.0.0.1:8080, SQL Server on 127.0.0.1:1433");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts SQL Server once; starts the address page, or stops it when page is false.</summary>
    public static void Start(bool page = true)
    {
        if (sql == null)
        {
            sql = new TcpListener(IPAddress.Loopback, 1433);
            sql.Start();
            Task.Run(async () => { while (true) { TcpClient client = await sql.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(client)); } });
        }
        if (page && web == null)
        {
            web = new HttpListener();
            web.Prefixes.Add("http://127.0.0.1:8080/");
            web.Start();
            HttpListener listener = web;
            Task.Run(() => { while (listener.IsListening) Answer(listener); });
        }
        else if (!page && web != null)
        {
            web.Close();
            web = null;
        }
    }

    private static void Answer(HttpListener listener)
    {
        HttpListenerContext context;
        try { context = listener.GetContext(); } catch (Exception) { return; }
        byte[] body = Encoding.UTF8.GetBytes("Server=tcp:127.0.0.1,1433; Database=ninja");
        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/ninja/ip2.html" ? 200 : 404;
        if (context.Response.StatusCode == 200) context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    private static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string database = null;
            try
            {
                while (true)
                {
                    byte type;
                    byte[] message = Tds.Read(stream, out type);
                    if (message == null) return;
                    if (type == 0x12) Tds.Send(stream, Tds.PreLogin);
                    else if (type == 0x10)
                    {
                        // Any user name and password are accepted, and any database name is taken,
                        // unlike SQL Server, which refuses bad credentials or a database it does
                        // not hold.
                        database = Tds.LoginDatabase(message);
                        Tds.Send(stream, Tds.LoginAck());
                    }
                    else if (type == 0x01) Tds.Send(stream, Execute(database, Tds.BatchText(message)));
                }
            }
            catch (IOException)
            {
            }
        }
    }

    // EXECUTE dbo.NAME @A = 'x', @B = 2 @Id = 5: runs procs/NAME.sql with each @A bound as a parameter.
    private static byte[] Execute(string database, string batch)
    {
        try
        {
            Match call = Regex.Match(batch, @"^\s*EXEC(?:UTE)?\s+(?:dbo\.)?(\w+)(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Only an EXEC or EXECUTE of a procedure is run here; SQL Server runs any T-SQL batch.
            if (!call.Success) throw new InvalidOperationException("only stored procedures are served");
            SqliteConnection db = Database(database);
            lock (db)
            {
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = Script("procs/" + call.Groups[1].Value + ".sql");
                    foreach (Match p in Regex.Matches(call.Groups[2].Value, @"@(\w+)\s*=\s*('(?:[^']|'')*'|[^\s,]+)"))
                    {
                        command.Parameters.AddWithValue("@" + p.Groups[1].Value, Value(p.Groups[2].Value));
                    }
                    List<List<string[]>> sets = new List<List<string[]>>();
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            List<string[]> set = new List<string[]>();
                            string[] names = new string[reader.FieldCount];
                            for (int i = 0; i < names.Length; i++) names[i] = reader.GetName(i);
                            set.Add(names);
                            while (reader.Read())
                            {
                                string[] row = new string[reader.FieldCount];
                                for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                                set.Add(row);
                            }
                            sets.Add(set);
                        } while (reader.NextResult());
                    }
                    return Tds.Results(sets);
                }
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("GameServer: " + e.Message);
            return Tds.Error(e.Message);
        }
    }

    private static object Value(string text)
    {
        if (text.StartsWith("'")) return text.Substring(1, text.Length - 2).Replace("''", "'");
        if (long.TryParse(text, out long whole)) return whole;
        if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double real)) return real;
        return text;
    }

    // Made on first use: ninja (accounts, servers) or any other name, a game server's database.
    private static SqliteConnection Database(string name)
    {
        lock (databases)
        {
            if (!databases.TryGetValue(name, out SqliteConnection db))
            {
                db = new SqliteConnection("Data Source=:memory:");
                db.Open();
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = Script(name == "ninja" ? "ninja.sql" : "game.sql");
                    command.ExecuteNonQuery();
                }
                databases[name] = db;
            }
            return db;
        }
    }

    private static string Script(string name)
    {
        using (Stream stream = typeof(Server).Assembly.GetManifestResourceStream(name))
        {
            if (stream == null) throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
            return new StreamReader(stream).ReadToEnd();
        }
    }
}
