/*
 * Flashes a tinted plane over the view. Flash parents the plane to the main camera one unit ahead
 * and shows it. A coroutine raises alpha linearly to maxAlphaValue over fadeInTime and lowers it
 * back over fadeOutTime. It then hides the plane and, if asked, destroys the object. Start runs a
 * self-destroying flash when isAnimateOnStart is set.
 */
using System;
using System.Collections;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class ScreenFlash : MonoBehaviour
{
	private Renderer myRenderer;
	
	[Tooltip("The time the plane should fade in.")]
	[SerializeField]
	private float fadeInTime = 0.2f;
	
	[Tooltip("The time the plane should fade out.")]
	[SerializeField]
	private float fadeOutTime = 0.5f;
	
	[Tooltip("The maximal value of textures alpha channel, which determines the strength of the flash. ")]
	[SerializeField]
	private float maxAlphaValue = 1f;

	[Tooltip("Specify if the screen flash should be animated when start method is invoked.")]
	[SerializeField]
	private bool isAnimateOnStart = true;

	public Color FlashColor
	{
		get
		{
			// Renderer.material gives this renderer its own material instance, so color changes do
			// not touch the shared material.
			return myRenderer.material.color;
		}
		set
		{
			myRenderer.material.color = value;
		}
	}
	
	public float FadeInTime
	{
		get
		{
			return fadeInTime;
		}
		set
		{
			// Negative values are clamped to zero.
			fadeInTime = ((value > 0f) ? value : 0f);
		}
	}
	
	public float FadeOutTime
	{
		get
		{
			return fadeOutTime;
		}
		set
		{
			fadeOutTime = ((value > 0f) ? value : 0f);
		}
	}
	
	private void Awake()
	{
		myRenderer = base.GetComponent<Renderer>();
		myRenderer.enabled = false;
	}
	
	private void Start()
	{
		if (isAnimateOnStart)
		{
			Flash(true);
		}
	}
	
	public void Flash(bool isDestroyOnFinish = true)
	{
		myRenderer.enabled = true;
		SetupFlashPlaneTransform();
		// Cancels a flash in progress, so two fades never write alpha at the same time.
		StopAllCoroutines();
		StartCoroutine(FadeCoroutine(fadeInTime, fadeOutTime, isDestroyOnFinish));
	}
	
	private void SetupFlashPlaneTransform()
	{
		Transform cameraTransform = Camera.main.transform;
		// Parenting keeps the plane in front of the camera as it moves. This needs a camera tagged
		// MainCamera.
		base.transform.parent = cameraTransform;
		base.transform.localRotation = Quaternion.identity;
		base.transform.localPosition = new Vector3(0f, 0f, 1f);
	}
	
	private IEnumerator FadeCoroutine(float fadeInDuration, float fadeOutDuration, bool isDestroyOnFinish)
	{
		float fadeInFactor = 1f / fadeInDuration;
		float fadeOutFactor = 1f / fadeOutDuration;
		float timePassed = 0f;
		// Time is added before alpha is computed, so the first frame already shows a little alpha.
		while (timePassed <= fadeInDuration + fadeOutDuration)
		{
			timePassed += Time.deltaTime;
			float alpha = GetAlphaValue(fadeInDuration, timePassed, fadeInFactor, fadeOutFactor);
			Color currentColor = myRenderer.material.color;
			myRenderer.material.color = new Color(currentColor.r, currentColor.g, currentColor.b, alpha);
			yield return null;
		}
		yield return null;
		myRenderer.enabled = false;
		if (isDestroyOnFinish)
		{
			// Destroys the whole game object, which is now a child of the camera.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		yield break;
	}
	
	private float GetAlphaValue(float fadeInDuration, float timePassed, float fadeInFactor, float fadeOutFactor)
	{
		float target;
		// With the defaults of 0.2 s in, 0.5 s out and max 1: t = 0.1 gives 0.5; t = 0.45 gives 1
		// - 2 × 0.25 = 0.5; t = 0.7 gives 0.
		if (timePassed <= fadeInDuration)
		{
			target = timePassed * fadeInFactor;
		}
		else
		{
			target = 1f - fadeOutFactor * (timePassed - fadeInDuration);
		}
		// Clamp01 keeps the overshoot of the last frame at 0 instead of going negative.
		return Mathf.Clamp01(target) * maxAlphaValue;
	}
}
