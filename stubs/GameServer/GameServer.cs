// Stand-in for the game's server: a loopback socket server answering from a replies file, and an HTTP server for its data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

public static class Program
{
    public static int Main(string[] args)
    {
        string replies = null;
        string data = null;
        int port = 0;
        int httpPort = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--replies": replies = args[i + 1]; break;
                case "--data": data = args[i + 1]; break;
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                default: replies = null; i = args.Length; break;
            }
        }
        if (replies == null || data == null)
        {
            Console.Error.WriteLine("usage: GameServer --replies FILE.json --data FOLDER [--port N] [--http-port N]");
            return 2;
        }
        GameServerInstance server = GameServerHost.Start(replies, data, port, httpPort, Console.Out);
        Console.Out.WriteLine("listening socket " + server.port + " http " + server.httpPort);
        Console.Out.Flush();
        while (Console.In.ReadLine() != null)
        {
        }
        server.Stop();
        return 0;
    }
}

public static class GameServerHost
{
    public static GameServerInstance Start(string repliesFile, string dataFolder, int port = 0, int httpPort = 0, TextWriter echo = null)
    {
        GameServerInstance server = new GameServerInstance(repliesFile, dataFolder, echo);
        server.Listen(port, httpPort);
        return server;
    }
}

public class GameServerInstance
{
    public int port;
    public int httpPort;

    private JsonData mReplies;
    private string mDataFolder;
    private TextWriter mEcho;
    private TcpListener mSocketListener;
    private TcpListener mHttpListener;
    private readonly List<string> mRequests = new List<string>();
    private readonly Dictionary<string, int> mTurns = new Dictionary<string, int>();
    private readonly List<TcpClient> mClients = new List<TcpClient>();
    private volatile bool mStopped;

    public GameServerInstance(string repliesFile, string dataFolder, TextWriter echo)
    {
        mReplies = JsonMapper.ToObject(File.ReadAllText(repliesFile));
        mDataFolder = Path.GetFullPath(dataFolder);
        mEcho = echo;
    }

    // The request lines printed so far, in order.
    public List<string> Requests
    {
        get
        {
            lock (mRequests)
            {
                return new List<string>(mRequests);
            }
        }
    }

    public void Listen(int socketPort, int webPort)
    {
        mSocketListener = new TcpListener(IPAddress.Loopback, socketPort);
        mSocketListener.Start();
        port = ((IPEndPoint)mSocketListener.LocalEndpoint).Port;
        mHttpListener = new TcpListener(IPAddress.Loopback, webPort);
        mHttpListener.Start();
        httpPort = ((IPEndPoint)mHttpListener.LocalEndpoint).Port;
        StartThread(delegate { AcceptLoop(mSocketListener, ServeSocket); });
        StartThread(delegate { AcceptLoop(mHttpListener, ServeHttp); });
    }

    public void Stop()
    {
        mStopped = true;
        mSocketListener.Stop();
        mHttpListener.Stop();
        lock (mClients)
        {
            foreach (TcpClient client in mClients)
            {
                client.Close();
            }
            mClients.Clear();
        }
    }

    private static void StartThread(ThreadStart work)
    {
        Thread thread = new Thread(work);
        thread.IsBackground = true;
        thread.Start();
    }

    private void AcceptLoop(TcpListener listener, Action<TcpClient> serve)
    {
        while (!mStopped)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (SocketException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            lock (mClients)
            {
                mClients.Add(client);
            }
            StartThread(delegate
            {
                try
                {
                    serve(client);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                lock (mClients)
                {
                    mClients.Remove(client);
                }
                client.Close();
            });
        }
    }

    private void Print(string line)
    {
        lock (mRequests)
        {
            mRequests.Add(line);
            if (mEcho != null)
            {
                mEcho.WriteLine(line);
                mEcho.Flush();
            }
        }
    }

    // Finds the reply for a key: an object every time, or a list used in turn, its last entry repeated.
    private JsonData FindReply(string key)
    {
        if (!mReplies.IsObject || !mReplies.ContainsKey(key))
        {
            return null;
        }
        JsonData entry = mReplies[key];
        if (entry == null || !entry.IsArray)
        {
            return entry;
        }
        if (entry.Count == 0)
        {
            return null;
        }
        lock (mTurns)
        {
            int turn;
            mTurns.TryGetValue(key, out turn);
            mTurns[key] = turn + 1;
            return entry[Math.Min(turn, entry.Count - 1)];
        }
    }

    private static string ToJson(JsonData data)
    {
        return data == null ? "null" : data.ToJson();
    }

    private void ServeSocket(TcpClient client)
    {
        NetworkStream stream = client.GetStream();
        byte[] head = new byte[4];
        while (ReadFull(stream, head))
        {
            byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
            if (!ReadFull(stream, body))
            {
                return;
            }
            JsonData frame = JsonMapper.ToObject(Encoding.UTF8.GetString(body));
            int module = (int)frame["module"];
            int cmd = (int)frame["cmd"];
            JsonData data = frame.ContainsKey("data") ? frame["data"] : null;
            string key = module + "," + cmd;
            Print("<- " + key + " " + ToJson(data));
            // Pushes: the entry "m,c push" is a list of frames {"module":..,"cmd":..,"data":..}, sent unasked
            // after the answer to m,c; a frame with "first": true goes before the answer.
            JsonData pushes = mReplies.IsObject && mReplies.ContainsKey(key + " push") ? mReplies[key + " push"] : null;
            SendPushes(stream, pushes, true);
            if (mReplies.IsObject && mReplies.ContainsKey(key))
            {
                Send(stream, module, cmd, FindReply(key));
            }
            SendPushes(stream, pushes, false);
        }
    }

    private static void SendPushes(Stream stream, JsonData pushes, bool first)
    {
        for (int i = 0; pushes != null && i < pushes.Count; i++)
        {
            if (pushes[i].ContainsKey("first") == first)
            {
                Send(stream, (int)pushes[i]["module"], (int)pushes[i]["cmd"], pushes[i].ContainsKey("data") ? pushes[i]["data"] : null);
            }
        }
    }

    private static void Send(Stream stream, int module, int cmd, JsonData reply)
    {
        string json = "{\"module\":" + module + ",\"cmd\":" + cmd + ",\"data\":" + ToJson(reply) + "}";
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        byte[] frameBytes = new byte[4 + bytes.Length];
        frameBytes[0] = (byte)(bytes.Length >> 24);
        frameBytes[1] = (byte)(bytes.Length >> 16);
        frameBytes[2] = (byte)(bytes.Length >> 8);
        frameBytes[3] = (byte)bytes.Length;
        Array.Copy(bytes, 0, frameBytes, 4, bytes.Length);
        stream.Write(frameBytes, 0, frameBytes.Length);
    }

    private static bool ReadFull(Stream stream, byte[] buffer)
    {
        return stream.ReadAtLeast(buffer, buffer.Length, false) == buffer.Length;
    }

    private void ServeHttp(TcpClient client)
    {
        NetworkStream stream = client.GetStream();
        List<byte> head = new List<byte>();
        while (head.Count < 4 || head[head.Count - 1] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 3] != '\n')
        {
            int b = stream.ReadByte();
            if (b < 0)
            {
                return;
            }
            head.Add((byte)b);
        }
        string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
        string[] parts = lines[0].Split(' ');
        int length = 0;
        foreach (string line in lines)
        {
            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
            {
                length = int.Parse(line.Substring(15).Trim());
            }
        }
        ReadFull(stream, new byte[length]);
        string path = Uri.UnescapeDataString(parts[1].Split('?')[0]);
        Print("<- " + parts[0] + " " + parts[1]);

        int status = 200;
        string type = "text/plain";
        byte[] content;
        string file = Path.GetFullPath(Path.Combine(mDataFolder, path.TrimStart('/')));
        if (mReplies.IsObject && mReplies.ContainsKey(path))
        {
            JsonData reply = FindReply(path);
            bool text = reply != null && reply.IsString;
            type = text ? "text/plain" : "application/json";
            content = Encoding.UTF8.GetBytes(text ? (string)reply : ToJson(reply));
        }
        else if (Directory.Exists(file))
        {
            List<string> names = new List<string>();
            foreach (string name in Directory.GetFiles(file))
            {
                names.Add(Path.GetFileName(name));
            }
            names.Sort(StringComparer.Ordinal);
            content = Encoding.UTF8.GetBytes(string.Join("\n", names) + "\n");
        }
        else if (File.Exists(file))
        {
            content = File.ReadAllBytes(file);
            type = Path.GetExtension(file) == ".json" ? "application/json" : Path.GetExtension(file) == ".xml" ? "text/xml" : "application/octet-stream";
        }
        else
        {
            status = 404;
            content = Encoding.UTF8.GetBytes("not found");
        }
        string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
            + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
        byte[] headerBytes = Encoding.ASCII.GetBytes(header);
        stream.Write(headerBytes, 0, headerBytes.Length);
        stream.Write(content, 0, content.Length);
        stream.Flush();
    }
}
