// Stand-in for the battle UDP server, speaking UDPClient's reliable protocol: packets are a type
// character and a three-hex-digit ack id (wrapping after FFF), "4"+ack+userId (handshake),
// "3"+ack+data, "2"+newAck+firstAck+data (resend), "1"+ack (ack). Each handshake/data packet is
// acked, each new payload is echoed back as the server's own "3"+ack+payload packet; a resent
// payload already seen is only acked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public class UdpServer
    {
        private UdpClient _udp;
        private int _nextAck = 1;
        private readonly Dictionary<IPEndPoint, HashSet<string>> _seen = new Dictionary<IPEndPoint, HashSet<string>>();

        // Tests: the next N incoming packets (other than acks) are dropped without an ack.
        public int DropNext;
        // Every packet's head (type and ack ids), user ids (one a session), payloads delivered
        // (duplicates removed), ack ids the client sent. Lock the server object while reading them.
        public readonly List<string> Packets = new List<string>();
        public readonly List<string> UserIds = new List<string>();
        public readonly List<byte[]> Received = new List<byte[]>();
        public readonly List<string> Acks = new List<string>();
        public int Port { get; private set; }

        public int Start(int port = 0)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            _udp = udp;
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            new Thread(() => Loop(udp)) { IsBackground = true, Name = "UdpServer" }.Start();
            return Port;
        }

        public void Stop()
        {
            UdpClient udp = _udp;
            _udp = null;
            udp?.Close();
        }

        private void Loop(UdpClient udp)
        {
            while (_udp == udp)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try { packet = udp.Receive(ref from); }
                catch (SocketException) { continue; }       // e.g. ICMP port unreachable; loop ends once stopped
                catch (ObjectDisposedException) { return; }
                lock (this) Handle(udp, packet, from);
            }
        }

        private void Handle(UdpClient udp, byte[] packet, IPEndPoint from)
        {
            if (packet.Length < 4) return;
            char type = (char)packet[0];
            string ack = Encoding.ASCII.GetString(packet, 1, 3);
            Packets.Add(Encoding.ASCII.GetString(packet, 0, type == '2' && packet.Length >= 7 ? 7 : 4));
            if (type == '1')
            {
                Acks.Add(ack);
                return;
            }
            if (DropNext > 0)
            {
                DropNext--;
                return;
            }
            if (!_seen.TryGetValue(from, out HashSet<string> seen)) _seen[from] = seen = new HashSet<string>();
            if (type == '4')
            {
                // A new session starts with ack id 001 (the client restarts its ids); a handshake
                // with another id is a resend, recorded only if the first one was lost.
                if (ack == "001") seen.Clear();
                if (seen.Add("handshake")) UserIds.Add(Encoding.ASCII.GetString(packet, 4, packet.Length - 4));
                Send(udp, from, Encoding.ASCII.GetBytes("1" + ack));
                return;
            }
            int head = type == '3' ? 4 : type == '2' ? 7 : -1;
            if (head < 0 || packet.Length < head) return;
            Send(udp, from, Encoding.ASCII.GetBytes("1" + ack));
            string firstAck = type == '3' ? ack : Encoding.ASCII.GetString(packet, 4, 3);
            if (!seen.Add(firstAck)) return;
            // Ack ids wrap after FFF: the ids half a cycle back are forgotten, so they can be used again.
            if (int.TryParse(firstAck, NumberStyles.HexNumber, null, out int id)) seen.Remove(((id + 0x800) & 0xFFF).ToString("X3"));
            byte[] payload = packet[head..];
            Received.Add(payload);
            byte[] echo = new byte[4 + payload.Length];
            Encoding.ASCII.GetBytes(string.Format("3{0:X3}", _nextAck++ & 0xFFF)).CopyTo(echo, 0);
            payload.CopyTo(echo, 4);
            Send(udp, from, echo);
        }

        private static void Send(UdpClient udp, IPEndPoint to, byte[] data)
        {
            try { udp.Send(data, data.Length, to); }
            catch (Exception) { }
        }
    }
}
