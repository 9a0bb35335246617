// Stand-in for the game's SQL Server database LosaGame, which can't be had here: a small TDS server on
// loopback that answers the six stored procedures the site calls, with accounts and factions in memory.
// Usage: LosaGame [port=1433] [encodeKey=losakey] [gameServerID=1]
using System.Net;
using System.Net.Sockets;
using System.Text;

// Any LOGIN7 is accepted without reading its user name or password, while SQL Server checks the
// login and can refuse it.
int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
string encodeKey = args.Length > 1 ? args[1] : "losakey";
int gameServerId = args.Length > 2 ? int.Parse(args[2]) : 1;
var accounts = new Dictionary<string, (string Password, int Index)>();
var factions = new Dictionary<int, int>();

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"LosaGame stand-in on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => { try { Serve(client.GetStream()); } catch (IOException) { } client.Close(); }).Start();
}

void Serve(NetworkStream stream)
{
    while (Receive(stream) is var (type, message))
    {
        var reply = new Tds();
        if (type == 0x12) // PRELOGIN: VERSION 15.0, ENCRYPTION not supported
            reply.Bytes(0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2);
        else if (type == 0x10) // LOGIN7: the default collation, LOGINACK for TDS 7.4, DONE
        {
            reply.Bytes(0xE3, 8, 0, 7, 5).Bytes(Tds.Collation).Bytes(0);
            reply.Bytes(0xAD).Short(1 + 4 + 1 + 16 + 4).Bytes(1, 0x74, 0, 0, 4).Name("LosaGame").Bytes(15, 0, 0, 0);
            reply.Done(0xFD, 0, 0, 0);
        }
        else if (type == 0x03)
            Call(new Rpc(message), reply);
        else
            reply.Error("Only stored procedure calls are served.").Done(0xFD, 2, 0, 0);
        Send(stream, reply.ToArray());
    }
}

void Call(Rpc rpc, Tds reply)
{
    int status = 0;
    lock (accounts)
        switch (rpc.Procedure)
        {
            case "web_check":
                accounts.TryGetValue(rpc.Text("@userID"), out var account);
                bool match = account.Password == new ioEncrypt.Encrypt().Encode15(rpc.Text("@userPWD"), rpc.Text("@userID"));
                reply.Row(("count", match ? 1 : 0), ("accountIDX", match ? account.Index : 0));
                break;
            case "USP_Web_Member_Add":
                status = -1; // the id is taken
                if (!accounts.ContainsKey(rpc.Text("@sUserId")))
                {
                    accounts[rpc.Text("@sUserId")] = (rpc.Text("@sPassword"), accounts.Count + 1);
                    status = 1;
                }
                break;
            case "game_encode_get_fix_key":
                reply.Row(("encodeKey", encodeKey));
                break;
            case "get_gameserverid":
                reply.Row(("serverID", gameServerId));
                break;
            case "game_factiontype_save":
                factions[rpc.Int("@accountIDX")] = rpc.Int("@factionType");
                break;
            case "web_factiontype_read":
                factions.TryGetValue(rpc.Int("@accountIDX"), out int faction);
                reply.Bytes(0x79).Int(0).Bytes(0xAC).Short(rpc.Ordinal("@factionType")).Name("@factionType")
                    .Bytes(1).Int(0).Short(1).Bytes(0x26, 4, 4).Int(faction).Done(0xFE, 0, 0xE0, 0);
                return;
            default:
                reply.Error($"Could not find stored procedure '{rpc.Procedure}'.").Done(0xFE, 2, 0xE0, 0);
                return;
        }
    reply.Bytes(0x79).Int(status).Done(0xFE, 0, 0xE0, 0);
}

// One TDS message: packets of an 8-byte header (type, status, big-endian length, ...) until the end-of-message bit.
static (byte, byte[])? Receive(Stream stream)
{
    var message = new MemoryStream();
    var header = new byte[8];
    byte type;
    do
    {
        if (!ReadAll(stream, header)) return null;
        type = header[0];
        var body = new byte[(header[2] << 8 | header[3]) - 8];
        if (!ReadAll(stream, body)) return null;
        message.Write(body);
    } while ((header[1] & 1) == 0);
    return (type, message.ToArray());
}

static bool ReadAll(Stream stream, byte[] buffer)
{
    for (int read = 0, n; read < buffer.Length; read += n)
        if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
    return true;
}

static void Send(Stream stream, byte[] body)
{
    int length = body.Length + 8;
    // The whole reply goes out as one packet marked end of message. SQL Server instead splits a
    // reply into packets no larger than the packet size negotiated at login.
    stream.Write([0x04, 1, (byte)(length >> 8), (byte)length, 0, 0, 1, 0]);
    stream.Write(body);
}

// The token stream of a reply, little-endian as TDS writes it.
class Tds : MemoryStream
{
    public static readonly int[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS

    public Tds Bytes(params int[] values) { foreach (var v in values) WriteByte((byte)v); return this; }
    public Tds Short(int v) => Bytes(v, v >> 8);
    public Tds Int(int v) => Bytes(v, v >> 8, v >> 16, v >> 24);
    public Tds Name(string s) { Bytes(s.Length); Write(Encoding.Unicode.GetBytes(s)); return this; }
    public Tds Done(int token, int status, int command, long count) => Bytes(token).Short(status).Short(command).Int((int)count).Int(0);

    // COLMETADATA, one ROW and DONEINPROC: ints as INTN(4), strings as NVARCHAR(4000).
    public void Row(params (string Name, object Value)[] columns)
    {
        Bytes(0x81).Short(columns.Length);
        foreach (var (name, value) in columns)
        {
            Int(0).Short(1);
            if (value is int) Bytes(0x26, 4); else Bytes(0xE7).Short(8000).Bytes(Collation);
            Name(name);
        }
        Bytes(0xD1);
        foreach (var (_, value) in columns)
            if (value is int i) Bytes(4).Int(i);
            else { var text = Encoding.Unicode.GetBytes((string)value); Short(text.Length).Write(text); }
        Done(0xFF, 0x10, 0xC1, 1);
    }

    public Tds Error(string text)
    {
        var message = Encoding.Unicode.GetBytes(text);
        Bytes(0xAA).Short(4 + 1 + 1 + 2 + message.Length + 1 + 1 + 4).Int(2812).Bytes(1, 16).Short(text.Length);
        Write(message);
        return Bytes(0, 0).Int(1);
    }
}

// An RPC request: ALL_HEADERS, the procedure's name, option flags, then each parameter's name, status, TYPE_INFO and value.
class Rpc
{
    public string Procedure;
    readonly List<(string Name, object Value)> parameters = new();

    public Rpc(byte[] m)
    {
        int p = BitConverter.ToInt32(m, 0);
        int length = BitConverter.ToUInt16(m, p);
        Procedure = Encoding.Unicode.GetString(m, p + 2, length * 2);
        p += 2 + length * 2 + 2;
        while (p < m.Length)
        {
            string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 1 + m[p] * 2 + 1;
            byte type = m[p++];
            object value = null;
            // Only INTN and NVARCHAR parameters are read. Any other type throws IOException, which
            // the connection's thread catches before closing the client, while SQL Server accepts
            // every TDS parameter type.
            if (type == 0x26) // INTN
            {
                int size = m[p + 1];
                value = size == 4 ? BitConverter.ToInt32(m, p + 2) : size == 8 ? BitConverter.ToInt64(m, p + 2) : null;
                p += 2 + size;
            }
            else if (type == 0xE7) // NVARCHAR
            {
                int size = BitConverter.ToUInt16(m, p + 7);
                if (size != 0xFFFF) value = Encoding.Unicode.GetString(m, p + 9, size);
                p += 9 + (size == 0xFFFF ? 0 : size);
            }
            else throw new IOException($"Unsupported parameter type 0x{type:X2}");
            parameters.Add((name, value));
        }
    }

    public string Text(string name) => (string)parameters.Find(x => x.Name == name).Value;
    public int Int(string name) => Convert.ToInt32(parameters.Find(x => x.Name == name).Value);
    public int Ordinal(string name) => parameters.FindIndex(x => x.Name == name);
}
