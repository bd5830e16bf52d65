// Stand-in for SQL Server: one client connection speaking TDS 7.4 ([MS-TDS]), unencrypted. It
// answers PRELOGIN and LOGIN7, runs SQL batches and sp_executesql calls on PostgreSQL, and sends
// back result sets, row counts and errors.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

class TdsSession
{
    const int PacketSize = 4096;
    readonly TcpClient client;
    readonly Stream stream;
    readonly string connectionString;
    NpgsqlConnection db;

    public TdsSession(TcpClient client, string connectionString)
    {
        this.client = client;
        stream = client.GetStream();
        this.connectionString = connectionString;
    }

    public void Run()
    {
        try
        {
            while (ReadMessage() is (int type, byte[] m))
            {
                // Only these five message types are answered; others that SQL Server handles, such
                // as bulk load (0x07) and transaction manager requests (0x0E), get an error token
                // and a DONE with its error bit set.
                if (type == 0x12) PreLogin();
                else if (type == 0x10) Login();
                else if (type == 0x01) Execute(Encoding.Unicode.GetString(m, Headers(m), m.Length - Headers(m)), new List<(string, string)>(), false);
                else if (type == 0x03) Rpc(m);
                else if (type == 0x06) Send(w => Done(w, 0xFD, 0x20, 0));
                else Send(w => { Error(w, "unsupported TDS message " + type); Done(w, 0xFD, 0x02, 0); });
            }
        }
        catch (IOException) { }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    /// <summary>Reads the packets of one message; null when the client has gone.</summary>
    (int, byte[])? ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) return null;
            var payload = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(payload)) return null;
            message.Write(payload);
            if ((header[1] & 0x01) != 0) return (header[0], message.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    /// <summary>Sends one tabular response, split into packets.</summary>
    void Send(Action<BinaryWriter> write)
    {
        var body = new MemoryStream();
        write(new BinaryWriter(body));
        var data = body.ToArray();
        int offset = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
    }

    void PreLogin()
    {
        // options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data
        Send(w => w.Write(new byte[] {
            0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 0, 0x04, 0, 34, 0, 1, 0xFF,
            16, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00 }));
    }

    void Login()
    {
        // The LOGIN7 payload is never read, so any user name and password are accepted, whereas
        // SQL Server checks the credentials before it answers.
        db = new NpgsqlConnection(connectionString);
        db.Open();
        Send(w =>
        {
            EnvChange(w, 1, BVarChar("restaurant"), BVarChar("master"));
            EnvChange(w, 7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 });
            EnvChange(w, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));
            var name = BVarChar("SQL Server stand-in");
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + name.Length + 4));
            w.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 });
            w.Write(name);
            w.Write(new byte[] { 16, 0, 0, 1 });
            Done(w, 0xFD, 0, 0);
        });
    }

    static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    static byte[] BVarChar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    /// <summary>The length of ALL_HEADERS, which starts batches and RPCs.</summary>
    static int Headers(byte[] m) => BitConverter.ToInt32(m, 0);

    /// <summary>sp_executesql (proc id 10): statement, declarations, then the NVARCHAR values.</summary>
    void Rpc(byte[] m)
    {
        int p = Headers(m);
        int procId = BitConverter.ToUInt16(m, p) == 0xFFFF ? BitConverter.ToUInt16(m, p + 2) : -1;
        p += 4 + 2;
        var values = new List<(string, string)>();
        while (p < m.Length && procId == 10)
        {
            string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 1 + m[p] * 2 + 1;
            // Only NVARCHAR (0xE7) parameters are decoded; SQL Server also takes integer, date and
            // other typed parameters, which throw NotSupportedException here.
            if (m[p] != 0xE7) throw new NotSupportedException("parameter type " + m[p]);
            int max = BitConverter.ToUInt16(m, p + 1);
            p += 1 + 2 + 5;
            string value = null;
            if (max == 0xFFFF)
            {
                // PLP: total length (all ones for null), then chunks ending with an empty one
                bool isNull = BitConverter.ToUInt64(m, p) == ulong.MaxValue;
                p += 8;
                var bytes = new MemoryStream();
                for (int n; !isNull && (n = BitConverter.ToInt32(m, p)) > 0; p += n) { p += 4; bytes.Write(m, p, n); }
                if (!isNull) { p += 4; value = Encoding.Unicode.GetString(bytes.ToArray()); }
            }
            else
            {
                int n = BitConverter.ToUInt16(m, p);
                p += 2;
                if (n != 0xFFFF) { value = Encoding.Unicode.GetString(m, p, n); p += n; }
            }
            values.Add((name, value));
        }
        if (procId != 10 || values.Count < 2)
            Send(w => { Error(w, "only sp_executesql is supported"); Done(w, 0xFE, 0x02, 0); });
        else
            Execute(values[0].Item2, values.Skip(2).ToList(), true);
    }

    void Execute(string sql, List<(string name, string value)> parameters, bool rpc)
    {
        byte final = (byte)(rpc ? 0xFE : 0xFD);
        try
        {
            using var cmd = new NpgsqlCommand(Translator.Translate(sql, parameters.Select(v => v.name).ToList()), db);
            foreach (var v in parameters)
                cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object)v.value ?? DBNull.Value });
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            using (var r = cmd.ExecuteReader())
            {
                bool results = false;
                do
                {
                    if (r.FieldCount == 0) continue;
                    results = true;
                    Done(w, (byte)(rpc ? 0xFF : 0xFD), 0x11, Rows(w, r, sql));
                } while (r.NextResult());
                Done(w, final, (ushort)(results ? 0 : 0x10), results ? 0 : Math.Max(r.RecordsAffected, 0));
            }
            Send(x => x.Write(body.ToArray()));
        }
        catch (Exception e) when (e is NpgsqlException || e is NotSupportedException || e is InvalidOperationException)
        {
            Send(w => { Error(w, e.Message); Done(w, final, 0x02, 0); });
        }
    }

    /// <summary>COLMETADATA and one ROW token a row; returns the row count.</summary>
    static long Rows(BinaryWriter w, NpgsqlDataReader r, string sql)
    {
        // each column's TDS type and fixed length; 0xE7 is NVARCHAR(max), sent in the PLP form
        (byte token, byte size)[] types = Enumerable.Range(0, r.FieldCount).Select(r.GetFieldType).Select(t =>
            t == typeof(int) || t == typeof(short) ? ((byte)0x26, (byte)4)
            : t == typeof(long) ? ((byte)0x26, (byte)8)
            : t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? ((byte)0x6D, (byte)8)
            : t == typeof(DateTime) ? ((byte)0x6F, (byte)8)
            : t == typeof(bool) ? ((byte)0x68, (byte)1)
            : ((byte)0xE7, (byte)0)).ToArray();
        w.Write((byte)0x81);
        w.Write((ushort)r.FieldCount);
        for (int i = 0; i < r.FieldCount; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            if (types[i].size > 0) w.Write(new[] { types[i].token, types[i].size });
            else w.Write(new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 });
            // PostgreSQL folds names to lower case; SQL Server keeps them as the statement writes them
            var written = Regex.Match(sql, $@"\b{Regex.Escape(r.GetName(i))}\b", RegexOptions.IgnoreCase);
            w.Write(BVarChar(written.Success ? written.Value : r.GetName(i)));
        }
        long rows = 0;
        for (; r.Read(); rows++)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < r.FieldCount; i++)
            {
                var (token, size) = types[i];
                bool isNull = r.IsDBNull(i);
                if (size > 0)
                {
                    w.Write((byte)(isNull ? 0 : size));
                    if (isNull) continue;
                    var v = r.GetValue(i);
                    if (token == 0x26 && size == 4) w.Write(Convert.ToInt32(v));
                    else if (token == 0x26) w.Write(Convert.ToInt64(v));
                    else if (token == 0x6D) w.Write(Convert.ToDouble(v));
                    else if (token == 0x68) w.Write((bool)v);
                    else
                    {
                        // days since 1900-01-01, then 1/300 seconds since midnight
                        var d = (DateTime)v;
                        w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    }
                }
                else if (isNull) w.Write(ulong.MaxValue);
                else
                {
                    var bytes = Encoding.Unicode.GetBytes(Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                    w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
                    w.Write(0);
                }
            }
        }
        return rows;
    }

    static void Done(BinaryWriter w, byte token, ushort status, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(count);
    }

    static void Error(BinaryWriter w, string message)
    {
        var text = Encoding.Unicode.GetBytes(message);
        var server = BVarChar("stand-in");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(text);
        w.Write(server);
        w.Write((byte)0);
        w.Write(1);
    }
}
