using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

namespace Troopers.Host
{
    /// <summary>
    /// The start: `dotnet run --project host [-- --server]`. Runs the game and plays the typed lines:
    /// tap &lt;object name&gt;, type &lt;text&gt;, wait &lt;seconds&gt;, back, away &lt;seconds&gt;, screen, quit. The log goes to standard output.
    /// With --server the server stand-in runs in-process on a free port.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var lines = new BlockingCollection<string>();
            new Thread(() => ReadLines(lines)) { IsBackground = true }.Start();
            using (var session = new GameSession())
            {
                if (Array.IndexOf(args, "--server") >= 0)
                {
                    session.StartServer();
                }

                session.Launch();
                string line;
                while (true)
                {
                    session.Step();
                    if (!lines.TryTake(out line))
                    {
                        continue;
                    }

                    if (line == null)
                    {
                        return 0;
                    }

                    // Only the spaces before the command go: a name may end in a space.
                    string[] command = line.TrimStart().Split(new[] { ' ' }, 2);
                    string argument = command.Length > 1 ? command[1] : string.Empty;
                    switch (command[0])
                    {
                        case "tap":
                            session.Tap(argument);
                            break;
                        case "drag":
                            int lastSpace = Math.Max(argument.LastIndexOf(' '), 0);
                            session.Drag(argument.Substring(0, lastSpace), argument.Substring(lastSpace).Trim());
                            break;
                        case "type":
                            session.Type(argument.Replace("\\n", "\n"));
                            break;
                        case "wait":
                            session.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                            break;
                        case "back":
                            session.Back();
                            break;
                        case "away":
                            session.Away(float.Parse(argument, CultureInfo.InvariantCulture));
                            break;
                        case "screen":
                            Console.Write(session.DescribeScreen());
                            break;
                        case "quit":
                            return 0;
                        case "":
                            break;
                        default:
                            Console.WriteLine("Commands: tap <object name>, drag <object name> <drop target name>, type <text>, wait <seconds>, back, away <seconds>, screen, quit");
                            break;
                    }
                }
            }
        }

        /// <summary>Standard input's lines, then null at its end.</summary>
        private static void ReadLines(BlockingCollection<string> lines)
        {
            string line;
            do
            {
                line = Console.ReadLine();
                lines.Add(line);
            }
            while (line != null);
        }
    }
}
