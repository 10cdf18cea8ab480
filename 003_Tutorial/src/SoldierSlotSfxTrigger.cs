/*
 * Plays one serialized soldier-slot SFX at this transform, optionally in Start, or any
 * SoldierSlotSfx whose member name is passed as a string.
 */
using System;

using UnityEngine;

public sealed class SoldierSlotSfxTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioKeys.SoldierSlotSfx sfxKey = AudioKeys.SoldierSlotSfx.None;

    [SerializeField]
    private bool playOnStart = false;

    private void Start()
    {
        if (this.playOnStart)
        {
            this.PlaySFX();
        }
    }

    public void PlaySFX()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlaySoldierSlotSfx(this.sfxKey, this.transform);
    }

    /// <summary>
    /// Follows the same flow as the environment trigger. An unparseable name, such as "idleGuitar"
    /// in the wrong case, logs an error, and PlaySoldierSlotSfx is still called with None.
    /// </summary>
    public void PlaySFXWithKey(string sfxKey)
    {
        AssertUtils.NotNull(sfxKey, "sfxKey");

        AudioKeys.SoldierSlotSfx key = AudioKeys.SoldierSlotSfx.None;

        try
        {
            key = (AudioKeys.SoldierSlotSfx)Enum.Parse(typeof(AudioKeys.SoldierSlotSfx), sfxKey);
        }
        catch (ArgumentException)
        {
            Logger.LogError(string.Format("Can't play environment SFX. Key {0} is not supported", sfxKey), "UNGROUPED");
        }

        var audioController = PersistentGenericSingleton<AudioController>.Instance;
        audioController.PlaySoldierSlotSfx(key, this.transform);
    }
}
