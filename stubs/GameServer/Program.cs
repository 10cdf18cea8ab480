// Stand-in for the game server (see README.md); written under its own issue.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
