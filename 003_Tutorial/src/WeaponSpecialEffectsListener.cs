/*
 * Plays or stops one of its serialized animations or particle systems. Each handler takes the
 * array index as its argument; for example, OnParticleSystemPlay(1) plays the second system.
 */
using UnityEngine;

public class WeaponSpecialEffectsListener : MonoBehaviour
{
    [SerializeField]
    private Animation[]       animations;
    [SerializeField]
    private ParticleSystem[]    particleSystems;

    private void OnAnimationPlay(int index)
    {
        animations[index].Play();
    }

    private void OnAnimationStop(int index)
    {
        animations[index].Stop();
    }

    private void OnParticleSystemPlay(int index)
    {
        particleSystems[index].Play();
    }

    private void OnParticleSystemStop(int index)
    {
        particleSystems[index].Stop();
    }
}
