/*
 * After the base detach starts, waits stopParticlesDelay seconds and then stops every listed
 * particle system, children included.
 */
using System.Collections;
using UnityEngine;

public class Cigar : SoldierDetachableEquipment
{
    [SerializeField]
    private float stopParticlesDelay;

    [SerializeField]
    private ParticleSystem[] particlesToStop;

    public override void Detach()
    {
        base.Detach();
        StartCoroutine(StopFX(stopParticlesDelay));
    }

    private IEnumerator StopFX(float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (var system in particlesToStop)
        {
            system.Stop(true);
        }
    }
}
