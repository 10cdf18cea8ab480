/*
 * Shows or hides all child renderers depending on whether a camera distance measure is past a
 * threshold. enableAfterThreshold chooses which side shows them. Start binds the tracker to the
 * main camera and gathers the renderers. Update calls Show or Hide only when the state held in
 * isRenderersEnabled must change.
 */
using UnityEngine;

public class RenderersDistanceDependentActivation : MonoBehaviour
{
	//Parameters
	[SerializeField]
	protected Transform distanceTracker;
	[SerializeField]
	protected float		thresholdDistance;
	[SerializeField]
	protected bool		enableAfterThreshold;

	//Members
	[SerializeField]
	Renderer[] renderers;

	Transform myTransform;
	bool      isRenderersEnabled = false;

	//MonoBehaviours Routines
	void Awake()
	{
		myTransform = transform;
	}

	void Start()
	{
		distanceTracker = Camera.main.transform;
		RegisterRenderers();
	}

	void Update()
	{
		// The distance is scaled by the main camera's field of view in radians. For example, 20
		// units at 60 degrees gives about 20.9, so a wider view crosses the threshold at a shorter
		// real distance.
		float distance = (distanceTracker.position - myTransform.position).magnitude * (Camera.main.fieldOfView * Mathf.PI / 180);
		if(distance > thresholdDistance)
		{
			if(enableAfterThreshold && !isRenderersEnabled)
			{
				Show();
			}

			if(!enableAfterThreshold && isRenderersEnabled)
			{
				Hide();
			}
		}
		else
		{
			if(enableAfterThreshold && isRenderersEnabled)
			{
				Hide();
			}

			if(!enableAfterThreshold && !isRenderersEnabled)
			{
				Show();
			}
		}
	}

	[ContextMenu("RegisterRenderers")]
	void RegisterRenderers()
	{
		// Passing true includes renderers on inactive children.
		Renderer[] tmpArr = gameObject.GetComponentsInChildren<Renderer>(true);
		renderers = new Renderer[tmpArr.Length];
		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i] = tmpArr[i];
		}
	}

	[ContextMenu("Show")]
	void Show()
	{
		isRenderersEnabled = true;
		foreach(Renderer rend in renderers)
		{
			rend.enabled = true;
		}
	}

	[ContextMenu("Hide")]
	void Hide()
	{
		isRenderersEnabled = false;
		foreach(Renderer rend in renderers)
		{
			rend.enabled = false;
		}
	}
}
