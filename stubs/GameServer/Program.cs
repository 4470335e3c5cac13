// Stand-in for the game server: command line entry.
// dotnet run --project stubs/GameServer -- --port 9933 --http 8029 --round 30 [--lucky N] [--min-version 1.0.0] [--balance 10000] [--spin S] [--pong-delay MS]
// Typed lines while it runs: "stop ROOM" sends the game's stop command, "lag MS" delays pongs, "drop NAME" cuts the user's connection, "quit".
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ServerSettings settings = new ServerSettings();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--port": settings.Port = int.Parse(value); break;
                    case "--http": settings.HttpPort = int.Parse(value); break;
                    case "--round": settings.RoundSeconds = int.Parse(value); break;
                    case "--lucky": settings.Lucky = int.Parse(value); break;
                    case "--min-version": settings.MinVersion = value; break;
                    case "--balance": settings.Balance = int.Parse(value); break;
                    case "--spin": settings.SpinSeconds = int.Parse(value); break;
                    case "--pong-delay": settings.PongDelayMs = int.Parse(value); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 1;
                }
            }
            GameServer server = new GameServer();
            server.Start(settings);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ');
                if (words[0] == "quit")
                {
                    break;
                }
                if (words.Length < 2)
                {
                    continue;
                }
                if (words[0] == "stop")
                {
                    server.SendStop(words[1]);
                }
                else if (words[0] == "lag")
                {
                    settings.PongDelayMs = int.Parse(words[1]);
                }
                else if (words[0] == "drop")
                {
                    server.DropUser(words[1]);
                }
            }
            if (line == null)
            {
                // no console input: run until killed
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
