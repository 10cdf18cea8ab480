/*
 * Particle effect that, on Play, restarts its particle systems and an optional parent object. It
 * waits for the set duration, then hides them and raises FxFinished, unless marked persistent.
 * Awake hides everything, so nothing shows before the first Play.
 */
using System.Collections;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class ParticlesVfx : ManagedVfx
{
	protected float Duration { get { return duration; } }

	[Tooltip("Effect duration.")]
	[SerializeField]
	private float duration;
	
	[Tooltip("Parent game objects to hide when effect hiding.")]
	[SerializeField]
	private GameObject hidingObjects;

	[Tooltip("Shows if effect persistent.")]
	[SerializeField]
	private bool persistent;
	
	[Tooltip("The collection of particle systems that effect uses.")]
	[SerializeField]
	private ParticleSystem[] particleSystems;
	
	private void Awake()
	{
		HideParts();
	}
	
	public override void Play()
	{
		// Stopping the named coroutine first restarts the timer when Play is called again
		// mid-effect. The string form lets StopCoroutine(string) find it.
		StopCoroutine("StartFXShowing");
		StartCoroutine("StartFXShowing");
	}

	public override void Finish()
	{
		HideParts();
		OnFxFinished();
	}
	
	private void ShowParts()
	{
		if (hidingObjects != null)
		{
			// Turning the object off and on again re-enables its children even when it was already
			// active.
			hidingObjects.SetActive(false);
			hidingObjects.SetActive(true);
		}
		foreach (ParticleSystem part in particleSystems)
		{
			// Stop then Play makes each system and its children start over from the beginning.
			part.Stop(true);
			part.Play(true);
		}
	}
	
	private void HideParts()
	{
		foreach (ParticleSystem part in particleSystems)
		{
			part.Stop(true);
		}
		if (hidingObjects != null)
		{
			hidingObjects.SetActive(false);
		}
	}
	
	private IEnumerator StartFXShowing()
	{
		ShowParts();
		yield return new WaitForSeconds(duration);
		// A persistent effect stays visible until Finish is called from outside.
		if (!persistent)
		{
			Finish();
		}
		yield break;
	}
}
