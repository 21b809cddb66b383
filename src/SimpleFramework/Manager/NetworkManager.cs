/*
 * Holds lazily created socket clients for login, normal and battle traffic plus a UDP client, and
 * passes connect, send and heartbeat calls on to the matching one. AddEvent queues incoming
 * messages under a lock, so they can come from a thread other than the main one. Update then
 * drains that queue on the main thread and dispatches each message as DISPATCH_MESSAGE through the
 * facade. Start and Unload reach the Lua "Network" script through CallMethod.
 */
using UnityEngine;
using LuaInterface;
using SimpleFramework;
using System.Collections.Generic;

namespace SimpleFramework.Manager
{
    public class NetworkManager : View {
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake() {
            Init();
        }

        /// 初始化相关信息
        void Init() {
            SocketClient.OnRegister();
            SocketLogin.OnRegister();
            SocketNormal.OnRegister();
            SocketBattle.OnRegister();
        }
        /// <summary>
        /// 初始化Lua
        /// </summary>
        public void OnInit() {
            // Runs "Start" in the Lua "Network" script; Unload likewise runs "Unload".
            CallMethod("Start");
        }
        /// <summary>
        /// 卸载管理器
        /// </summary>
        public void Unload() {
            CallMethod("Unload");
        }
        /// <summary>
        /// 执行Lua方法
        /// </summary>
        public object[] CallMethod(string func, params object[] args) {
            // Returns whatever values the Lua function returns.
            return Util.CallMethod("Network", func, args);   //调用Network脚本中的方法
        }

        //临界区
        static readonly object m_lockObject = new object();
        //存放战斗协议缓存列表
        static Queue<KeyValuePair<int, ByteBuffer>> sEvents = new Queue<KeyValuePair<int, ByteBuffer>>();
        //解决C#和Lua高延迟问题
        static Queue<KeyValuePair<int, ByteBuffer>> sEventsCache = new Queue<KeyValuePair<int, ByteBuffer>>();
        //派发战斗协议
        public static void AddEvent(int code, ByteBuffer data)
        {
            lock (m_lockObject)
            {
                // Producers only enqueue under the lock; Update is the single consumer.
                sEvents.Enqueue(new KeyValuePair<int, ByteBuffer>(code, data));
            }
        }

        /// <summary>
        /// 交给Command，这里不想关心程序实现方式
        /// </summary>
        private SocketClient SocketClient {
            get {
                // Created on first use; SocketClient and SocketLogin are separate clients, even
                // though both use ClientType.Login.
                if (socket == null) socket = new SocketClient(ClientType.Login);
                return socket;
            }
        }

        private SocketClient SocketLogin {
            get {
                if (socketLogin == null) socketLogin = new SocketClient(ClientType.Login);
                return socketLogin;
            }
        }

        private SocketClient SocketNormal {
            get {
                if (socketNormal == null) socketNormal = new SocketClient(ClientType.Normal);
                return socketNormal;
            }
        }

        //战斗网络连接
        private SocketClient SocketBattle
        {
            get
            {
                if (socketBattle == null) socketBattle = new SocketClient(ClientType.Battle);
                return socketBattle;
            }
        }

        //网络
        SocketClient socket;
        SocketClient socketLogin;
        SocketClient socketNormal;
        SocketClient socketBattle;

        private UDPClient SocketUDP {
            get {
                // Created on the first UDP send.
                if (socketUDP == null) socketUDP = new UDPClient();
                return socketUDP;
            }
        }

        UDPClient socketUDP;

        //update中执行Command
        void Update() {
            while (true)
            {
                // Takes one event per lock so the lock is not held while a message is dispatched;
                // events added during a dispatch are picked up in the same frame.
                bool canContinue = false;
                lock (m_lockObject)
                {
                    if (sEvents.Count > 0)
                    {
                        // Each pass moves one event in and straight out again, so the second queue
                        // holds at most one event between passes.
                        sEventsCache.Enqueue(sEvents.Dequeue());
                        canContinue = true;
                    }
                }
                if (canContinue) {
                    KeyValuePair<int, ByteBuffer> kv = sEventsCache.Dequeue();
                    // Handed to the facade as a code and ByteBuffer pair under DISPATCH_MESSAGE.
                    facade.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, kv);
                } else {
                    break;
                }
            }
        }

        public void SendConnect() {
            SocketClient.SendConnect();
        }

        public void SendLoginConnect() {
            Debuger.Log("SendLoginConnect");
            SocketLogin.SendConnect();
        }

        public void SendNormalConnect() {
            SocketNormal.SendConnect();
        }

        public void SendBattleConnect()
        {
            SocketBattle.SendConnect();
        }

        public bool IsNormalConnect() {
            // Asking creates the normal client if it does not exist yet.
            return SocketNormal.isConnected();
        }

        public void SendMessage(ByteBuffer buffer) {
            SocketClient.SendMessage(buffer);
        }

        public void SendLoginMessage(ByteBuffer buffer) {
            SocketLogin.SendMessage(buffer);
        }

        public void SendNormalMessage(ByteBuffer buffer) {
            SocketNormal.SendMessage(buffer);
        }

        public void SendBattleMessage(ByteBuffer buffer)
        {
            SocketBattle.SendMessage(buffer);
        }

        public void SendUDPMessage(ByteBuffer buffer)
        {
            SocketUDP.SendMessage(buffer);
        }

        public void SendInitUDPMessage (ByteBuffer buffer) {
             SocketUDP.SendInitMessage(buffer);
        }

        public void NormalBeatheartTimeout() {
            SocketNormal.BeatheartTimeout();
        }

        //取消发送心跳包
        public void BattleBeginTimeout()
        {
            SocketBattle.CloseConnect();
        }

        void OnDestroy () {
            // SocketLogin, SocketNormal and SocketBattle are created here if they were never used,
            // then removed.
            SocketClient.OnRemove();
            SocketLogin.OnRemove();
            SocketNormal.OnRemove();
            SocketBattle.OnRemove();
            Debuger.Log("~NetworkManager was destroy");
        }
    }
}
