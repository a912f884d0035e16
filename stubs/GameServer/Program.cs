// Stand-in for the game server: a scripted TCP peer, not the game's rules. It listens on
// 127.0.0.1, prints every frame the client sends and sends the frames of a script file and of
// the lines typed on standard input.
//
// Usage: GameServer [port] [script-file]    (port defaults to 5100; 0 picks a free port)
//
// Frame (both directions): byte 0xF1, byte receiver_id, byte sender_id, UInt16 protoid,
// UInt16 datalen (little-endian), then datalen payload bytes. Frames sent here have
// receiver_id 0 and sender_id 0. Bytes received before a 0xF1 prefix are skipped.
//
// Line format (script file and standard input):
//   <protoid> [payload hex]               send one frame, e.g. "3021 0100000000"
//   every <ms> <protoid> [payload hex]    send that frame every <ms> ms until the client leaves
//   wait <ms>                             pause
//   quit                                  end the program (standard input only)
//   # comment, blank line                 ignored
// protoid is decimal; the hex may contain spaces ("3021 01 00000000").
// The script is run from its top each time a client connects. Sending lines typed while no
// client is connected are dropped (a "dropped" line says so). At the end of standard input
// it goes on serving until killed. Output lines (stdout, flushed each line): "listening ...",
// "connected ...", "recv id=<protoid> sender=<id> len=<n> data=<hex>", "sent ...", "every ...",
// "dropped ...", "skipped ...", "disconnected", "error ...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

static class Program
{
    const int DefaultPort = 5100;
    const string Usage =
        "usage: GameServer [port] [script-file]   (port default 5100; 0 picks a free port)\n" +
        "lines (script and stdin): '<protoid> [hex]', 'every <ms> <protoid> [hex]', 'wait <ms>',\n" +
        "'# comment'; 'quit' on stdin ends. protoid decimal, e.g. '3021 0100000000'.";

    static readonly object consoleLock = new object();
    static Session current; // the connected client, or null

    static int Main(string[] args)
    {
        if (args.Length == 1 && (args[0] == "-h" || args[0] == "--help"))
        {
            Console.WriteLine(Usage);
            return 0;
        }
        int port = DefaultPort, next = 0;
        if (args.Length > 0 && int.TryParse(args[0], out int p))
        {
            port = p;
            next = 1;
        }
        string scriptPath = args.Length > next ? args[next++] : null;
        if (args.Length > next || port < 0 || port > 65535)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        List<Command> script = LoadScript(scriptPath);
        if (script == null)
            return 2;

        var listener = new TcpListener(IPAddress.Loopback, port);
        try { listener.Start(); }
        catch (SocketException e)
        {
            Console.Error.WriteLine($"cannot listen on 127.0.0.1:{port}: {e.Message}");
            return 1;
        }
        Print($"listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
        new Thread(() => AcceptLoop(listener, script)) { IsBackground = true }.Start();

        // Standard input: one line at a time; at its end the server goes on serving.
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                break;
            try
            {
                Command c = Command.Parse(line);
                if (c != null)
                    Run(c, current);
            }
            catch (FormatException e)
            {
                Print($"error in '{line}': {e.Message}");
            }
        }
        if (line == null)
            Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // The script's commands (none without a file), or null after printing what is wrong.
    static List<Command> LoadScript(string path)
    {
        var script = new List<Command>();
        if (path == null)
            return script;
        int i = 0;
        try
        {
            foreach (string line in File.ReadAllLines(path))
            {
                i++;
                Command c = Command.Parse(line);
                if (c != null)
                    script.Add(c);
            }
            return script;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException)
        {
            Console.Error.WriteLine($"{path}:{i}: {e.Message}");
            return null;
        }
    }

    // One client at a time; when it leaves, the next one is accepted.
    static void AcceptLoop(TcpListener listener, List<Command> script)
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            var s = new Session(client);
            current = s;
            Print($"connected {client.Client.RemoteEndPoint}");
            new Thread(() =>
            {
                foreach (Command c in script)
                {
                    if (s.Closed)
                        break;
                    Run(c, s);
                }
            }) { IsBackground = true }.Start();
            ReadFrames(s);
            current = null;
            s.Close();
            Print("disconnected");
        }
    }

    static void ReadFrames(Session s)
    {
        var buf = new List<byte>();
        var chunk = new byte[4096];
        while (true)
        {
            int n;
            try { n = s.Stream.Read(chunk, 0, chunk.Length); }
            catch (Exception) { return; }
            if (n <= 0)
                return;
            buf.AddRange(chunk.AsSpan(0, n));

            while (true)
            {
                int start = buf.IndexOf(0xF1);
                int skip = start < 0 ? buf.Count : start;
                if (skip > 0)
                {
                    Print($"skipped {skip} bytes before a 0xF1 prefix");
                    buf.RemoveRange(0, skip);
                }
                if (buf.Count < 7)
                    break;
                int sender = buf[2];
                int protoid = buf[3] | buf[4] << 8;
                int len = buf[5] | buf[6] << 8;
                if (buf.Count < 7 + len)
                    break;
                byte[] data = buf.GetRange(7, len).ToArray();
                buf.RemoveRange(0, 7 + len);
                Print($"recv id={protoid} sender={sender} len={len} data={Convert.ToHexString(data)}");
            }
        }
    }

    static void Run(Command c, Session s)
    {
        if (c.Kind == "wait")
        {
            Thread.Sleep(c.Ms);
            return;
        }
        string what = $"id={c.ProtoId} len={c.Payload.Length} data={Convert.ToHexString(c.Payload)}";
        if (s == null || s.Closed)
        {
            Print("dropped (no client) " + what);
            return;
        }
        if (c.Kind == "send")
        {
            Print((s.Send(c.ProtoId, c.Payload) ? "sent " : "dropped (client gone) ") + what);
            return;
        }
        Print($"every {c.Ms} ms {what}");
        new Thread(() =>
        {
            while (s.Send(c.ProtoId, c.Payload))
                Thread.Sleep(c.Ms);
        }) { IsBackground = true }.Start();
    }

    static void Print(string line)
    {
        lock (consoleLock)
        {
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }
    }
}

// A connected client. Writes come from the script, the repeats and standard input: one at a time.
class Session
{
    readonly TcpClient client;
    readonly object writeLock = new object();
    public readonly NetworkStream Stream;
    public volatile bool Closed;

    public Session(TcpClient client)
    {
        this.client = client;
        client.NoDelay = true;
        Stream = client.GetStream();
    }

    // False once the client is gone.
    public bool Send(int protoid, byte[] payload)
    {
        var frame = new byte[7 + payload.Length];
        frame[0] = 0xF1; // receiver_id and sender_id stay 0
        frame[3] = (byte)protoid;
        frame[4] = (byte)(protoid >> 8);
        frame[5] = (byte)payload.Length;
        frame[6] = (byte)(payload.Length >> 8);
        payload.CopyTo(frame, 7);
        lock (writeLock)
        {
            if (Closed)
                return false;
            try { Stream.Write(frame, 0, frame.Length); }
            catch (Exception) { Closed = true; }
            return !Closed;
        }
    }

    public void Close()
    {
        lock (writeLock)
        {
            Closed = true;
            client.Close();
        }
    }
}

// One line of a script or of standard input; Parse returns null for blank and comment lines.
class Command
{
    public string Kind; // "send", "every" or "wait"
    public int Ms;
    public int ProtoId;
    public byte[] Payload;

    public static Command Parse(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith('#'))
            return null;
        var c = new Command { Kind = "send" };
        int i = 0;
        if (w[0] == "wait" || w[0] == "every")
        {
            c.Kind = w[0];
            if (w.Length < 2 || !int.TryParse(w[1], out c.Ms) || c.Ms < 0 || (c.Kind == "every" && c.Ms == 0))
                throw new FormatException("bad milliseconds");
            if (c.Kind == "wait")
                return w.Length == 2 ? c : throw new FormatException("extra words");
            i = 2;
        }
        if (w.Length <= i || !int.TryParse(w[i], out c.ProtoId) || c.ProtoId < 0 || c.ProtoId > 65535)
            throw new FormatException("bad protocol id (expected a decimal 0-65535)");
        string hex = string.Concat(w[(i + 1)..]);
        c.Payload = Convert.FromHexString(hex); // FormatException on a bad digit or an odd count
        if (c.Payload.Length > 65535)
            throw new FormatException("payload longer than 65535 bytes");
        return c;
    }
}
