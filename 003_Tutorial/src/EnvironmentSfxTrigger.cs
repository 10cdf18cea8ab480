/*
 * Plays one serialized environment SFX at this transform, optionally in Start, and can also play
 * any EnvironmentSfx named by a string.
 */
using System;
using UnityEngine;

public class EnvironmentSfxTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioKeys.EnvironmentSfx sfxKey = AudioKeys.EnvironmentSfx.None;

    [SerializeField]
    private bool playOnStart = false;

    // Use this for initialization
    void Start()
    {
        if (this.playOnStart)
        {
            this.PlaySFX();
        }
    }

    public void PlaySFX()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(this.sfxKey, this.transform);
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and also accepts numeric text such as "28". A name it
    /// rejects is logged, and the call still goes ahead with key None.
    /// </summary>
    public void PlaySFXWithKey(string sfxKey)
    {
		AssertUtils.NotNull(sfxKey, "sfxKey");

        AudioKeys.EnvironmentSfx key = AudioKeys.EnvironmentSfx.None;

        try
        {
            key = (AudioKeys.EnvironmentSfx)Enum.Parse(typeof(AudioKeys.EnvironmentSfx), sfxKey);
        }
        catch (ArgumentException)
        {
            Logger.LogError(string.Format("Can't play environment SFX. Key {0} is not supported", sfxKey), "UNGROUPED");
        }

        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlayEnvironmentSfx(key, transform);
    }
}
