// Stand-in for Master Audio: keeps the master, playlist, bus and group levels, mute states and the
// playlists of the Playlist Controllers, and plays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// The audio manager. Its static calls change the kept levels and states: sounds are asked for and
    /// stopped by group name, buses faded and muted by name, playlists switched and started on the
    /// Playlist Controller of the given name. No clip is loaded, so nothing sounds.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        private static MasterAudio instance;

        private readonly Dictionary<string, FadingLevel> busVolumes = new Dictionary<string, FadingLevel>();
        private readonly HashSet<string> mutedBuses = new HashSet<string>();
        private readonly HashSet<string> mutedGroups = new HashSet<string>();
        private readonly Dictionary<string, float> variationPitches = new Dictionary<string, float>();
        private float masterVolumeLevel = 1f;
        private float playlistMasterVolume = 1f;

        public static float MasterVolumeLevel
        {
            get { return Instance.masterVolumeLevel; }
            set { Instance.masterVolumeLevel = value; }
        }

        public static float PlaylistMasterVolume
        {
            get { return Instance.playlistMasterVolume; }
            set { Instance.playlistMasterVolume = value; }
        }

        /// <summary>
        /// The first Master Audio of the scene, or a new one when there is none.
        /// </summary>
        private static MasterAudio Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("MasterAudio").AddComponent<MasterAudio>();
                }

                return instance;
            }
        }

        /// <summary>
        /// Plays nothing: the group has no clip here.
        /// </summary>
        public static void PlaySound(string sType, float delaySound = 0f)
        {
        }

        /// <summary>
        /// Plays nothing: the group has no clip here.
        /// </summary>
        public static void PlaySoundAndForget(string sType)
        {
        }

        /// <summary>
        /// Plays nothing: the group has no clip here.
        /// </summary>
        public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySound = 0f)
        {
        }

        /// <summary>
        /// Nothing of the group plays, so there is nothing to stop.
        /// </summary>
        public static void StopAllOfSound(string sType)
        {
        }

        public static void MuteGroup(string sType)
        {
            Instance.mutedGroups.Add(sType);
        }

        public static void UnmuteGroup(string sType)
        {
            Instance.mutedGroups.Remove(sType);
        }

        /// <summary>
        /// Sets the pitch of every variation of the group, or of the named one.
        /// </summary>
        public static void ChangeVariationPitch(string sType, bool changeAllVariations, string variationName, float pitch)
        {
            Instance.variationPitches[changeAllVariations ? sType : sType + "/" + variationName] = pitch;
        }

        /// <summary>
        /// The length of the variation's clip in seconds: 0, as no clip is loaded here.
        /// </summary>
        public static float GetVariationLength(string sType, string variationName)
        {
            return 0f;
        }

        public static void FadeBusToVolume(string busName, float newVolume, float fadeTime)
        {
            FadingLevel volume;
            if (!Instance.busVolumes.TryGetValue(busName, out volume))
            {
                volume = new FadingLevel(1f);
                Instance.busVolumes.Add(busName, volume);
            }

            volume.FadeTo(newVolume, fadeTime);
        }

        public static void MuteBus(string busName)
        {
            Instance.mutedBuses.Add(busName);
        }

        public static void UnmuteBus(string busName)
        {
            Instance.mutedBuses.Remove(busName);
        }

        public static void ChangePlaylistByName(string playlistControllerName, string playlistName, bool start = true)
        {
            Do(playlistControllerName, c => c.ChangePlaylist(playlistName, start));
        }

        public static void RestartPlaylist(string playlistControllerName)
        {
            Do(playlistControllerName, c => c.Restart());
        }

        public static void StopPlaylist(string playlistControllerName)
        {
            Do(playlistControllerName, c => c.Stop());
        }

        public static void PausePlaylist(string playlistControllerName)
        {
            Do(playlistControllerName, c => c.Pause());
        }

        public static void ResumePlaylist(string playlistControllerName)
        {
            Do(playlistControllerName, c => c.Resume());
        }

        public static void TriggerPlaylistClip(string playlistControllerName, string songName)
        {
            Do(playlistControllerName, c => c.PlaySong(songName));
        }

        /// <summary>
        /// Starts the playlist's next song; the songs are not known here, so it has no name.
        /// </summary>
        public static void TriggerNextPlaylistClip(string playlistControllerName)
        {
            Do(playlistControllerName, c => c.PlaySong(null));
        }

        public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
        {
            Do(playlistControllerName, c => c.Volume.FadeTo(targetVolume, fadeTime));
        }

        public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
        {
            foreach (PlaylistController controller in PlaylistController.All)
            {
                controller.Volume.FadeTo(targetVolume, fadeTime);
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private static void Do(string playlistControllerName, System.Action<PlaylistController> action)
        {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
            if (controller != null)
            {
                action(controller);
            }
        }
    }
}
