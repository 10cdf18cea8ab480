/*
 * Plays the configured environment SFX once in Start through the shared AudioController, with no
 * source transform.
 */
using UnityEngine;

public class AmbientSoundTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioKeys.EnvironmentSfx soundToTrigger = AudioKeys.EnvironmentSfx.None;

    // Use this for initialization
    void Start()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(this.soundToTrigger);
    }
}
