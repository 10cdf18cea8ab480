/*
 * CameraLinker that returns a camera set in the inspector or through SetInteractionCamera. The
 * field is optional, so Camera may be null.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class HardCameraLinker : CameraLinker
{
	[Tooltip("Camera to track input.")]
	[SerializeField]
	[OptionalProperty]
	private Camera interactionCamera;

	public override Camera Camera
	{
		get
		{
			return interactionCamera;
		}
	}
	
	public void SetInteractionCamera(Camera interactionCamera)
	{
		this.interactionCamera = interactionCamera;
	}
}
