/*
 * Keeps a static list of every awake UICamerasQueue, sorted by uiDepthLayer from highest to
 * lowest, so other code can reach a UI camera by depth or take the highest one as the overlay.
 * Each instance registers in Awake and removes itself in OnDestroy. Each instance fetches its
 * UICamera, Camera and FadingCameraBase lazily from its own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class UICamerasQueue : MonoBehaviour
{
	[Tooltip("Depth defining the UI layer order.")]
	[SerializeField] private int uiDepthLayer;
	
	private UICamera mainUICamera;

	private Camera cameraComponent;

	private FadingCameraBase fadingCamera;

	/// <summary>
	/// Index 0 holds the highest depth: depths 0, 10 and 5 sort to 10, 5, 0. With no camera
	/// registered, this indexer throws.
	/// </summary>
	public static UICamera OverlayUICamera
	{
		get { return camerasQueue[0].UICamera; }
	}

	public static Camera OverlayCamera
	{
		get { return camerasQueue[0].Camera; }
	}

	public static FadingCameraBase OverlayFadingCamera
	{
		get { return camerasQueue[0].FadingCamera; }
	}

	public UICamera UICamera
	{
		get { return mainUICamera ?? (mainUICamera = GetComponent<UICamera>()); }
	}

	public Camera Camera
	{
		get { return cameraComponent ?? (cameraComponent = GetComponent<Camera>()); }
	}

	public FadingCameraBase FadingCamera
	{
		get { return fadingCamera ?? (fadingCamera = GetComponent<FadingCameraBase>()); }
	}

	private void Awake()
	{
		RegisterCamera(this);
	}

	private void OnDestroy()
	{
		// This removes only this camera from the shared registry. Other cameras stay listed.
		camerasQueue.Remove(this);
	}

	public static UICamera GetUICamera(int uiDepthLayer)
	{
		foreach (var camera in camerasQueue)
		{
			if (camera.uiDepthLayer == uiDepthLayer)
			{
				return camera.UICamera;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first camera at that depth in sorted order, or null; List.Sort is unstable, so
	/// which of two equal depths comes first is not fixed.
	/// </summary>
	public static Camera GetCamera(int uiDepthLayer)
	{
		foreach (var camera in camerasQueue)
		{
			if (camera.uiDepthLayer == uiDepthLayer)
			{
				return camera.Camera;
			}
		}
		return null;
	}

	/// <summary>
	/// The depth must be registered, because the result of GetCamera is dereferenced directly.
	/// </summary>
	public static void EnableCamera(int uiDepthLayer)
	{
		var camera = GetCamera(uiDepthLayer);
		camera.enabled = true;
	}

	public static void DisableCamera(int uiDepthLayer)
	{
		var camera = GetCamera(uiDepthLayer);
		camera.enabled = false;
	}

	public static FadingCameraBase GetFadingCamera(int uiDepthLayer)
	{
		foreach (var camera in camerasQueue)
		{
			if (camera.uiDepthLayer == uiDepthLayer)
			{
				return camera.FadingCamera;
			}
		}
		return null;
	}

	private void RegisterCamera(UICamerasQueue camera)
	{
		camerasQueue.Add(camera);
		camerasQueue.Sort((cam1, cam2) => -cam1.uiDepthLayer.CompareTo(cam2.uiDepthLayer));
	}

	private void Clear()
	{
		if (camerasQueue != null)
		{
			camerasQueue.Clear();
		}
	}

	private static readonly List<UICamerasQueue> camerasQueue = new List<UICamerasQueue>();
}
