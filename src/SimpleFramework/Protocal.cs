/*
 * Message codes for the login, normal and battle server links. Each group of codes covers
 * connecting, an exception, disconnecting and sending data, and the battle group adds a UDP send
 * code.
 */
namespace SimpleFramework {
    /// <summary>
    /// 通讯协议
    /// </summary>
    public class Protocal {
        public const int LoginConnect = 101;            //登录服务器链接
        public const int LoginException = 102;          //登录服务器异常
        public const int LoginDisconnect = 103;         //登录服务器断开链接
        public const int LoginMessage = 105;            //发送登录数据

        public const int NormalConnect = 106;           //连接一般服务器
        public const int NormalException = 107;         //一般服务器异常
        public const int NormalDisconnect = 108;        //一般服务器断开链接
        public const int NormalMessage = 110;           //发送一般服务器数据

        public const int BattleConnect = 111;           //连接战斗服务器
        public const int BattleException = 112;         //战斗服务器异常
        public const int BattleDisconnect = 113;        //战斗服务器断开链接
        public const int BattleMessage = 115;           //发送战斗服务器数据
        /// <summary>
        /// This is the only code that names a transport, and it is used only for the battle server.
        /// </summary>
        public const int BattleUDPMessage = 116;        //战斗时发送数据使用udp协议
    }
}
