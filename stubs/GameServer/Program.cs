// Stand-in for the game's web server and time server: `dotnet run -- [port] [seed.json]` serves on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 1 ? args[1] : null);
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
