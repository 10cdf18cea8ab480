using System;
using UnityEngine;

/// <summary>
/// Plays the main hit vfx plus side effects; it finishes when the main vfx finishes, and side
/// effects are not awaited.
/// </summary>
public sealed class BulletHitEffect : CacheObject
{
    /// <summary>
    /// Main visual effect object, playing actual effect of hit.
    /// </summary>
    [Tooltip("Main visual effect object, playing actual effect of hit.")]
    [SerializeField]
    private ParticlesVfx vfx = null;

    /// <summary>
    /// Side visual effects.
    /// </summary>
    [Tooltip("Side visual effects.")]
    [SerializeField]
    private VisualFx[] effects = null;

    public event Action<BulletHitEffect> FxFinished;

    /// <summary>
    /// Unity callback.
    /// </summary>
    private void Awake()
    {
        vfx.FxFinished += this.Vfx_FXFinished;
    }

    /// <summary>
    /// Plays the bullet impact and all the accompanying affects.
    /// </summary>
    public void Play()
    {
        vfx.Play();

        foreach (var effect in effects)
        {
            effect.Play();
        }
    }

    private void Vfx_FXFinished(ManagedVfx vfx)
    {
        // Forwards the main vfx finish as this object's own finish.
        OnFxFinished(this);
    }

    /// <summary>
    /// Raises <see cref="FxFinished"/>.
    /// </summary>
    /// <param name="effect"></param>
    private void OnFxFinished(BulletHitEffect effect)
    {
        var ev = FxFinished;
        if (ev != null)
        {
            ev(effect);
        }
    }
}
