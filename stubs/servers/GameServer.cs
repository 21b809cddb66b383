// Stand-in for the game's TCP servers (one instance per kind: login, normal, battle): accepts
// clients on 127.0.0.1 and echoes every byte back as it arrives, so it needs no framing.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public class GameServer
    {
        private TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        // Every chunk read from any client, in arrival order (lock it while reading).
        public readonly List<byte[]> Received = new List<byte[]>();
        public int Port { get; private set; }

        public int ClientCount
        {
            get { lock (_clients) return _clients.Count; }
        }

        public int Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _ = AcceptLoop(_listener);
            return Port;
        }

        public void Stop()
        {
            _listener?.Stop();
            DropClients();
        }

        // Closes every open connection; the listener keeps accepting.
        public void DropClients()
        {
            lock (_clients)
            {
                foreach (TcpClient client in _clients) client.Close();
                _clients.Clear();
            }
        }

        private async Task AcceptLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    lock (_clients) _clients.Add(client);
                    _ = Echo(client);
                }
            }
            catch (Exception) { }   // listener stopped
        }

        private async Task Echo(TcpClient client)
        {
            byte[] buffer = new byte[8192];
            try
            {
                NetworkStream stream = client.GetStream();
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    lock (Received) Received.Add(buffer[..n]);
                    await stream.WriteAsync(buffer, 0, n);
                }
            }
            catch (Exception) { }   // connection reset or dropped
            lock (_clients) _clients.Remove(client);
            client.Close();
        }
    }
}
