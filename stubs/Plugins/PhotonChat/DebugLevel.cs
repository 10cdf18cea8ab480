// Stand-in for Photon: the level of a message that a client hands to its listener's DebugReturn.
namespace ExitGames.Client.Photon
{
    /// <summary>
    /// How serious a message to DebugReturn is.
    /// </summary>
    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}
