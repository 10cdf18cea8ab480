// Stand-in for Master Audio: the play position of a Playlist Controller's song. (Master Audio hands
// out the engine's AudioSource here; the engine stand-in has none, and the client uses only this.)
namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Where the song in play is, in samples.
    /// </summary>
    public class SongSource
    {
        public int timeSamples { get; set; }
    }
}
