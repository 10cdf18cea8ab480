using UnityEngine;

/// <summary>
/// Listens for animation events and starts screen shaking.
/// </summary>
public class CameraShakeEventListener : MonoBehaviour
{
	private BattleCameraManager CameraManager
	{
		get
		{
			return Singleton<BattleCameraManager>.Instance;
		}
	}

	/// <summary>
	/// Called by name from an animation event; the duration comes from the event parameter.
	/// </summary>
	public void StartCameraShake(float duration)
	{
		CameraManager.ShakeCamera(duration);
	}
}
