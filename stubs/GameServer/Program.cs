// Stand-in for the game's server (see README.md): `dotnet run --project stubs/GameServer -- <port> [configuration folder]`.
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Starts the server stand-in on http://127.0.0.1:port/ until the process is stopped (Ctrl+C).
    /// The configuration folder defaults to 003_Tutorial/Resources/Configuration above the program.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: GameServer <port> [configuration folder]");
                return 2;
            }

            var stopped = new ManualResetEvent(false);
            using (var host = args.Length > 1 ? new GameServerHost(args[1]) : new GameServerHost())
            {
                host.Start(port);
                Console.WriteLine("Game server stand-in listening on {0}/ (Ctrl+C stops it)", host.Url);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stopped.Set();
                };
                stopped.WaitOne();
            }

            return 0;
        }
    }
}
