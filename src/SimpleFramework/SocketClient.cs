using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using SimpleFramework.Manager;

namespace SimpleFramework
{
    /// <summary>
    /// The game TCP servers.
    /// </summary>
    public enum ClientType
    {
        Login,
        Normal,
        Battle,
    }

    /// <summary>
    /// One TCP connection to the game server AppConst holds for its ClientType. A message on the
    /// wire is an int length (little-endian) and that many bytes: exactly what a ByteBuffer
    /// holds after WriteBytes. Sending takes the payload from the buffer with ReadBytes; each
    /// message received is handed on as a ByteBuffer of length and payload, to be read with
    /// ReadBytes. Connect, exception, disconnect and message are posted with the Protocal codes
    /// of the client's type through NetworkManager.AddEvent (an empty buffer for the first three).
    /// A reader thread per connection does the connecting and the reading.
    /// </summary>
    public class SocketClient
    {
        private readonly ClientType type;
        private readonly int connectCode, exceptionCode, disconnectCode, messageCode;
        private readonly object sync = new object();
        private TcpClient client;
        private NetworkStream stream;

        public SocketClient(ClientType type)
        {
            this.type = type;
            switch (type)
            {
                case ClientType.Normal:
                    connectCode = Protocal.NormalConnect; exceptionCode = Protocal.NormalException;
                    disconnectCode = Protocal.NormalDisconnect; messageCode = Protocal.NormalMessage;
                    break;
                case ClientType.Battle:
                    connectCode = Protocal.BattleConnect; exceptionCode = Protocal.BattleException;
                    disconnectCode = Protocal.BattleDisconnect; messageCode = Protocal.BattleMessage;
                    break;
                default:
                    connectCode = Protocal.LoginConnect; exceptionCode = Protocal.LoginException;
                    disconnectCode = Protocal.LoginDisconnect; messageCode = Protocal.LoginMessage;
                    break;
            }
        }

        public void OnRegister()
        {
        }

        /// <summary>
        /// Closes the connection without posting anything (the manager is going away).
        /// </summary>
        public void OnRemove()
        {
            Close();
        }

        /// <summary>
        /// Drops any current connection and connects afresh on a new reader thread.
        /// </summary>
        public void SendConnect()
        {
            TcpClient tcp = new TcpClient();
            lock (sync)
            {
                CloseLocked();
                client = tcp;
            }
            Thread thread = new Thread(() => Run(tcp));
            thread.IsBackground = true;
            thread.Name = "SocketClient " + type;
            thread.Start();
        }

        public bool isConnected()
        {
            lock (sync)
            {
                return stream != null && client != null && client.Connected;
            }
        }

        /// <summary>
        /// Sends the buffer's payload (written with WriteBytes) as one message, then closes the
        /// buffer. Without a connection the message is dropped and logged.
        /// </summary>
        public void SendMessage(ByteBuffer buffer)
        {
            byte[] payload = new ByteBuffer(buffer.ToBytes()).ReadBytes();
            buffer.Close();
            byte[] frame = new byte[4 + payload.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length);
            payload.CopyTo(frame, 4);
            lock (sync)
            {
                if (stream == null)
                {
                    Debuger.LogError(type + " socket is not connected, message dropped");
                    return;
                }
                try
                {
                    stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    Debuger.LogError(type + " socket send failed: " + e.Message);
                    Lost(client, exceptionCode);
                }
            }
        }

        /// <summary>
        /// The server's heartbeat answers stopped: the connection is dropped as an exception.
        /// </summary>
        public void BeatheartTimeout()
        {
            lock (sync)
            {
                if (client != null) Lost(client, exceptionCode);
            }
        }

        /// <summary>
        /// Closes the connection on purpose; nothing is posted.
        /// </summary>
        public void CloseConnect()
        {
            Close();
        }

        private void Close()
        {
            lock (sync)
            {
                CloseLocked();
            }
        }

        private void CloseLocked()
        {
            if (client != null) client.Close();
            client = null;
            stream = null;
        }

        /// <summary>
        /// Closes the connection tcp and posts code, unless tcp was already replaced or closed.
        /// Called with the lock held.
        /// </summary>
        private void Lost(TcpClient tcp, int code)
        {
            if (client != tcp) return;
            CloseLocked();
            NetworkManager.AddEvent(code, new ByteBuffer());
        }

        private void Run(TcpClient tcp)
        {
            NetworkStream ns;
            try
            {
                tcp.Connect(AppConst.ServerAddress(type), AppConst.ServerPort(type));
                ns = tcp.GetStream();
                lock (sync)
                {
                    if (client != tcp) return;
                    stream = ns;
                    NetworkManager.AddEvent(connectCode, new ByteBuffer());
                }
            }
            catch (Exception e)
            {
                Debuger.LogError(type + " socket connect failed: " + e.GetBaseException().Message);
                lock (sync) Lost(tcp, exceptionCode);
                return;
            }
            try
            {
                byte[] header = new byte[4];
                while (true)
                {
                    if (!ReadFull(ns, header, 4))
                    {
                        lock (sync) Lost(tcp, disconnectCode);
                        return;
                    }
                    int length = BinaryPrimitives.ReadInt32LittleEndian(header);
                    byte[] message = new byte[4 + length];
                    header.CopyTo(message, 0);
                    if (!ReadFull(ns, message, length, 4)) throw new EndOfStreamException("connection closed inside a message");
                    NetworkManager.AddEvent(messageCode, new ByteBuffer(message));
                }
            }
            catch (Exception e)
            {
                lock (sync)
                {
                    if (client == tcp) Debuger.LogError(type + " socket read failed: " + e.Message);
                    Lost(tcp, exceptionCode);
                }
            }
        }

        /// <summary>
        /// Reads count bytes into buffer from offset; false if the stream ends before the first.
        /// </summary>
        private static bool ReadFull(NetworkStream ns, byte[] buffer, int count, int offset = 0)
        {
            int done = 0;
            while (done < count)
            {
                int n = ns.Read(buffer, offset + done, count - done);
                if (n <= 0)
                {
                    if (done == 0) return false;
                    throw new EndOfStreamException("connection closed inside a message");
                }
                done += n;
            }
            return true;
        }
    }
}
