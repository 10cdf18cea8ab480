// Stand-in for Master Audio: a playlist player that keeps its playlist, song, play state and volume,
// and plays nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// One playlist channel, found by its object's name. It keeps which playlist and song it is on,
    /// whether it plays or is paused, and its volume; no sound is made.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        private static readonly List<PlaylistController> Instances = new List<PlaylistController>();

        private readonly FadingLevel volume = new FadingLevel(1f);
        private readonly SongSource activeAudioSource = new SongSource();

        /// <summary>
        /// The source of the song in play; its position is what keeps two channels in step.
        /// </summary>
        public SongSource ActiveAudioSource
        {
            get { return activeAudioSource; }
        }

        internal static IEnumerable<PlaylistController> All
        {
            get { return Instances.Where(c => c != null); }
        }

        internal string PlaylistName { get; private set; }

        internal string SongName { get; private set; }

        internal bool IsPlaying { get; private set; }

        internal bool IsPaused { get; private set; }

        internal FadingLevel Volume
        {
            get { return volume; }
        }

        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
        {
            PlaylistController controller = All.FirstOrDefault(c => c.name == playlistControllerName);
            if (controller == null && errorIfNotFound)
            {
                Debug.LogError("Master Audio: no Playlist Controller named " + playlistControllerName + ".");
            }

            return controller;
        }

        internal void ChangePlaylist(string playlistName, bool start)
        {
            PlaylistName = playlistName;
            SongName = null;
            IsPlaying = false;
            if (start)
            {
                Restart();
            }
        }

        internal void Restart()
        {
            IsPlaying = PlaylistName != null;
            IsPaused = false;
            activeAudioSource.timeSamples = 0;
        }

        internal void PlaySong(string songName)
        {
            SongName = songName;
            Restart();
        }

        internal void Stop()
        {
            IsPlaying = false;
            IsPaused = false;
            SongName = null;
        }

        internal void Pause()
        {
            IsPaused = IsPlaying;
        }

        internal void Resume()
        {
            IsPaused = false;
        }

        private void Awake()
        {
            Instances.Add(this);
        }

        private void OnDestroy()
        {
            Instances.Remove(this);
        }
    }
}
