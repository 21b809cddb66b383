// Runs the stand-in servers on 127.0.0.1 outside the tests, e.g.
//   dotnet run --project stubs/servers -- --member 8090 --game 9001,9002,9003 --udp 9004
//     [--hashkey KEY] [--satellite-hashkey KEY]
// (0 picks a free port; each option is optional). Stops on Ctrl+C.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<Action> stops = new List<Action>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--member":
                        MemberServer member = new MemberServer();
                        for (int j = 0; j + 1 < args.Length; j += 2)
                        {
                            if (args[j] == "--hashkey") member.HashKey = args[j + 1];
                            if (args[j] == "--satellite-hashkey") member.SatelliteHashKey = args[j + 1];
                        }
                        member.Start(int.Parse(value));
                        Console.WriteLine("member/payment/log/satellite http " + member.Url);
                        stops.Add(member.Stop);
                        break;
                    case "--game":
                        foreach (string port in value.Split(','))
                        {
                            GameServer game = new GameServer();
                            Console.WriteLine("game tcp 127.0.0.1:" + game.Start(int.Parse(port)));
                            stops.Add(game.Stop);
                        }
                        break;
                    case "--udp":
                        UdpServer udp = new UdpServer();
                        Console.WriteLine("battle udp 127.0.0.1:" + udp.Start(int.Parse(value)));
                        stops.Add(udp.Stop);
                        break;
                    case "--hashkey":
                    case "--satellite-hashkey":
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            if (stops.Count == 0)
            {
                Console.Error.WriteLine("usage: --member PORT --game PORT,PORT,... --udp PORT [--hashkey KEY] [--satellite-hashkey KEY]");
                return 2;
            }
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            stops.ForEach(stop => stop());
            return 0;
        }
    }
}
