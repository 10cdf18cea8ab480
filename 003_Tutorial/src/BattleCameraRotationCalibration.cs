/*
 * Turns a FollowTransform on while the player drags and off when the drag ends, but only while
 * IsEnabled is set. Clearing IsEnabled also stops the FollowTransform at once.
 */
using UnityEngine;

public sealed class BattleCameraRotationCalibration : MonoBehaviour
{
	[SerializeField]
	private FollowTransform calibration;

	private bool isEnabled;

	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			isEnabled = value;
			if (!isEnabled)
			{
				StopCalibrationExecution();
			}
		}
	}

	private bool IsCalibrationExecuting
	{
		get
		{
			return calibration.enabled;
		}
	}

	private void OnEnable()
	{
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
	}

	private void OnDisable()
	{
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
	}

	private void StartCalibrationExecution()
	{
		calibration.enabled = true;
	}

	private void StopCalibrationExecution()
	{
		calibration.enabled = false;
	}

	private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		// Starts on the first drag movement rather than at drag begin, and only once per drag,
		// because the component is enabled from then on.
		if (isEnabled && !IsCalibrationExecuting)
		{
			StartCalibrationExecution();
		}
	}

	private void FingerGestures_OnDragEnd(Vector2 fingerPos)
	{
		if (isEnabled)
		{
			StopCalibrationExecution();
		}
	}
}
