// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): every call is kept, as a line
// "Method arg1 arg2 ...", in Analytics.Sent; nothing is sent anywhere.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static readonly List<string> Sent = new List<string>();

        protected static void Keep(string method, params object[] args)
        {
            Sent.Add(method + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Keep("StartWithAppKeyAndChannelId", appKey, channelId); }

        public static void SetLogEnabled(bool value) { Keep("SetLogEnabled", value); }
    }

    /// The game analytics part of Umeng.
    public class GA : Analytics
    {
        public enum PaySource { Source9 = 9, Source10 = 10 }

        public static void SetUserLevel(int level) { Keep("SetUserLevel", level); }

        public static void StartLevel(string level) { Keep("StartLevel", level); }

        public static void FinishLevel(string level) { Keep("FinishLevel", level); }

        public static void Pay(double cash, PaySource source, double coin) { Keep("Pay", cash, source, coin); }

        public static void Buy(string item, int amount, double price) { Keep("Buy", item, amount, price); }
    }
}
