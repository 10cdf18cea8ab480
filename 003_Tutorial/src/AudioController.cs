/*
 * Wraps MasterAudio behind one persistent object that the rest of the game calls for sound
 * effects, music and buses. Awake creates two playlist controllers and the MasterAudio object from
 * prefabs. Start then records MasterAudio's initial master and playlist volumes as the "on" levels
 * and reapplies the saved sound and music toggles, which OnDisable writes back to player prefs.
 * Music is addressed through the Channels enum, which maps to the two playlist controllers by
 * their instance names. Most play and stop methods turn an enum key into its name string and
 * return early on the None member, while the music methods stop the channel instead.
 */
using Dranera.Troopers.Common;
using DarkTonic.MasterAudio;
using UnityEngine;
using Random = UnityEngine.Random;

public sealed class AudioController : PersistentGenericSingleton<AudioController> {
	#region Inspector

	[SerializeField] DarkTonic.MasterAudio.MasterAudio masterAudio;
	[SerializeField] PlaylistController playlistController1Prefab;
	[SerializeField] PlaylistController playlistController2Prefab;

	#endregion Inspector

	#region Fields

	PlaylistController playlistController1, playlistController2;
	/// <summary>
	/// Master volume read from MasterAudio in Start. SoundEnabled restores this value when switched
	/// on, so it must be captured before the saved settings can set the volume to 0.
	/// </summary>
	float defaultMasterVolumeLevel;
	/// <summary>
	/// Playlist master volume captured in Start. MusicEnabled restores it when music is switched
	/// back on.
	/// </summary>
	float defaultPlaylistControllerLevel;
	/// <summary>
	/// Both flags start as true and are overwritten from player prefs in Start through the property
	/// setters, which also apply the matching volume.
	/// </summary>
	bool soundEnabled = true;
	bool musicEnabled = true;
	/// <summary>
	/// The enemy and trooper ranges have the same bounds, 1.3 to 1.7, and only GetTrooperPitch
	/// reads them.
	/// </summary>
	const float MAX_ENEMY_PITCH = 1.7f;
	const float MIN_ENEMY_PITCH = 1.3f;
	const float MAX_TROOPER_PITCH = 1.7f;
	const float MIN_TROOPER_PITCH = 1.3f;
	#endregion Fields

	#region Enums

	/// <summary>
	/// Selects one of the two playlist controllers made in Awake: Channel1 maps to the first one
	/// and any other value maps to the second (see GetPlaylistName).
	/// </summary>
	public enum Channels {
		Channel1,
		Channel2,
	}

	#endregion Enums

	#region Public Properties

	public bool SoundEnabled {
		get { return soundEnabled; }
		set { 
			soundEnabled = value;
			// Toggling sound only changes MasterAudio's master volume: it is set to 0 when off and
			// to the level captured in Start when on, rather than stopping anything.
			MasterAudio.MasterVolumeLevel = value ? defaultMasterVolumeLevel : 0;
		}
	}

	public bool MusicEnabled {
		get { return musicEnabled; }
		set { 
			musicEnabled = value;
			// Music uses the playlist master volume in the same way, so music and sound effects
			// are muted independently.
			MasterAudio.PlaylistMasterVolume = value ? defaultPlaylistControllerLevel : 0;
		}
	}

	#endregion Public Properties

	#region MonoBehaviour

	protected override void Awake() {
		base.Awake();

		// The instances are kept so their names can identify the playlists in every later
		// MasterAudio call.
		playlistController1 = Instantiate(playlistController1Prefab) as PlaylistController;
		playlistController2 = Instantiate(playlistController2Prefab) as PlaylistController;
		//Sounds
		Instantiate(masterAudio);		
	}	
	
	void Start() {
		// These are read here, after Awake has instantiated MasterAudio and before
		// ApplySavedSettings, because the setters use them as the "on" level. Reading them after a
		// saved "off" had been applied would capture 0.
		defaultMasterVolumeLevel = MasterAudio.MasterVolumeLevel;
		defaultPlaylistControllerLevel = MasterAudio.PlaylistMasterVolume;

		// Sound and music
		ApplySavedSettings();
	}

	#endregion MonoBehaviour

	#region OnDisable() Event

	void OnDisable() {
		// Persists both toggles whenever this object is disabled, which also happens when it is
		// destroyed, so ApplySavedSettings finds them on the next run.
		SaveSettings();
	}

	#endregion OnDisable() Event

	#region Sfx

	public void PlaySfx(string key) {
		MasterAudio.PlaySoundAndForget(key);
	}

	public void PlaySfx(string key, Transform sourceTransform) {
		MasterAudio.PlaySound3DAtTransformAndForget(key, sourceTransform);
	}

	/// <summary>
	/// Fades only the given channel's playlist to the target volume over the given duration, with
	/// MasterAudio carrying out the fade.
	/// </summary>
	public void FadeChannel(Channels channel, float volume, float duration) {
		var playlistName = GetPlaylistName(channel);
		MasterAudio.FadePlaylistToVolume(playlistName, volume, duration);
	}

	public void StopMusic(Channels channel) {
		var playlistName = GetPlaylistName(channel);
		MasterAudio.StopPlaylist(playlistName);
	}

	/// <summary>
	/// Stops both channels together. PauseMusic and ResumeMusic likewise act on both controllers at
	/// once.
	/// </summary>
	public void StopMusic() {
		MasterAudio.StopPlaylist(playlistController1.name);
		MasterAudio.StopPlaylist(playlistController2.name);
	}

	public void PauseMusic() {
		MasterAudio.PausePlaylist(playlistController1.name);
		MasterAudio.PausePlaylist(playlistController2.name);
	}

	public void ResumeMusic() {
		MasterAudio.ResumePlaylist(playlistController1.name);
		MasterAudio.ResumePlaylist(playlistController2.name);
	}

	/// <summary>
	/// Switches the channel to the playlist named by the key, restarts it and triggers the next
	/// clip so playback begins at once. A None key stops the channel instead.
	/// </summary>
	public void PlayMusic(AudioKeys.MusicKey key, Channels channel) {
		var playlistName = GetPlaylistName(channel);
		if (key == AudioKeys.MusicKey.None) {
			MasterAudio.StopPlaylist(playlistName);
			return;
		}

		MasterAudio.ChangePlaylistByName(playlistName, key.ToString(), false);
		MasterAudio.RestartPlaylist(playlistName);
		MasterAudio.TriggerNextPlaylistClip(playlistName);
	}

	/// <summary>
	/// Loads the named playlist, passing true rather than false as the third argument, then starts
	/// the given clip by name. If either key is None, the channel is stopped.
	/// </summary>
	public void PlayMusicClip(AudioKeys.MusicKey key, AudioKeys.MusicClipKey clipKey, Channels channel) {
		var playlistName = GetPlaylistName(channel);
		if (key == AudioKeys.MusicKey.None || clipKey == AudioKeys.MusicClipKey.None) {
			MasterAudio.StopPlaylist(playlistName);
			return;
		}

		MasterAudio.ChangePlaylistByName(playlistName, key.ToString(), true);
		MasterAudio.TriggerPlaylistClip(playlistName, clipKey.ToString());
	}

	/// <summary>
	/// Works like PlayMusic but only swaps the playlist, without restarting it or triggering a
	/// clip.
	/// </summary>
	public void ChangePlaylist(AudioKeys.MusicKey key, Channels channel) {
		var playlistName = GetPlaylistName(channel);
		if (key == AudioKeys.MusicKey.None) {
			MasterAudio.StopPlaylist(playlistName);
			return;
		}

		MasterAudio.ChangePlaylistByName(playlistName, key.ToString(), false);
	}

	/// <summary>
	/// Triggers a clip by name on whatever playlist the channel already has loaded. Pair it with
	/// ChangePlaylist to choose the playlist first.
	/// </summary>
	public void PlayMusicClip(AudioKeys.MusicClipKey clipKey, Channels channel) {
		var playlistName = GetPlaylistName(channel);
		if (clipKey == AudioKeys.MusicClipKey.None) {
			MasterAudio.StopPlaylist(playlistName);
			return;
		}

		MasterAudio.TriggerPlaylistClip(playlistName, clipKey.ToString());
	} 

	public void PlayUISfx(AudioKeys.UISfx key) {
		// Unlike the other play methods, UI sounds are also skipped while SoundEnabled is false,
		// not just played at zero master volume.
		if (key == AudioKeys.UISfx.None || !SoundEnabled) {
			return;
		}
		
		MasterAudio.PlaySoundAndForget(key.ToString());
	}

	public void PlayUISfx(AudioKeys.UISfx key, float delay) {
		if (key == AudioKeys.UISfx.None || !SoundEnabled) {
			return;
		}
		
		// The delay is passed through MasterAudio's delaySound argument of PlaySound.
		MasterAudio.PlaySound(key.ToString(), delaySound: delay);
	}

    public void StopUISfx(AudioKeys.UISfx key) {
		if (key == AudioKeys.UISfx.None) {
			return;
		}
		
		// Stops every playing instance of the sound group with this name.
		MasterAudio.StopAllOfSound(key.ToString());
	}

    public void UpdateUISfxPitch(AudioKeys.UISfx key, float pitchValue) {
        // Unlike the other UISfx methods, this one has no None check, so the key's name is passed
        // straight to MasterAudio.
        MasterAudio.ChangeVariationPitch(key.ToString(), true, string.Empty, pitchValue);
    }

	/// <summary>
	/// Plays the sound at the transform's position. The other PlayBattleSfx overloads differ only
	/// in pitch and delay.
	/// </summary>
	public void PlayBattleSfx(AudioKeys.Battle.BattleSfx key, Transform sourceTransform) {
		if (key == AudioKeys.Battle.BattleSfx.None) {
			return;
		}

		MasterAudio.PlaySound3DAtTransformAndForget(key.ToString(), sourceTransform);
	}

	public void PlayBattleSfx(AudioKeys.Battle.BattleSfx key, Transform sourceTransform, float pitch) {
		if (key == AudioKeys.Battle.BattleSfx.None) {
			return;
		}

		// The 1.0f fills the volume parameter so that pitch can follow it.
		MasterAudio.PlaySound3DAtTransformAndForget(key.ToString(), sourceTransform, 1.0f, pitch:pitch);
	}

    public void PlaySoldierSlotSfx(AudioKeys.SoldierSlotSfx key, Transform sourceTransform) {
        if (key == AudioKeys.SoldierSlotSfx.None) {
            return;
        }

        MasterAudio.PlaySound3DAtTransformAndForget(key.ToString(), sourceTransform);
    }

	public void StopSoldierSlotSfx(AudioKeys.SoldierSlotSfx key) {
		if (key == AudioKeys.SoldierSlotSfx.None) {
			return;
		}
		MasterAudio.StopAllOfSound(key.ToString());
	}
    
    /// <summary>
    /// A null pitch is passed on as null, leaving the pitch choice to MasterAudio.
    /// </summary>
    public void PlayBattleSfx(AudioKeys.Battle.BattleSfx key, Transform sourceTransform, float delay, float? pitch = null) {
		if (key == AudioKeys.Battle.BattleSfx.None) {
			return;
		}

		MasterAudio.PlaySound3DAtTransformAndForget(key.ToString(), sourceTransform, delaySound:delay, pitch:pitch);
	}

    public void PlayEnvironmentSfx(AudioKeys.EnvironmentSfx key) {
        if (key == AudioKeys.EnvironmentSfx.None) {
            return;
        }

        MasterAudio.PlaySoundAndForget(key.ToString());
    }

    public void PlayEnvironmentSfx(AudioKeys.EnvironmentSfx key, Transform sourceTransform) {
		if (key == AudioKeys.EnvironmentSfx.None) {
			return;
		}

		MasterAudio.PlaySound3DAtTransformAndForget(key.ToString(), sourceTransform);
    }

    public void StopEnvironmentSfx(AudioKeys.EnvironmentSfx key) {
		if (key == AudioKeys.EnvironmentSfx.None) {
			return;
		}
		MasterAudio.StopAllOfSound(key.ToString());
	}

    /// <summary>
    /// Mutes or unmutes the whole sound group named by the key.
    /// </summary>
    public void MuteEnvironmentSfxVolume(AudioKeys.EnvironmentSfx key, bool mute) {
		if (key == AudioKeys.EnvironmentSfx.None) {
			return;
		}

        if (mute) {
            MasterAudio.MuteGroup(key.ToString());
        } else {
            MasterAudio.UnmuteGroup(key.ToString());
        }
    }

    /// <summary>
    /// The delay defaults to 0, which plays the sound at once. The sound is not tied to any
    /// transform.
    /// </summary>
    public void PlayCutsceneBackground(AudioKeys.Cutscenes key, float delaySoundTime = 0) {
        if (key == AudioKeys.Cutscenes.None) {
            return;
        }

        MasterAudio.PlaySound(key.ToString(), delaySound: delaySoundTime);
    }

    public void FadeBus(AudioKeys.Bus busKey, bool mute) {
	    if (busKey == AudioKeys.Bus.None) {
	        return;
	    }

        // Fades the bus either to silence (0) or to full volume (1) over half a second.
        MasterAudio.FadeBusToVolume(busKey.ToString(), mute ? 0 : 1, 0.5f);
    }

	public void MuteBus(AudioKeys.Bus busKey, bool mute) {
	    if (busKey == AudioKeys.Bus.None) {
	        return;
	    }

	    if (mute) {
            MasterAudio.MuteBus(busKey.ToString());
	    } else {
            MasterAudio.UnmuteBus(busKey.ToString());
	    }
	}

    public void FadePlaylists(bool mute) {
        // Fades every playlist through MasterAudio's all-playlists call, to 0 or 1 over 0.5
        // seconds.
        MasterAudio.FadeAllPlaylistsToVolume(mute ? 0 : 1, 0.5f);
    }

	public void SetBusVolume(AudioKeys.Bus busKey, float volume) {
        if (busKey == AudioKeys.Bus.None) {
            return;
        }

        // A zero-length fade sets the bus volume immediately.
        MasterAudio.FadeBusToVolume(busKey.ToString(), volume, 0f);
    }

	public void SaveSettings() {
      // These keys must match the ones read in ApplySavedSettings.
      PlayerPrefsExtensions.SetPlayerPrefsBool("Music", MusicEnabled);
      PlayerPrefsExtensions.SetPlayerPrefsBool("Sfx", SoundEnabled);
    }
	
	public float GetTrooperPitch(bool isEnemy) {
		// Random.Range with float bounds returns a value within both bounds inclusive, for example
		// 1.5.
		return isEnemy ? Random.Range(MIN_ENEMY_PITCH, MAX_ENEMY_PITCH) : Random.Range(MIN_TROOPER_PITCH, MAX_TROOPER_PITCH);
	}
	
	/// <summary>
	/// Stops both channels when either leaving or entering a battle scene. Moving between two
	/// non-battle scenes leaves the music playing.
	/// </summary>
	public void UpdateMusicBeforeSceneLoad(Scene currentScene, Scene sceneToLoad) {
		if (IsBattleScene(sceneToLoad)) {
			StopMusic();
		}
		
		if (IsBattleScene(currentScene)) {
			StopMusic();
		}
	}

	public void UpdateMusicAfterSceneLoaded(Scene sceneLoaded) {
		// Battle scenes, together with Unknown, DebugBattle and Start, keep whatever is playing.
		// Any other scene plays its mapped music on Channel1 and silences Channel2, and if the
		// mapped key is None, PlayMusic stops Channel1 as well.
		switch (sceneLoaded) {
			case Scene.Jungle:
			case Scene.EagleNest:
			case Scene.Manhattan:
			case Scene.Bangkok:
			case Scene.Career:
			case Scene.SevernyLane:
				break;
			case Scene.Unknown:
			case Scene.DebugBattle:
			case Scene.Start:
				break;
			default:
				PlayMusic(AudioKeys.GetMusicKeyByScene(sceneLoaded), Channels.Channel1);
				StopMusic(Channels.Channel2);
				break;
		}
	}

	public void SynchronizeChannels(Channels target, Channels source) {
		// Copies the source channel's playback position, in samples, onto the target so both
		// layers line up. Writing the same value back to the source leaves both at the exact same
		// sample.
		var targetSource = PlaylistController.InstanceByName(GetPlaylistName(target), true).ActiveAudioSource;
		var sourceSource = PlaylistController.InstanceByName(GetPlaylistName(source), true).ActiveAudioSource;
		var time = sourceSource.timeSamples;		
		targetSource.timeSamples = time;
		sourceSource.timeSamples = time;
	}

	public float GetBattleSfxLength(AudioKeys.Battle.BattleSfx key) {
		// The key name serves as both the group name and the variation name, so this relies on a
		// variation named like its group.
		return MasterAudio.GetVariationLength(key.ToString(), key.ToString());
	}

	#endregion Public Methods

	#region Private Methods

	/// <summary>
	/// Lists the same six scenes as the first case block in UpdateMusicAfterSceneLoaded. Both lists
	/// must stay in step for the two methods to agree.
	/// </summary>
	bool IsBattleScene(Scene scene) {
		switch (scene) {
			case Scene.Jungle:
			case Scene.EagleNest:
			case Scene.Manhattan:
			case Scene.Bangkok:
			case Scene.Career:
			case Scene.SevernyLane:
				return true;
		}

		return false;
	}

	void ApplySavedSettings() {
		// Both flags default to true when nothing has been saved yet. Assigning through the
		// properties also applies the volumes.
		MusicEnabled = PlayerPrefsExtensions.GetPlayerPrefsBool("Music", true);
		SoundEnabled = PlayerPrefsExtensions.GetPlayerPrefsBool("Sfx", true);
	}

	string GetPlaylistName(Channels channel) {
		// Any value other than Channel1 resolves to the second controller.
		return channel == Channels.Channel1 ? playlistController1.name : playlistController2.name;
	}
	#endregion Private Methods
}
