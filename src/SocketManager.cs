/*
 * Connects to the game server over TCP on a background thread and passes messages in frames that
 * carry a 4-byte big-endian length and a UTF-8 JSON body. PushMessage records each request in a
 * FIFO queue per (module, command) and then sends the frame, or holds it until the connection is
 * up. The reader thread parses replies into ASObjects and queues them under mLock. Each Update of
 * a hidden driver object then runs Dispatch on the main thread, which pairs every reply with the
 * oldest pending request of its key and calls the registered callbacks.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// TCP client of the game's server: frames are a 4-byte big-endian length and a JSON object; replies
/// reach their (module, cmd) callbacks on the main thread with the request they answer.
/// </summary>
public class SocketManager
{
    private static SocketManager mInstance;

    /// <summary>
    /// Guards the client, stream, connected flag, unsent frames and reply queue, which both the
    /// reader thread and the main thread touch; mRequests, mCallbacks and mProtocols are used
    /// without it.
    /// </summary>
    private readonly object mLock = new object();
    private TcpClient mClient;
    private NetworkStream mStream;
    private bool mConnected;
    private readonly List<byte[]> mUnsent = new List<byte[]>();
    private readonly Queue<ASObject> mReplies = new Queue<ASObject>();
    /// <summary>
    /// Requests per key in the order they were sent; Dispatch pairs each reply with the head of its
    /// queue, so replies are assumed to come back in request order per (module, command).
    /// </summary>
    private readonly Dictionary<long, Queue<ASObject>> mRequests = new Dictionary<long, Queue<ASObject>>();
    private readonly Dictionary<long, List<SocketCallback>> mCallbacks = new Dictionary<long, List<SocketCallback>>();
    private readonly Dictionary<long, Type> mProtocols = new Dictionary<long, Type>();
    private GameObject mDriver;

    public static SocketManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new SocketManager();
        }
        // Checked on every call, so the dispatching object comes back after it has been destroyed.
        mInstance.EnsureDriver();
        return mInstance;
    }

    // The hidden object whose Update hands replies out; made again if the scene was torn down.
    private void EnsureDriver()
    {
        // A destroyed Unity object compares equal to null, so this also catches a driver lost when
        // the scene was torn down.
        if (mDriver == null)
        {
            mDriver = new GameObject("SocketManager");
            mDriver.AddComponent<SocketDriver>();
            UnityEngine.Object.DontDestroyOnLoad(mDriver);
        }
    }

    public bool IsConnected
    {
        get
        {
            lock (mLock)
            {
                return mConnected;
            }
        }
    }

    // Frames pushed before the connection is up are sent once it is.
    public void Connect(string host, int port)
    {
        EnsureDriver();
        TcpClient client = new TcpClient();
        lock (mLock)
        {
            if (mClient != null)
            {
                mClient.Close();
            }
            mClient = client;
            mStream = null;
            mConnected = false;
        }
        // Connect blocks inside Run, so the call returns at once and IsConnected becomes true
        // later.
        Thread thread = new Thread(delegate () { Run(client, host, port); });
        thread.IsBackground = true;
        thread.Start();
    }

    public void Close()
    {
        lock (mLock)
        {
            if (mClient != null)
            {
                mClient.Close();
            }
            mClient = null;
            mStream = null;
            mConnected = false;
            mUnsent.Clear();
            mReplies.Clear();
        }
        // Pending requests are dropped too, so replies after a reconnect are not paired with
        // requests made before it.
        mRequests.Clear();
    }

    public void PushMessage(int module, int command)
    {
        PushMessage(module, command, null);
    }

    public void PushMessage(int module, int command, ASObject args)
    {
        EnsureDriver();
        ASObject request = args;
        if (request == null)
        {
            request = new ASObject();
        }
        Queue<ASObject> pending;
        if (!mRequests.TryGetValue(Key(module, command), out pending))
        {
            pending = new Queue<ASObject>();
            mRequests[Key(module, command)] = pending;
        }
        pending.Enqueue(request);

        ASObject frame = new ASObject();
        frame["module"] = module;
        frame["cmd"] = command;
        frame["data"] = request;
        // A null args has already become an empty object, so the frame always carries a "data"
        // object.
        byte[] body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(frame));
        byte[] bytes = new byte[4 + body.Length];
        // The length is written high byte first; a body of 300 bytes gives the header 0, 0, 1, 44.
        bytes[0] = (byte)(body.Length >> 24);
        bytes[1] = (byte)(body.Length >> 16);
        bytes[2] = (byte)(body.Length >> 8);
        bytes[3] = (byte)body.Length;
        Array.Copy(body, 0, bytes, 4, body.Length);
        lock (mLock)
        {
            // The check and the send share the lock with the flush in Run, so a frame pushed
            // during the flush waits and is not sent before the frames that were held.
            if (mConnected)
            {
                Send(bytes);
            }
            else
            {
                mUnsent.Add(bytes);
            }
        }
    }

    // flag is accepted as the game passes it; every callback stays until RemoveCallback.
    public void RegisterCallback(int module, int command, SocketCallback callback, bool flag)
    {
        RegisterCallback(module, command, callback);
    }

    public void RegisterCallback(int module, int command, SocketCallback callback)
    {
        List<SocketCallback> list;
        if (!mCallbacks.TryGetValue(Key(module, command), out list))
        {
            list = new List<SocketCallback>();
            mCallbacks[Key(module, command)] = list;
        }
        // Registering the same delegate again is ignored, so a callback runs once per reply.
        if (!list.Contains(callback))
        {
            list.Add(callback);
        }
    }

    public void RemoveCallback(int module, int command, SocketCallback callback)
    {
        List<SocketCallback> list;
        if (mCallbacks.TryGetValue(Key(module, command), out list))
        {
            list.Remove(callback);
        }
    }

    // Replies of this (module, cmd) reach their callbacks as {"data": their data converted to type}.
    public void RegisterProtocol(int module, int command, Type type)
    {
        mProtocols[Key(module, command)] = type;
    }

    private static long Key(int module, int command)
    {
        // The module fills the upper 32 bits and the command the lower ones; the uint cast keeps a
        // negative command from filling the upper bits. (22, 1) gives 22 × 2^32 + 1.
        return ((long)module << 32) | (uint)command;
    }

    // Called with mLock held.
    private void Send(byte[] bytes)
    {
        try
        {
            mStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception e)
        {
            Debug.Log("SocketManager: send failed: " + e.Message);
            // Later pushes then go to mUnsent, and they are sent only when a connection succeeds
            // again.
            mConnected = false;
        }
    }

    private void Run(TcpClient client, string host, int port)
    {
        NetworkStream stream;
        try
        {
            client.Connect(host, port);
            stream = client.GetStream();
            lock (mLock)
            {
                // Connect or Close may have swapped the client while this one was connecting; a
                // stale thread then returns without touching the state.
                if (mClient != client)
                {
                    return;
                }
                mStream = stream;
                mConnected = true;
                // The held frames are written in the order they were pushed, before any new frame
                // can be sent.
                foreach (byte[] bytes in mUnsent)
                {
                    Send(bytes);
                }
                mUnsent.Clear();
            }
            byte[] head = new byte[4];
            // The loop ends when the stream closes before a full header or body has been read, and
            // the code after the try then marks the connection down.
            while (ReadFull(stream, head))
            {
                // The header is read back high byte first: 0, 0, 1, 44 gives a body of 300 bytes.
                byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                if (!ReadFull(stream, body))
                {
                    break;
                }
                ASObject frame = (ASObject)Convert(JsonMapper.ToObject(Encoding.UTF8.GetString(body)));
                lock (mLock)
                {
                    // A reply read after a reconnect or Close is dropped, not queued.
                    if (mClient != client)
                    {
                        return;
                    }
                    mReplies.Enqueue(frame);
                }
            }
        }
        catch (Exception e)
        {
            // Errors are logged only for the current client; closing an old client makes its
            // thread throw, and that is silent.
            if (IsCurrent(client))
            {
                Debug.Log("SocketManager: " + e.Message);
            }
        }
        lock (mLock)
        {
            // Only the current client clears the flag, so a stale thread ending late cannot mark a
            // newer connection as down.
            if (mClient == client)
            {
                mConnected = false;
            }
        }
    }

    private bool IsCurrent(TcpClient client)
    {
        lock (mLock)
        {
            return mClient == client;
        }
    }

    private static bool ReadFull(NetworkStream stream, byte[] buffer)
    {
        // With throwOnEndOfStream false, the read returns fewer bytes when the stream ends, and
        // that counts as failure.
        return stream.ReadAtLeast(buffer, buffer.Length, false) == buffer.Length;
    }

    private static object Convert(JsonData json)
    {
        if (json == null)
        {
            return null;
        }
        switch (json.GetJsonType())
        {
            case JsonType.Object:
                ASObject obj = new ASObject();
                foreach (string key in json.Keys)
                {
                    obj[key] = Convert(json[key]);
                }
                return obj;
            case JsonType.Array:
                object[] array = new object[json.Count];
                for (int i = 0; i < json.Count; i++)
                {
                    array[i] = Convert(json[i]);
                }
                return array;
            case JsonType.Int:
                return (int)json;
            case JsonType.Long:
                long value = (long)json;
                // A long that fits in an int is returned as an int, so callers can cast every
                // number that fits in an int to int whatever type the parser chose; 5000000000
                // stays a long.
                return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
            case JsonType.Double:
                return (double)json;
            case JsonType.String:
                return (string)json;
            case JsonType.Boolean:
                return (bool)json;
            default:
                // A JSON null or any other type becomes null.
                return null;
        }
    }

    // Main thread: hands one reply at a time to its callbacks, until none is left this frame.
    private void Dispatch()
    {
        while (true)
        {
            ASObject frame;
            // Frames are taken one at a time under the lock, and the callbacks run without it, so
            // the reader thread keeps queuing; replies that arrive during the loop are handled in
            // the same Update.
            lock (mLock)
            {
                if (mReplies.Count == 0)
                {
                    return;
                }
                frame = mReplies.Dequeue();
            }
            long key = Key((int)frame["module"], (int)frame["cmd"]);
            object data;
            frame.TryGetValue("data", out data);
            ASObject request = null;
            Queue<ASObject> pending;
            // A reply with no pending request of its key gets no request; if callbacks exist, they
            // receive an empty request instead.
            if (mRequests.TryGetValue(key, out pending) && pending.Count > 0)
            {
                request = pending.Dequeue();
            }
            // A reply with no "data", or with data that is not an object, still reaches its
            // callbacks as an empty object.
            ASObject response = data as ASObject;
            if (response == null)
            {
                response = new ASObject();
            }
            Type type;
            if (mProtocols.TryGetValue(key, out type))
            {
                // For a registered protocol, the raw data is replaced by a single "data" entry
                // holding it converted to that type.
                response = new ASObject();
                response["data"] = ObjectHelper.Get(data, type);
            }
            List<SocketCallback> list;
            if (mCallbacks.TryGetValue(key, out list))
            {
                if (request == null)
                {
                    request = new ASObject();
                }
                // Callbacks run over a copy, so a callback may register or remove callbacks for
                // this key while it runs.
                foreach (SocketCallback callback in list.ToArray())
                {
                    callback(response, request);
                }
            }
        }
    }

    private class SocketDriver : MonoBehaviour
    {
        private void Update()
        {
            // Runs Dispatch on the main thread every frame, so callbacks can use Unity objects.
            GetInstance().Dispatch();
        }
    }
}
