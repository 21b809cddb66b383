/*
 * Drives the game's NetworkManager against in-process servers (GameServer, UdpServer or a bare
 * TcpListener) and checks what reaches Lua's Network.OnSocket, which the embedded script records
 * as "code:payload" entries that Got reads back. Each test starts a fresh game through
 * StartNetwork, points the AppConst ports at its server, connects or sends with ByteBuffers built
 * in Lua, and polls with Player.RunUntil until the expected event string appears. The UDP tests
 * also inspect the server's recorded packets, user ids, payloads and acks while holding a lock on
 * the server. Afterwards they dispose UDPClient's static resend timer so that it does not outlive
 * the test.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Servers;
using SimpleFramework;
using SimpleFramework.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's TCP servers and the battle UDP channel, through to Lua's Network.OnSocket.</summary>
    public class NetworkTests
    {
        // Logic/Network building messages as the game's Lua does (a ByteBuffer of the payload written
        // with WriteBytes), sending them and recording each event as "code:payload" (read with ReadBytes).
        const string NetworkLua = @"
Network = { got = {} }
function Network.Start() end
function Network.Unload() end
function Network.Message(text)
    local buffer = ByteBuffer.New()
    buffer:WriteBytes({ string.byte(text, 1, -1) })
    return buffer
end
function Network.Send(net, method, text) net[method](net, Network.Message(text)) end
function Network.OnSocket(code, buffer)
    local text = ''
    if code == 105 or code == 110 or code == 115 or code == 116 then text = string.char(table.unpack(buffer:ReadBytes())) end
    table.insert(Network.got, code .. ':' .. text)
end
function Network.Got() return table.concat(Network.got, ',') end
";

        /// <summary>
        /// Every test needs a new host because the manager and the Lua state come from AppFacade
        /// and LuaScriptMgr instances; the Network module is replaced by NetworkLua, so socket
        /// events are recorded rather than handled.
        /// </summary>
        static NetworkManager StartNetwork()
        {
            GameHost.Fresh();
            GameHost.StartGame(("Logic/Network", NetworkLua));
            LuaScriptMgr.Instance.DoString("Network.got = {}");     // events an earlier test left queued
            return AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network);
        }

        /// <summary>
        /// Returns the recorded events joined by commas, e.g. "101:,105:one" after a connect and
        /// one message, or an empty string when nothing has arrived.
        /// </summary>
        static string Got() => (string)LuaScriptMgr.Instance.CallLuaFunction("Network.Got")[0];

        /// <summary>
        /// Returns false if the exact string never appears within the limit of 5, so the assertions
        /// pass Got() as their message to show what did arrive.
        /// </summary>
        static bool GotUntil(string expected) => Player.RunUntil(() => Got() == expected, 5);

        /// <summary>
        /// Builds the ByteBuffer in Lua, so a message sent straight from C# is framed the same way
        /// the game's scripts frame it.
        /// </summary>
        static ByteBuffer Message(string text) => (ByteBuffer)GameHost.Call("Network.Message", text);

        // Lua builds the message and calls net:method(message), e.g. "SendUDPMessage".
        static void Send(NetworkManager net, string method, string text) => GameHost.Call("Network.Send", net, method, text);

        /// <summary>
        /// UdpServer keeps payloads as bytes; this turns them back into the sent strings for
        /// comparison.
        /// </summary>
        static string Text(byte[] bytes) => Encoding.ASCII.GetString(bytes);

        // True once no packet has reached the server for 0.4 s: all acked, nothing is resent any more.
        static bool Quiet(UdpServer server)
        {
            // Starting at -1 guarantees that the first poll sees a change and restarts the
            // stopwatch.
            int count = -1;
            Stopwatch still = Stopwatch.StartNew();
            return Player.RunUntil(() =>
            {
                // Any new packet, such as a resend or a late ack, restarts the 400 ms window; the
                // count is read under the same lock the assertions take.
                lock (server) if (server.Packets.Count != count) { count = server.Packets.Count; still.Restart(); }
                return still.ElapsedMilliseconds >= 400;
            }, 5);
        }

        // UDPClient's 20 ms resend timer lives as long as the process: stopped after each UDP test.
        static void StopUdpTimer() =>
            ((System.Timers.Timer)typeof(UDPClient).GetField("timer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Dispose();

        /// <summary>
        /// Each row gives the connect, message and disconnect codes Lua should see. The empty kind
        /// calls SendConnect and "SendMessage", and it yields the same codes as the login row.
        /// </summary>
        [Theory]
        [InlineData("", 101, 105, 103)]
        [InlineData("Login", 101, 105, 103)]
        [InlineData("Normal", 106, 110, 108)]
        [InlineData("Battle", 111, 115, 113)]
        public void EachServerEchoesTwoMessagesToLuaAndStoppingItDisconnects(string kind, int connect, int message, int disconnect)
        {
            GameServer server = new GameServer();
            // Start returns the port the server listens on; all three AppConst ports get this
            // port, so whichever connect a row picks reaches this one server.
            int port = server.Start();
            try
            {
                NetworkManager net = StartNetwork();
                LuaScriptMgr.Instance.DoString($"AppConst.LoginServerPort = {port} AppConst.NormalServerPort = {port} AppConst.BattleServerPort = {port}");
                (kind == "Login" ? net.SendLoginConnect : kind == "Normal" ? net.SendNormalConnect
                    : kind == "Battle" ? (Action)net.SendBattleConnect : net.SendConnect)();
                Assert.True(GotUntil(connect + ":"), Got());
                // Only the normal connection makes IsNormalConnect true, and it becomes false
                // again once the server drops the connection (checked at the end).
                Assert.Equal(kind == "Normal", net.IsNormalConnect());
                // The method name is built from kind, e.g. "SendBattleMessage"; the empty kind
                // gives "SendMessage".
                Send(net, $"Send{kind}Message", "one");
                Send(net, $"Send{kind}Message", "two");
                // Both echoes arrive after the connect event, in send order, each carrying its
                // payload.
                Assert.True(GotUntil($"{connect}:,{message}:one,{message}:two"), Got());
                // Stopping the server closes the connection, and Lua sees the disconnect code with
                // no payload.
                server.Stop();
                Assert.True(GotUntil($"{connect}:,{message}:one,{message}:two,{disconnect}:"), Got());
                Assert.False(net.IsNormalConnect());
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void HeartbeatTimeoutIsAnExceptionBattleBeginTimeoutClosesSilentlyAndAFailedConnectIsAnException()
        {
            GameServer server = new GameServer();
            int port = server.Start();
            try
            {
                AppConst.NormalServerPort = AppConst.BattleServerPort = port;
                NetworkManager net = StartNetwork();
                net.SendNormalConnect();
                net.SendBattleConnect();
                // Length 9 means two four-character connect events and a comma, e.g. "106:,111:";
                // the server must also have accepted both clients.
                Assert.True(Player.RunUntil(() => Got().Length == 9 && server.ClientCount == 2, 5), Got());
                // The heartbeat timeout closes the normal connection with an event, while the
                // battle-begin timeout closes the battle connection without one.
                net.NormalBeatheartTimeout();
                net.BattleBeginTimeout();
                Assert.True(Player.RunUntil(() => server.ClientCount == 0 && Got().Length > 9, 5));
                // Waits a further 0.2 so that any late event from the battle close would show up
                // before the count below.
                Player.RunUntil(() => false, 0.2f);
                Assert.EndsWith(",107:", Got());
                // Exactly three events: the two connects and the single 107 from the heartbeat
                // timeout, which the test name calls an exception.
                Assert.Equal(3, Got().Split(',').Length);
                Assert.False(net.IsNormalConnect());

                server.Stop();
                // With the server stopped and nothing connected, this send adds no event; the
                // following connect fails and adds a second 107.
                Send(net, "SendNormalMessage", "dropped");
                net.SendNormalConnect();
                Assert.True(Player.RunUntil(() => Got().EndsWith(",107:,107:"), 5), Got());
            }
            finally { server.Stop(); }
        }

        /// <summary>
        /// Connects the login channel to a bare listener so the bytes on the wire can be read
        /// directly.
        /// </summary>
        [Fact]
        public void TcpMessagesAreAnIntLengthAndPayloadSplitOrJoined()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // The listener was bound to port 0, so the OS chose a free port, which is read
                // back here.
                AppConst.LoginServerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                NetworkManager net = StartNetwork();
                net.SendLoginConnect();
                using TcpClient peer = listener.AcceptTcpClient();
                NetworkStream stream = peer.GetStream();
                Assert.True(GotUntil("101:"), Got());
                net.SendLoginMessage(Message("hi"));
                byte[] frame = new byte[6];
                // Read may return fewer bytes than asked for, so it loops until all 6 are in: a
                // 4-byte little-endian length of 2, then "hi".
                for (int n = 0; n < 6; ) n += stream.Read(frame, n, 6 - n);
                Assert.Equal(new byte[] { 2, 0, 0, 0, (byte)'h', (byte)'i' }, frame);

                stream.Write(new byte[] { 1, 0 });                      // a message cut inside its length
                // The pause makes the two writes arrive separately, so the client has to keep the
                // two length bytes it has and join them with the next read.
                Thread.Sleep(50);
                // Completes the first length (1) and delivers its payload "A", then two whole
                // messages, "B" and "C", in the same write; each must become its own 105 event.
                stream.Write(new byte[] { 0, 0, (byte)'A', 1, 0, 0, 0, (byte)'B', 1, 0, 0, 0, (byte)'C' });
                Assert.True(GotUntil("101:,105:A,105:B,105:C"), Got());
            }
            finally { listener.Stop(); }
        }

        [Fact]
        public void UdpHandshakeAndMessagesRoundTripWithAcks()
        {
            UdpServer server = new UdpServer();
            int port = server.Start();
            try
            {
                NetworkManager net = StartNetwork();
                // The server records the UserId carried by the handshake; it is checked below as
                // "4242".
                LuaScriptMgr.Instance.DoString($"AppConst.UDPPort = {port} AppConst.UserId = 4242");
                Send(net, "SendInitUDPMessage", "send_userid");
                Send(net, "SendUDPMessage", "one");
                Send(net, "SendUDPMessage", "two");
                // The server's echoes reach Lua whole (type, ack id, payload) under the length prefix.
                Assert.True(GotUntil("116:3001one,116:3002two"), Got());
                // Waits until resends stop, so the lists below no longer change while they are
                // checked.
                Assert.True(Quiet(server));
                lock (server)
                {
                    // (A late ack may cause a resend under load; the server acks it and drops it.)
                    Assert.Equal(new[] { "4242" }, server.UserIds);
                    Assert.Equal("one two", string.Join(" ", server.Received.ConvertAll(Text)));
                    // Each packet starts with a type character and a three-digit ack id; the
                    // handshake is type 4 with id 001.
                    Assert.Equal("4001", server.Packets[0]);
                    // Data packets are type 3, and their ids 002 and 003 follow the handshake's
                    // 001.
                    Assert.Equal("3002 3003", string.Join(" ", server.Packets.Where(p => p[0] == '3')));
                    Assert.Equal(new[] { "001", "002" }, server.Acks);
                }
            }
            finally { server.Stop(); StopUdpTimer(); }
        }

        [Fact]
        public void UnackedHandshakeAndMessageAreResentWithNewAckIdsAfterOneAndAHalfRtt()
        {
            UdpServer server = new UdpServer();
            AppConst.UDPPort = server.Start();
            AppConst.UserId = "7";
            try
            {
                NetworkManager net = StartNetwork();
                // DropNext = 1 makes the server discard the next packet, so the handshake has to
                // be resent before any user id is recorded.
                server.DropNext = 1;
                Stopwatch watch = Stopwatch.StartNew();
                Send(net, "SendInitUDPMessage", "send_userid");
                Assert.True(Player.RunUntil(() => { lock (server) return server.UserIds.Count == 1; }, 5));
                // The resend comes no sooner than 150 ms, the one and a half round trips that the
                // test name gives as the delay.
                Assert.True(watch.ElapsedMilliseconds >= 150, watch.ElapsedMilliseconds + " ms");
                server.DropNext = 1;
                Send(net, "SendUDPMessage", "data");
                Assert.True(GotUntil("116:3001data"), Got());
                Assert.True(Quiet(server));
                lock (server)
                {
                    Assert.Equal("7", server.UserIds[0]);
                    // The dropped original stays first in Packets, and the resend is again type 4
                    // but carries a fresh ack id.
                    Assert.Equal("4001", server.Packets[0]);
                    Assert.StartsWith("4", server.Packets[1]);
                    Assert.NotEqual("4001", server.Packets[1]);
                    // The dropped "3"+ack+data comes again as "2"+newAck+ack+data.
                    string sent = server.Packets.First(p => p[0] == '3'), resent = server.Packets.First(p => p[0] == '2');
                    // Removing the type character from the original and the type plus the new
                    // three-digit id from the resend leaves the same old id and data on both, e.g.
                    // "3003data" against "2004003data".
                    Assert.Equal(sent.Substring(1), resent.Substring(4));
                    Assert.Equal("data", string.Join(" ", server.Received.ConvertAll(Text)));
                }
            }
            finally { server.Stop(); StopUdpTimer(); }
        }

        [Fact]
        public void AckIdsWrapAfterFFFAndStayThreeDigits()
        {
            UdpServer server = new UdpServer();
            AppConst.UDPPort = server.Start();
            try
            {
                NetworkManager net = StartNetwork();
                Send(net, "SendInitUDPMessage", "battle_end");          // a new UDPClient, ack ids from 001
                // Stands for 4092 packets sent and acked before these.
                typeof(UDPClient).GetField("ackIdCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0xFFD);
                foreach (string text in new[] { "a", "b", "c", "d", "e" }) Send(net, "SendUDPMessage", text);
                // The server's echoes number their own ids from 001, independent of the client's
                // counter.
                Assert.True(GotUntil("116:3001a,116:3002b,116:3003c,116:3004d,116:3005e"), Got());
                Assert.True(Quiet(server));                             // every packet acked
                lock (server)
                {
                    Assert.Equal("a b c d e", string.Join(" ", server.Received.ConvertAll(Text)));
                    // Ids are written as three hex digits; after FFF the counter wraps to 000
                    // instead of growing to 1000.
                    Assert.Equal("3FFD 3FFE 3FFF 3000 3001", string.Join(" ", server.Packets.Where(p => p[0] == '3')));
                }
            }
            finally { server.Stop(); StopUdpTimer(); }
        }
    }
}
