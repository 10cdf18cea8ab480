/*
 * Particle effect that, on Play, also shows one object picked at random from the array and a
 * shadow, each playing its Animation. It plays a battle sound keyed by the chosen object's name,
 * then hides both again after Duration seconds.
 */
using System.Collections;
using DraneraUnity.Common;
using UnityEngine;

public sealed class InstantKarmaEffectObject : ParticlesVfx
{
    [SerializeField]
    private GameObject[] objects;

    [SerializeField]
    private GameObject shadow;

    public void Play()
    {
        base.Play();
        StartCoroutine(ShowRandomObject());
    }

    public new void Finish()
    {
        base.Finish();
    }

    private IEnumerator ShowRandomObject()
    {
        // Integer Random.Range excludes the upper bound, so with 3 objects the index is 0, 1 or 2;
        // an empty array throws here.
        var obj = objects[Random.Range(0, objects.Length)];
        obj.SetActive(true);
        var objectAnimation = obj.GetComponent<Animation>();
        objectAnimation.Play();

        shadow.SetActive(true);
        var shadowAnimation = shadow.GetComponent<Animation>();
        shadowAnimation.Play();

        // Enum.Parse throws unless obj.name exactly matches a BattleSfx member, so every object in
        // the array must be named after a sound key.
        AudioController.Instance.PlayBattleSfx(
			(AudioKeys.Battle.BattleSfx)System.Enum.Parse(typeof(AudioKeys.Battle.BattleSfx), obj.name), obj.transform);

        yield return new WaitForSeconds(Duration);

        // Rewind, Play, Sample and Stop leave each animation posed at its first frame before the
        // object is hidden.
        objectAnimation.Rewind();
        objectAnimation.Play();
        objectAnimation.Sample();
        objectAnimation.Stop();

        shadowAnimation.Rewind();
        shadowAnimation.Play();
        shadowAnimation.Sample();
        shadowAnimation.Stop();

        obj.SetActive(false);
        shadow.SetActive(false);
    }
}
