using System.Collections;
using UnityEngine;

/// <summary>
/// Controls playing geometry cartridge cases fx.
/// Note that particle system should be fully set up in inspector:
/// Emit - Burst, duration equal length of shooting.
/// 
/// Required: <see cref="BulletLauncher"/>.
/// </summary>
public class BulletCartridgeCasesFx : MonoBehaviour
{
    /// <summary>
    /// Particle system visualizing cartridge cases flying out at the moment of shot.
    /// </summary>
    [Tooltip("Particle system visualizing cartridge cases flying out at the moment of shot.")]
    [SerializeField]
    private ParticleSystem cartridgeCases = null;

    /// <summary>
    /// Must be on the same object; Awake subscribes without a null check.
    /// </summary>
    private BulletLauncher bulletLauncher;

    private void Awake()
    {
        bulletLauncher = GetComponent<BulletLauncher>();
        bulletLauncher.ShootingStarted += this.BulletLauncher_ShootingStarted;
    }

    private void BulletLauncher_ShootingStarted(ShootingStartedEventArgs e)
    {
        StartCoroutine(PlayCartridgeCasesFx(e.ShootingDuration));
    }

    private IEnumerator PlayCartridgeCasesFx(float duration)
    {
        ParticleSystem.EmissionModule emission = cartridgeCases.emission;
        // The rate is driven here: 10 per second for the announced shooting duration, then 0.
        // Other emission settings come from the inspector.
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(10);

        // Children are played too, so nested systems emit along with this one.
        cartridgeCases.Play(withChildren: true);
        yield return new WaitForSeconds(duration);

        emission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
    }
}
