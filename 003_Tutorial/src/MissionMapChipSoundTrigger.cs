using System.Collections;
using UnityEngine;

/// <summary>
/// Plays SFX of the map chip.
/// </summary>
public sealed class MissionMapChipSoundTrigger : MonoBehaviour
{
  /// <summary>
  /// Pitch value of running sound.
  /// </summary>
  private const float MIN_PITCH = 1f;
  /// <summary>
  /// Maximum pitch value of running sound.
  /// </summary>
  private const float MAX_PITCH = 1.6f;
  /// <summary>
  /// Duration of pitch update.
  /// </summary>
  private const float PITCH_TWEEN_DURATION = 0.3f;

  /// <summary>
  /// Update coroutine of the idle sfx.
  /// </summary>
  private Coroutine idleSfxPitchUpdateCoroutine = null;

  /// <summary>
  /// Makes a stop-start sound sequence.
  /// </summary>
  public void PlayIdleSfx()
  {
    PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.MapChipIdle);
  }

  /// <summary>
  /// Stops/Finishes idle sound.
  /// </summary>
  public void StopIdleSfx()
  {
    PersistentGenericSingleton<AudioController>.Instance.StopUISfx(AudioKeys.UISfx.MapChipIdle);
  }

  /// <summary>
  /// Plays a chip move SFX.
  /// </summary>
  public void PlayMoveSfx(bool isRotateNeeded)
  {
    StartIdleSfxPitchUpdate();
    var sfxKey = isRotateNeeded ? AudioKeys.UISfx.MapChipTurns : AudioKeys.UISfx.MapChipMoveForward;
    PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(sfxKey);
  }

  /// <summary>
  /// Stops current chip SFX.
  /// </summary>
  public void StopMoveSfx()
  {
    StopIdleSfxPitchUpdate();
    // The pitch snaps back to 1 when movement ends, even mid-tween.
    SetIdleSfxPitchValue(MIN_PITCH);
  }

  /// <summary>
  /// Starts update of idle sfx pitch value.
  /// </summary>
  private void StartIdleSfxPitchUpdate()
  {
    StopIdleSfxPitchUpdate();
    // Any running pitch ramp is stopped first so two coroutines never write the pitch together.
    idleSfxPitchUpdateCoroutine = StartCoroutine(UpdateIdleSfxPitchValueCoroutine(PITCH_TWEEN_DURATION));
  }

  /// <summary>
  /// Stops update of idle sfx pitch value.
  /// </summary>
  private void StopIdleSfxPitchUpdate()
  {
    if (idleSfxPitchUpdateCoroutine != null)
    {
      // The field is not cleared here; stopping a finished coroutine again is harmless.
      StopCoroutine(idleSfxPitchUpdateCoroutine);
    }
  }

  /// <summary>
  /// Sets the idle sfx pitch value.
  /// </summary>
  /// <param name="pitchValue">Pitch value to set on idle sfx.</param>
  private void SetIdleSfxPitchValue(float pitchValue)
  {
    PersistentGenericSingleton<AudioController>.Instance.UpdateUISfxPitch(AudioKeys.UISfx.MapChipIdle, pitchValue);
  }

  /// <summary>
  /// Is used for pitch update of idle sfx during movement.
  /// </summary>
  /// <param name="duration">Duration of pitch update.</param>
  private IEnumerator UpdateIdleSfxPitchValueCoroutine(float duration)
  {
    float secondsPassed = 0f;

    while (secondsPassed < duration)
    {
      secondsPassed += Time.deltaTime;
      // The ratio can pass 1 on the last frame, but Lerp clamps it, so the pitch never exceeds
      // 1.6.
      float pitchValue = Mathf.Lerp(MIN_PITCH, MAX_PITCH, secondsPassed / duration);
      SetIdleSfxPitchValue(pitchValue);
      yield return null;
    }

    idleSfxPitchUpdateCoroutine = null;
  }
}
