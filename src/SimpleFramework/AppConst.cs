namespace SimpleFramework
{
    /// <summary>
    /// Settings: the game servers (by ClientType), the battle UDP server and the player's id.
    /// The addresses are fields so that a run or a test may point them elsewhere.
    /// </summary>
    public class AppConst
    {
        public const int GameFrameRate = 30;

        public static string LoginServerAddress = "127.0.0.1";
        public static int LoginServerPort = 9001;
        public static string NormalServerAddress = "127.0.0.1";
        public static int NormalServerPort = 9002;
        public static string BattleServerAddress = "127.0.0.1";
        public static int BattleServerPort = 9003;

        public static string UDPAddress = "127.0.0.1";
        public static int UDPPort = 9004;

        /// <summary>
        /// The signed-in player's numeric id; "0" until one is set.
        /// </summary>
        public static string UserId = "0";

        public static string ServerAddress(ClientType type)
        {
            switch (type)
            {
                case ClientType.Normal: return NormalServerAddress;
                case ClientType.Battle: return BattleServerAddress;
                default: return LoginServerAddress;
            }
        }

        public static int ServerPort(ClientType type)
        {
            switch (type)
            {
                case ClientType.Normal: return NormalServerPort;
                case ClientType.Battle: return BattleServerPort;
                default: return LoginServerPort;
            }
        }
    }
}
