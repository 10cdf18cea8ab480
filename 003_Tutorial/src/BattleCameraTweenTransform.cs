/*
 * Moves the battle camera with iTween between the tactics view and the battle-start view, tweening
 * position, rotation, field of view and fog distances together and raising TweenFinished when the
 * camera arrives. Targets come from two BattleCameraSettings, for 4:3 and 16:9 screens: pivots are
 * blended by the current aspect ratio, while animation names and field of view are taken from one
 * setting or the other. During a move, the camera becomes the parent of the container that holds
 * its moving controllers, so the container travels with it, and the original hierarchy is restored
 * when the move ends.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class BattleCameraTweenTransform : Singleton<BattleCameraTweenTransform>
{
	private const string CAM_MOVE_TWEEN_NAME = "CAM_MOVE_TO";

	private const string CAM_ROTATE_TWEEN_NAME = "CAM_ROTATE_TO";

	private const string CAM_FOV_TWEEN_NAME = "CAM_FOV_TO";

	private const string CAM_FOG_TWEEN_NAME = "CAM_FOG_TO";

	/// <summary>
	/// Aspect ratios (width over height) are mapped between 4:3 and 16:9 to a 0..1 factor, e.g.
	/// 16:10 (1.6) gives 0.6, and anything wider than 16:9 gives 1.
	/// </summary>
	private const float MAX_SCREEN_ASPECT_RATIO = 1.7777778f;

	private const float MIN_SCREEN_ASPECT_RATIO = 1.3333334f;

	[Tooltip("Camera to tween transform for.")]
	[SerializeField]
	private Camera targetCam;

	[Tooltip("Transform component responsible for camera movement.")]
	[SerializeField]
	private Transform camTransform;

	[Tooltip("Transform component holding all transforms, which controls camera pivot in space. This transform does not affected by any camera's movements")]
	[SerializeField]
	private Transform camMovingParentsContainer;

	[Tooltip("Component which controlling camera's normalized position on animation curve.")]
	[SerializeField]
	private AnimationNormalizedPositionController cameraNormPositionController;

	[Tooltip("Object responsible for camera sliding.")]
	[SerializeField]
	private GameObjectAnimationSlideController cameraSlide;
	
	[Tooltip("Component shaking the camera object, updating the reference point of shaking each update.")]
	[SerializeField]
	private GameObjectShaker cameraShake;
	
	[Tooltip("For settings for different phases.")]
	[SerializeField]
	private BattleLocationEnvironmentSettings battleLocationEnvironmentSettings;

	/// <summary>
	/// ResetControllingElementsState returns the zoom position to this frame before each move, and
	/// Start records the controller's local pose at it.
	/// </summary>
	[Tooltip("Frame of the camera movement animation, where the camera must be at the moment of the battle start.")]
	[SerializeField]
	private int startBattleAnimationFrame = 4;
	
	[Tooltip("Settings of the battle camera for the devise with screen aspect ratio equivalent ot 16X9.")]
	[SerializeField]
	private BattleCameraSettings cameraSettings16X9;

	[Tooltip("Settings of the battle camera for the devise with screen aspect ratio equivalent ot 4X3.")]
	[SerializeField]
	private BattleCameraSettings cameraSettings4X3;

	/// <summary>
	/// The camera's parent at Awake; MakeCameraAsChild returns the camera here every time.
	/// </summary>
	private Transform camParent;
	
	/// <summary>
	/// The container's pose relative to the camera, recorded in Start while the camera is its
	/// temporary parent.
	/// </summary>
	private PivotInfo movingContainerLocalPivotForCamera;

	/// <summary>
	/// The local pose of the normalized position controller at startBattleAnimationFrame, recorded
	/// in Start.
	/// </summary>
	private PivotInfo animControllerBattleStartLocalPivot;

	/// <summary>
	/// Raised when a move from TweenCameraTransform ends: at once if nothing needed to move,
	/// otherwise from TweenTransformComplete.
	/// </summary>
	public event Action TweenFinished;

	protected override void Awake()
	{
		base.Awake();
		camParent = camTransform.parent;
	}

	private void Start()
	{
		// Order matters: the controller is sampled at the battle-start frame and its pose
		// recorded, the container's pose is then read with the camera as its parent, the hierarchy
		// is put back, and the animation returns to frame 0.
		InitializeBattleStartCameraState();
		MakeCameraAsParent();
		movingContainerLocalPivotForCamera = new PivotInfo(camMovingParentsContainer, isFromLocal: true);
		MakeCameraAsChild();
		cameraNormPositionController.SampleFrame(0);
	}

	public void TweenCameraToPreparationPhase(float tweenTime, bool isShakeWhileTween = false)
	{
		PivotInfo cameraPivotForTacticsMode = GetCameraPivotForTacticsMode();
		// Fog distances come from the settings for the currently loaded scene; preparation values
		// are used here and battle values in the next method.
		BattleLocationEnvironmentSettings.BattleFogSettings battleFogSettings = battleLocationEnvironmentSettings.GetBattleFogSettings(PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene);
		string cameraZoomAnimation = GetCameraZoomAnimation();
		string cameraSlideAnimation = GetCameraSlideAnimation();
		cameraNormPositionController.SetTargetAnimation(cameraZoomAnimation);
		cameraSlide.SetTargetAnimation(cameraSlideAnimation);
		TweenCameraTransform(cameraPivotForTacticsMode, tweenTime, isShakeWhileTween: false);
		TweenFov(GetCameraFovForTacticsMode(), tweenTime);
		TweenFog(battleFogSettings.PreparationPhaseFogStartValue, battleFogSettings.PreparationPhaseFogEndValue, tweenTime);
	}

	/// <summary>
	/// Same steps as the preparation move, using the battle-start pivot, field of view and fog
	/// values.
	/// </summary>
	public void TweenCameraToBattleInitialState(float tweenTime)
	{
		PivotInfo cameraPivotForBattleStart = GetCameraPivotForBattleStart();
		BattleLocationEnvironmentSettings.BattleFogSettings battleFogSettings = battleLocationEnvironmentSettings.GetBattleFogSettings(PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene);
		string cameraZoomAnimation = GetCameraZoomAnimation();
		string cameraSlideAnimation = GetCameraSlideAnimation();
		cameraNormPositionController.SetTargetAnimation(cameraZoomAnimation);
		cameraSlide.SetTargetAnimation(cameraSlideAnimation);
		TweenCameraTransform(cameraPivotForBattleStart, tweenTime, isShakeWhileTween: false);
		TweenFov(GetCameraFovForBattleStart(), tweenTime);
		TweenFog(battleFogSettings.BattlePhaseFogStartValue, battleFogSettings.BattlePhaseFogEndValue, tweenTime);
	}

	private void TweenCameraTransform(PivotInfo to, float tweenTime, bool isShakeWhileTween)
	{
		// Static turns off auto-focus and player input so they do not act on the camera during the
		// tween.
		Singleton<BattleCameraManager>.Instance.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
		// The camera becomes the container's parent before the reset, so the container's pose is
		// restored relative to the camera and then carried along by the tween.
		MakeCameraAsParent();
		ResetControllingElementsState();
		// Only a distance or angle that Mathf.Approximately treats as zero skips a tween, and the
		// camera then snaps to the target instead.
		bool needsPositionTween = IsNeedToTweenPosition(to);
		bool needsRotationTween = IsNeedToTweenRotation(to);
		if (needsPositionTween)
		{
			TweenPosition(to, tweenTime, isShakeWhileTween);
		}
		else
		{
			camTransform.position = to.Position;
		}
		if (needsRotationTween)
		{
			// The rotation tween reports completion only when no position tween runs, so
			// TweenTransformComplete runs once; when both tweens run, completion follows the
			// position tween.
			TweenRotation(to, tweenTime, !needsPositionTween);
		}
		else
		{
			camTransform.rotation = to.Rotation;
		}
		// When nothing needs to move, the hierarchy is restored at once, as in the path through
		// TweenTransformComplete.
		if (!needsPositionTween && !needsRotationTween)
		{
			MakeCameraAsChild();
			OnTweenFinished();
		}
	}

	private Hashtable GetTweenFogHashtable(float from, float to, float duration, string updateMethodName)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("name", "CAM_FOG_TO");
		hashtable.Add("from", from);
		hashtable.Add("to", to);
		hashtable.Add("time", duration);
		hashtable.Add("onupdate", updateMethodName);
		return hashtable;
	}

	private Hashtable GetTweenFOVHashtable(float from, float to, float duration)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("name", "CAM_FOV_TO");
		hashtable.Add("from", from);
		hashtable.Add("to", to);
		hashtable.Add("time", duration);
		hashtable.Add("onupdate", "OnCameraFOVUpdate");
		hashtable.Add("oncompletetarget", base.gameObject);
		return hashtable;
	}

	private Hashtable GetTweenPositionHashtable(Vector3 to, float duration)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("name", "CAM_MOVE_TO");
		hashtable.Add("islocal", false);
		hashtable.Add("easetype", iTween.EaseType.easeInOutSine);
		hashtable.Add("position", to);
		hashtable.Add("time", duration);
		// TweenTransformComplete receives the target position through oncompleteparams and snaps
		// the camera to it.
		hashtable.Add("oncomplete", "TweenTransformComplete");
		hashtable.Add("oncompleteparams", to);
		hashtable.Add("oncompletetarget", base.gameObject);
		return hashtable;
	}

	private Hashtable GetTweenRotationHashtable(PivotInfo to, float duration, bool isInvokeOnComplete)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("name", "CAM_ROTATE_TO");
		hashtable.Add("islocal", false);
		hashtable.Add("easetype", iTween.EaseType.easeInOutSine);
		// iTween takes the target as world-space Euler angles, since islocal is false.
		hashtable.Add("rotation", to.Rotation.eulerAngles);
		hashtable.Add("time", duration);
		if (isInvokeOnComplete)
		{
			hashtable.Add("oncomplete", "TweenTransformComplete");
			hashtable.Add("oncompletetarget", base.gameObject);
			hashtable.Add("oncompleteparams", to.Position);
		}
		return hashtable;
	}

	private bool IsNeedToTweenPosition(PivotInfo to)
	{
		float distance = Vector3.Distance(camTransform.position, to.Position);
		return !Mathf.Approximately(distance, 0f);
	}

	private bool IsNeedToTweenRotation(PivotInfo to)
	{
		float angle = Quaternion.Angle(camTransform.rotation, to.Rotation);
		return !Mathf.Approximately(angle, 0f);
	}

	private void TweenPosition(PivotInfo to, float tweenTime, bool toShake)
	{
		Hashtable hashtable = GetTweenPositionHashtable(to.Position, tweenTime);
		iTween.MoveTo(camTransform.gameObject, hashtable);
		if (toShake)
		{
			cameraShake.StartShake(1f);
		}
	}

	private void TweenRotation(PivotInfo to, float tweenTime, bool isInvokeOnComplete)
	{
		Hashtable hashtable = GetTweenRotationHashtable(to, tweenTime, isInvokeOnComplete);
		iTween.RotateTo(camTransform.gameObject, hashtable);
	}

	private void TweenFov(float toFov, float tweenTime)
	{
		// Starts from the camera's current field of view; OnCameraFOVUpdate writes each step back
		// to the camera.
		Hashtable hashtable = GetTweenFOVHashtable(targetCam.fieldOfView, toFov, tweenTime);
		iTween.ValueTo(base.gameObject, hashtable);
	}

	private void TweenFog(float start, float end, float tweenTime)
	{
		// The start and end fog distances are tweened separately from the current RenderSettings
		// values over the same time.
		Hashtable hashtable = GetTweenFogHashtable(RenderSettings.fogStartDistance, start, tweenTime, "OnFogStartDistanceUpdate");
		iTween.ValueTo(base.gameObject, hashtable);
		Hashtable endDistanceHashtable = GetTweenFogHashtable(RenderSettings.fogEndDistance, end, tweenTime, "OnFogEndDistanceUpdate");
		iTween.ValueTo(base.gameObject, endDistanceHashtable);
	}

	private void OnFogStartDistanceUpdate(float value)
	{
		RenderSettings.fogStartDistance = value;
	}

	private void OnFogEndDistanceUpdate(float value)
	{
		RenderSettings.fogEndDistance = value;
	}

	private void MakeCameraAsParent()
	{
		// The camera takes the container's place under its parent, and the container then hangs
		// beneath the camera; scales are reset to one after each reparent.
		camTransform.parent = camMovingParentsContainer.parent;
		camTransform.localScale = Vector3.one;
		camMovingParentsContainer.parent = camTransform;
		camMovingParentsContainer.localScale = Vector3.one;
	}

	private void MakeCameraAsChild()
	{
		// The container goes back under the camera's current parent, which is its own former
		// parent, before the camera returns to camParent; reversing these two steps would put the
		// container under camParent instead.
		camMovingParentsContainer.parent = camTransform.parent;
		camMovingParentsContainer.localScale = Vector3.one;
		camTransform.parent = camParent;
		camTransform.localScale = Vector3.one;
	}

	private void ResetControllingElementsState()
	{
		// Puts the zoom position back at the battle-start frame, resets sliding and restores both
		// local poses recorded in Start, so every move begins from the same controller layout.
		cameraNormPositionController.NormalizedPosition = cameraNormPositionController.GetNormalizedTimeAtFrame(startBattleAnimationFrame);
		cameraSlide.Reset();
		cameraNormPositionController.transform.SetPivot(animControllerBattleStartLocalPivot, false);
		camMovingParentsContainer.SetPivot(movingContainerLocalPivotForCamera, false);
	}

	private void TweenTransformComplete(Vector3 finalGlobalPosition)
	{
		// Stops any shake begun by TweenPosition and snaps the camera to the exact target before
		// the hierarchy is restored.
		cameraShake.StopShake();
		camTransform.position = finalGlobalPosition;
		MakeCameraAsChild();
		OnTweenFinished();
	}

	private void OnCameraFOVUpdate(float fovValue)
	{
		targetCam.fieldOfView = fovValue;
	}

	private void InitializeBattleStartCameraState()
	{
		cameraNormPositionController.SampleFrame(startBattleAnimationFrame);
		animControllerBattleStartLocalPivot = new PivotInfo(cameraNormPositionController.transform, isFromLocal: true);
	}

	private string GetCameraZoomAnimation()
	{
		// For example, 1920x1080 gives 1.778 and a factor of 1, choosing the 16:9 clip; 1024x768
		// gives 0; at 16:10 the factor is 0.6, which is at least 0.5, so 16:9 is chosen.
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float aspectFactor = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		return (!(aspectFactor < 0.5f)) ? cameraSettings16X9.ZoomAnimName : cameraSettings4X3.ZoomAnimName;
	}

	private string GetCameraSlideAnimation()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float aspectFactor = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		return (!(aspectFactor < 0.5f)) ? cameraSettings16X9.SlideAnimName : cameraSettings4X3.SlideAnimName;
	}

	private PivotInfo GetCameraPivotForBattleStart()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float t = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		// Pivots are blended rather than picked: at a factor of 0.6, the position lies 60% of the
		// way from the 4:3 pivot to the 16:9 pivot, and the rotation is slerped by the same
		// amount.
		Vector3 pos = Vector3.Lerp(cameraSettings4X3.CameraPivotForBattleStart.Position, cameraSettings16X9.CameraPivotForBattleStart.Position, t);
		Quaternion rot = Quaternion.Slerp(cameraSettings4X3.CameraPivotForBattleStart.Rotation, cameraSettings16X9.CameraPivotForBattleStart.Rotation, t);
		return new PivotInfo(pos, rot);
	}

	private PivotInfo GetCameraPivotForTacticsMode()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float t = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		Vector3 pos = Vector3.Lerp(cameraSettings4X3.CameraPivotForTactics.Position, cameraSettings16X9.CameraPivotForTactics.Position, t);
		Quaternion rot = Quaternion.Slerp(cameraSettings4X3.CameraPivotForTactics.Rotation, cameraSettings16X9.CameraPivotForTactics.Rotation, t);
		return new PivotInfo(pos, rot);
	}

	private float GetCameraFovForBattleStart()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float aspectFactor = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		// As with the animation names, a factor of 0.5 or more selects the 16:9 value and anything
		// lower selects the 4:3 value.
		return (!(aspectFactor < 0.5f)) ? cameraSettings16X9.BattleCameraFov : cameraSettings4X3.BattleCameraFov;
	}

	private float GetCameraFovForTacticsMode()
	{
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float aspectFactor = Mathf.Clamp01((aspectRatio - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));
		return (!(aspectFactor < 0.5f)) ? cameraSettings16X9.TacticsCameraFov : cameraSettings4X3.TacticsCameraFov;
	}

	private void OnTweenFinished()
	{
		this.TweenFinished?.Invoke();
	}
}
