/*
 * Makes objects ready on the GPU by rendering each one through this object's camera into a small
 * offscreen texture. Awake builds the 32x32 target, binds it to the camera and deactivates the
 * object. Each public entry point activates the object, renders through RenderObject and then
 * deactivates it again.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AssetGPULoader : Singleton<AssetGPULoader>
{
	private Camera activeCamera;

	private RenderTexture renderTexture;

	protected override void Awake()
	{
		base.Awake();
		// A 32x32 colour target with a 24-bit depth buffer. The shown code never reads its pixels
		// back.
		renderTexture = new RenderTexture(32, 32, 24);
		renderTexture.Create();

		activeCamera = GetComponent<Camera>();
		activeCamera.targetTexture = renderTexture;
		gameObject.SetActive(false);
	}

	public void PreLoadObject(Transform obj)
	{
		gameObject.SetActive(true);
		RenderObject(obj);
		gameObject.SetActive(false);
	}

	public void PreLoadObjectsRecursively(Transform parentObject)
	{
		gameObject.SetActive(true);
		Renderer[] rendObjects = parentObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer obj in rendObjects)
		{
			RenderObject(obj.transform);
		}
		gameObject.SetActive(false);	
	}
	
	public void PreLoadObjectsRecursively(Transform[] objects)
	{
		foreach(Transform obj in objects)
		{
			PreLoadObjectsRecursively(obj);
		}
	}
	
	private void RenderObject(Transform obj)
	{
		PointCameraToObject(obj);
		activeCamera.targetTexture = renderTexture;
		activeCamera.Render();
		RenderTexture.active = renderTexture;
		activeCamera.targetTexture = null;
		RenderTexture.active = null;
	}

	private void PointCameraToObject(Transform obj)
	{
		Vector3 pos = obj.transform.position;
		// Places the camera half a unit above the object's pivot. LookAt then aims it straight
		// down at the pivot.
		pos += new Vector3(0, 0.5f, 0f);
		activeCamera.transform.position = pos;
		activeCamera.transform.LookAt(obj.transform.position);
	}
}
