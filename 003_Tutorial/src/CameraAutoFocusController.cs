/*
 * Keeps the alive battle soldiers framed by zooming and yawing the camera every LateUpdate once
 * StartAutoFocusing has run. Each frame it refreshes the cached soldier list from the Grid and
 * measures how close the padded leftmost and rightmost soldiers come to the screen edges. From
 * that it picks a zoom strategy, and a non-static one sets a new normalized target a small step
 * away, which MoveCamera eases toward. Separately, a target yaw is recomputed from the soldiers'
 * angular spread, or from a set focus point, and slerped toward. Both easing speeds come from
 * focusSpeed through transformLerpParameterFactor, which has to be recomputed whenever focusSpeed
 * changes.
 */
using System.Collections.Generic;

using UnityEngine;

using Dranera.Troopers.Common.Simulation;
using System;

public sealed class CameraAutoFocusController : Singleton<CameraAutoFocusController>
{
    /// <summary>
    /// Upper bound for the per-frame slerp fraction in RotateCamera. It only takes effect when a
    /// long frame pushes 0.33 * deltaTime * factor above 0.6.
    /// </summary>
    private const float MAX_SLERP_PARAMETER = 0.6f;
    /// <summary>
    /// Pixel distances from the screen edge, defined for a 1024-wide screen. Awake scales them by
    /// the real width, so at 2048 pixels they become 80 and 20.
    /// </summary>
    private const int MAX_SOLDIER_OFFSET_FROM_SCREEN_EDGE = 40;
    private const int MIN_SOLDIER_OFFSET_FROM_SCREEN_EDGE = 10;
    private const float REACH_TARGET_POSITION_TIME_COEFFICIENT = 0.8f;
    private const int TARGET_SCREEN_WIDTH = 1024;
    private const float UPDATE_ROTATION_FREQUENCY_COEFFICIENT = 1.5f;

    [Tooltip("Value defining the speed of auto-focusing (the more this value, the faster speed of auto-focusing). The speed of auto-focus depends linearly on this parameter.")]
    [SerializeField]
    private float focusSpeed = 2.0f;

    [Tooltip("Camera which must be auto-focused on the battle.")]
    [SerializeField]
    private Camera targetCamera;

    [Tooltip("Transform for rotatin the camera.")]
    [SerializeField]
    private Transform camRotationTransform;

    [Tooltip("Object, which controls the normalized position of a camera.")]
    [SerializeField]
    private NormalizedPositionController normalizedPositionController;

    [Tooltip("Reference to the camera blocker, which gets the restrictions for the camera rotation.")]
    [SerializeField]
    private CameraYRotationBounds rotationBlocker;

    [Tooltip("The normalized step, which will be used to take the next target normalized position of a camera.")]
    [SerializeField]
    private float normPositionMinChangeStep;

    [Tooltip("The normalized step, which will be used to take the next target normalized position of a camera.")]
    [SerializeField]
    private float normPositionMaxChangeStep = 0.2f;

    [Tooltip("Amount of time the auto-focus should be paused, if the battle has finished.")]
    [SerializeField]
    private float delayAfterBattleEnd = 0.2f;

    [Tooltip("Factor defining the weight of the right side of the screen for auto-focus.")]
    [Range(0.0f, 5.0f)]
    [SerializeField]
    private float rightScreenSideTargetAngleFactor = 1.3f;

    [Tooltip("Value indicating whether the position of the camera should be adjusted during the auto-focus.")]
    [SerializeField]
    private bool adjustPosition = true;

    [Tooltip("Value indicating whether the rotation of the camera should be adjusted during the auto-focus.")]
    [SerializeField]
    private bool adjustRotation = true;

    /// <summary>
    /// Replaced every frame by CacheAliveSoldiers. It stays null until the Grid first reports at
    /// least one alive soldier.
    /// </summary>
    private IList<BattleSoldierView> aliveSoldiersView;
    /// <summary>
    /// Renderer bounds of the first soldier captured. Its extents pad every edge soldier, as though
    /// all soldiers shared that size.
    /// </summary>
    private Bounds soldierBounds;
    private Quaternion targetRotation;
    /// <summary>
    /// World positions of the soldiers that project furthest left and right on screen. Each is
    /// pushed outward by the soldier size along the camera's right axis.
    /// </summary>
    private Vector3 mostLeftPosition;
    private Vector3 mostRightPosition;

    /// <summary>
    /// Reset to 0 each frame before RotateCamera adds to it. It is therefore the fraction of the
    /// remaining angle covered in one frame, not progress over time.
    /// </summary>
    private float lerpRotationParameter;
    private float stepLerpParam;

    /// <summary>
    /// Normalized position at the moment the current target was chosen. MoveCamera lerps from it
    /// toward targetNormolizedPosition.
    /// </summary>
    private float previousNormPosition = 0;
    private float targetNormolizedPosition;
    private float changeNormPositionLerpParameter;

    private bool isAutoFocusing;

    private float transformLerpParameterFactor;

    private bool isMoving;

    /// <summary>
    /// Time accumulated while the Grid reports no confrontation. LateUpdate waits until it reaches
    /// delayAfterBattleEnd.
    /// </summary>
    private float delayTimePased;

    /// <summary>
    /// When set, the yaw targets this transform alone instead of the spread of alive soldiers.
    /// </summary>
    private Transform focusPoint;

    private float maxAvailableOffsetRight;
    private float maxAvailableOffsetLeft;
    private float minAvailableOffset;

    public float FocusSpeed
    {
        get
        {
            return focusSpeed;
        }

        // Recomputes the cached easing factor, so a new speed applies at once, even in the middle
        // of focusing.
        set
        {
            focusSpeed = value;
            InitializeReadonlyFields();
        }
    }

    public bool IsEnabled
    {
        get
        {
            return isAutoFocusing;
        }
    }

    private Grid Grid
    {
        get
        {
            return Singleton<Grid>.Instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The width is read once here, so later resolution changes do not rescale the offsets.
        float screenToTargetWidthRatio = (float)Screen.width / TARGET_SCREEN_WIDTH;
        maxAvailableOffsetRight = MAX_SOLDIER_OFFSET_FROM_SCREEN_EDGE * screenToTargetWidthRatio;
        minAvailableOffset = MIN_SOLDIER_OFFSET_FROM_SCREEN_EDGE * screenToTargetWidthRatio;
    }

    private void LateUpdate()
    {
        if (!isAutoFocusing)
        {
            return;
        }

        // After a confrontation ends, auto-focus pauses until delayAfterBattleEnd seconds have
        // accumulated.
        if (!Grid.IsConfrontationInProgress && delayTimePased < delayAfterBattleEnd)
        {
            delayTimePased += Time.deltaTime;
            return;
        }

        // This must run before the empty check below, because it refreshes aliveSoldiersView
        // through CacheAliveSoldiers.
        ZoomStrategy zoomStrategy = GetCameraZoomStrategy();

        if (aliveSoldiersView == null || aliveSoldiersView.Count <= 0)
        {
            return;
        }

        // Adjust position
        if (zoomStrategy != ZoomStrategy.Static)
        {
            // For as long as a non-static strategy persists, this picks a fresh target every frame
            // and restarts the move from the current position. The camera therefore creeps in
            // small steps rather than running one long transition.
            ChangeTargetNormolizedPosition(zoomStrategy);
        }
        else
        {
            isMoving = false;
        }

        if (isMoving)
        {
            if (!Grid.IsConfrontationInProgress)
            {
                stepLerpParam = 0.5f;
            }

            // Example: a focusSpeed of 2 gives a factor of about 1.07. At 60 fps each frame then
            // covers roughly 1.8 percent of the way to the current target.
            if (changeNormPositionLerpParameter < 1)
            {
                MoveCamera();
            }
        }

        // Adjust rotation
        ChangeTargetCameraRotation();
        // Rotation runs every frame whatever the zoom strategy: it retargets, then slerps a small
        // fraction toward the new yaw.
        RotateCamera();
    }

    public void SetFocusPoint(Transform desiredFocusPoint)
    {
        this.focusPoint = desiredFocusPoint;
    }

    public void ResetFocusPoint()
    {
        this.focusPoint = null;
    }

    public void StartAutoFocusing()
    {
        Logger.Log("Camera auto-focusing has been started", "BATTLE");
        InitializeReadonlyFields();
        isAutoFocusing = true;
    }

    public void StopAutoFocusing()
    {
        Logger.Log("Camera auto-focusing has been stopped", "BATTLE");
        isMoving = false;
        isAutoFocusing = false;
    }

    /// <summary>
    /// Wraps the angle once into -180..180, so a Euler y of 350 becomes -10 before clamping. If min
    /// exceeds max, min is returned.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -180F)
        {
            angle += 360F;
        }

        if (angle > 180F)
        {
            angle -= 360F;
        }

        if (min > max)
        {
            return min;
        }

        return Mathf.Clamp(angle, min, max);
    }

    private void InitializeReadonlyFields()
    {
        transformLerpParameterFactor = GetTransformLerpParameterFactor();
    }

    private void MoveCamera()
    {
        if (adjustPosition)
        {
            // Mathf.Lerp clamps its parameter, so values past 1 simply hold the target.
            changeNormPositionLerpParameter += Time.deltaTime * transformLerpParameterFactor;

            var targetPosition = Mathf.Lerp(previousNormPosition, targetNormolizedPosition, changeNormPositionLerpParameter);
            normalizedPositionController.NormalizedPosition = targetPosition;
        }
    }

    private void RotateCamera()
    {
        if (adjustRotation)
        {
            // The 0.33 makes rotation ease about a third as fast as position for the same
            // focusSpeed.
            lerpRotationParameter += 0.33f * (Time.deltaTime * transformLerpParameterFactor);
            lerpRotationParameter = Mathf.Clamp(lerpRotationParameter, 0f, MAX_SLERP_PARAMETER);

            // The slerp starts from the current rotation, not a fixed start, so each frame closes
            // a fraction of the remaining gap.
            camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation, targetRotation, lerpRotationParameter);
        }
    }

    /// <summary>
    /// Sets stepLerpParam as a side effect. It returns Static when no soldiers have been cached. It
    /// returns ZoomOut when any soldier renderer is invisible or the nearest padded soldier is
    /// within minAvailableOffset of an edge, ZoomIn when that soldier is at least
    /// maxAvailableOffsetRight away, and Static in between.
    /// </summary>
    private ZoomStrategy GetCameraZoomStrategy()
    {
        CacheAliveSoldiers();

        if (aliveSoldiersView == null)
        {
            return ZoomStrategy.Static;
        }

        int screenXEdgeOffset = GetMinSoldierOffsetFromScreenXEdge();

        // Distance from the outer offset as a fraction of it. With a maximum of 40, an offset of
        // 10 gives 0.75, 40 gives 0 and 80 gives 1. Larger gaps exceed 1 and are clamped later by
        // Mathf.Lerp.
        stepLerpParam = System.Math.Abs(screenXEdgeOffset / maxAvailableOffsetRight - 1);

        foreach (var soldierView in aliveSoldiersView)
        {
            if (!soldierView.AnimatedSoldier.Avatar.SoldierRenderer.isVisible)
            {
                return ZoomStrategy.ZoomOut;
            }
        }

        if (screenXEdgeOffset <= minAvailableOffset)
        {
            return ZoomStrategy.ZoomOut;
        }
        else if (screenXEdgeOffset >= maxAvailableOffsetRight)
        {
            return ZoomStrategy.ZoomIn;
        }
        else
        {
            return ZoomStrategy.Static;
        }
    }

    private void ChangeTargetNormolizedPosition(ZoomStrategy zoomStrategy)
    {
        previousNormPosition = normalizedPositionController.NormalizedPosition;

        // ZoomOut lowers the normalized position and ZoomIn raises it. Static leaves a zero
        // offset.
        var zoomMuliplier = 0;
        if (zoomStrategy == ZoomStrategy.ZoomOut)
        {
            zoomMuliplier = -1;
        }
        else if (zoomStrategy == ZoomStrategy.ZoomIn)
        {
            zoomMuliplier = 1;
        }

        // The step grows with how far the soldiers are from the offset band. Example: steps of 0
        // and 0.2 with stepLerpParam 0.75 give 0.15, so zooming out from 0.5 targets 0.35, which
        // is then clamped to 0..1.
        var normPosOffset = zoomMuliplier * Mathf.Lerp(normPositionMinChangeStep, normPositionMaxChangeStep, stepLerpParam);
        targetNormolizedPosition = normalizedPositionController.NormalizedPosition + normPosOffset;
        targetNormolizedPosition = Mathf.Clamp01(targetNormolizedPosition);

        changeNormPositionLerpParameter = 0.0f;
        isMoving = true;
    }

    private void ChangeTargetCameraRotation()
    {
        targetRotation = GetTargetCameraRotation();
        lerpRotationParameter = 0f;
    }

    private void CacheAliveSoldiers()
    {
        var newAliveSoldiersView = Grid.GetAliveSoldiers();
        if (aliveSoldiersView == null)
        {
            if (newAliveSoldiersView.Count > 0)
            {
                aliveSoldiersView = newAliveSoldiersView;
                soldierBounds = aliveSoldiersView[0].AnimatedSoldier.Avatar.SoldierRenderer.bounds;
            }
        }
        else
        {
            int newAliveSoldiersViewCount = newAliveSoldiersView.Count;
            bool isSoldiersViewCountEqual = !(newAliveSoldiersViewCount == aliveSoldiersView.Count);

            if (!isSoldiersViewCountEqual)
            {
                Position[] previousAliveSoldiersPositions = new Position[aliveSoldiersView.Count];
                for (int i = 0; i < newAliveSoldiersViewCount; i++)
                {
                    previousAliveSoldiersPositions[i] = aliveSoldiersView[i].PositionOnGrid;
                }

                foreach (var position in previousAliveSoldiersPositions)
                {
                    bool isSoldierDestroyed = true;

                    foreach (var newSoldierView in newAliveSoldiersView)
                    {
						if (position == newSoldierView.PositionOnGrid)
                        {
                            isSoldierDestroyed = false;
                            break;
                        }
                    }

                    if (isSoldierDestroyed)
                    {
                        break;
                    }
                }
            }

            // The fresh list replaces the cached one, even when empty. soldierBounds is kept from
            // the first capture.
            aliveSoldiersView = newAliveSoldiersView;
        }
    }

	/// <summary>
	/// Returns the smaller of the left and right gaps in whole pixels. Example: on a 1024-wide
	/// screen, padded extremes at x 30 and 1000 give min(30, 24) = 24. A soldier past an edge
	/// yields a negative value.
	/// </summary>
	private int GetMinSoldierOffsetFromScreenXEdge()
    {
        UpdateScreenExtremeSoldiers();

        int xMin = (int)targetCamera.WorldToScreenPoint(mostLeftPosition).x;
        int xMax = (int)targetCamera.WorldToScreenPoint(mostRightPosition).x;

		return Mathf.Min(xMin, Screen.width - xMax);
    }

    /// <summary>
    /// Updates most right position and most left position of the alive soldiers on the screen.
    /// </summary>
    private void UpdateScreenExtremeSoldiers()
    {
        // Starting from the opposite screen edges lets the first soldier set both extremes. An
        // extreme that no soldier passes keeps its position from an earlier frame.
        int xMin = Screen.width;
        int xMax = 0;

        foreach (var soldierView in aliveSoldiersView)
        {
            var bodyTransform = soldierView.transform;
            var worldPos = bodyTransform.position;
            var tempScreenPoint = targetCamera.WorldToScreenPoint(worldPos);
            if (tempScreenPoint.x < xMin)
            {
                xMin = (int)tempScreenPoint.x;
                mostLeftPosition = worldPos;
            }

            if (tempScreenPoint.x > xMax)
            {
                xMax = (int)tempScreenPoint.x;
                mostRightPosition = worldPos;
            }
        }

        // Consider size of the edge soldiers (soldier positions are equal to their models)
        var soldierSizeOffset = soldierBounds.extents.magnitude;
        // The padding goes outward along the camera's right axis, so a soldier's body and not just
        // its pivot counts when measuring edge gaps.
        mostRightPosition += soldierSizeOffset * camRotationTransform.right;
        mostLeftPosition -= soldierSizeOffset * camRotationTransform.right;
    }

    private Quaternion GetTargetCameraRotation()
    {
        Quaternion currentRotation = camRotationTransform.rotation;
        float yRotationAngle = GetAngleToTurnCameraByY();
        // The yaw is applied around world Y by premultiplying, which leaves the camera's pitch in
        // place.
        Quaternion yawRotation = Quaternion.Euler(0, yRotationAngle, 0);
        Quaternion newRotation = yawRotation * currentRotation;

        // rotation blocking
        if (rotationBlocker)
        {
            newRotation = ClampRotation(newRotation);
        }

        return newRotation;
    }

    private Quaternion ClampRotation(Quaternion initialRotation)
    {
        // Euler y comes back in the range 0..360, which is why ClampAngle wraps it before
        // comparing with the blocker's limits.
        var resultingAngles = initialRotation.eulerAngles;
        float maxYAngle = rotationBlocker.MaxHorizontalAngle;
        float minYAngle = rotationBlocker.MinHorizontalAngle;

        float clampedYRotation = ClampAngle(resultingAngles.y, minYAngle, maxYAngle);
        var clampedResult = new Vector3(resultingAngles.x, clampedYRotation, resultingAngles.z);

        return Quaternion.Euler(clampedResult);
    }

    private float GetAngleToTurnCameraByY()
    {
        // The plane passes through the camera with its right axis as the normal, so the signed
        // distance is positive for points to the right.
        var plane = new Plane(camRotationTransform.right, camRotationTransform.position);

        float maxDistRatio = float.MinValue;
        float minDistRatio = float.MaxValue;

        // if focusPoint not null use it
        if (this.focusPoint != null)
        {
            var focusPointPos = this.focusPoint.position;
            float distanceToPoint = plane.GetDistanceToPoint(focusPointPos);

            float distToCenter = new Vector2(camRotationTransform.position.x - focusPointPos.x,
                camRotationTransform.position.z - focusPointPos.z).magnitude;

            // The lateral offset divided by the horizontal distance is the sine of the point's
            // horizontal angle from the view plane, and Asin below recovers that angle in radians.
            float ratio = distanceToPoint / distToCenter;

            // With a focus point, min and max coincide, so the formula below gives (1 + factor) /
            // 2 times that angle.
            maxDistRatio = minDistRatio = ratio;
        }
        else
        {
            foreach (var position in aliveSoldiersView)
            {
                var positionBounds = position.transform.position;
                float distanceToPoint = plane.GetDistanceToPoint(positionBounds);

                float distToCenter = new Vector2(camRotationTransform.position.x - positionBounds.x,
                    camRotationTransform.position.z - positionBounds.z).magnitude;

                float ratio = distanceToPoint / distToCenter;

                if (ratio > maxDistRatio)
                {
                    maxDistRatio = ratio;
                }

                if (ratio < minDistRatio)
                {
                    minDistRatio = ratio;
                }
            }
        }

        float maxRatio = Mathf.Asin(maxDistRatio);
        float minRatio = Mathf.Asin(minDistRatio);

        // Together with the next line this gives (minRatio + factor * maxRatio) / 2. Example:
        // angles of -0.2 and 0.4 radians with a factor of 1.3 give (-0.2 + 0.52) / 2 = 0.16 rad,
        // about 9.2 degrees to the right. A factor of 1 aims at the midpoint.
        float yRotationOffsetAngle = (rightScreenSideTargetAngleFactor * maxRatio - minRatio) / 2;

        float yRotationAngle = minRatio + yRotationOffsetAngle;

        return yRotationAngle * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Scales linearly with focusSpeed: 2 * 0.8 / 1.5 is about 1.07.
    /// </summary>
    private float GetTransformLerpParameterFactor()
    {
        return this.focusSpeed * REACH_TARGET_POSITION_TIME_COEFFICIENT / UPDATE_ROTATION_FREQUENCY_COEFFICIENT;
    }

    private enum ZoomStrategy
    {
        Static = 0,
        ZoomIn,
        ZoomOut
    }
}
