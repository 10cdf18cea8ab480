/*
 * Lets callers attach field-of-view and fade effects to camera anchor change parameters. Each Add
 * method builds the effect objects and registers them through the base AddEffect, which keeps one
 * effect per type.
 */
using Dranera.Utils.Unity.Coroutines;
using UnityEngine;

public sealed class CameraAnchorChangeMutableParams : CameraAnchorChangeParams
{

    private const float CAM_DEFAULT_FADE_TIME = 0.2f;
    private const float CAM_FOV_TWEEN_TIME = 0.4f;

    public CameraAnchorChangeMutableParams(PivotInfo target, Vector3 lookTarget, bool isAnimated)
        : base(target, lookTarget, isAnimated)
    {

    }

    public CameraAnchorChangeMutableParams(PivotInfo target, bool isAnimated)
        : base(target, isAnimated)
    {

    }

    public void AddFovChangeEffect(Camera cam, float toFov)
    {
        // Non-animated changes get a zero tween time, so the FOV jumps at once; animated ones
        // tween over 0.4 seconds.
        float changeTime = IsAnimatedAnchorChange ? CAM_FOV_TWEEN_TIME : 0.0f;
        CameraAnchorChangeTweenFovEffect fovEffect = new CameraAnchorChangeTweenFovEffect(cam, changeTime, toFov);
        AddEffect(fovEffect);
    }

    public void AddFadeEffect(Camera cam)
    {
        // Fade out and fade in each last 0.2 seconds, whether or not the change is animated.
        CameraAnchorChangeFadeEffect fadeOut = new CameraAnchorChangeFadeEffect(cam, CAM_DEFAULT_FADE_TIME, true);
        CameraAnchorChangeFadeEffect fadeIn = new CameraAnchorChangeFadeEffect(cam, CAM_DEFAULT_FADE_TIME, false);
        AddEffect(fadeOut);
        AddEffect(fadeIn);
    }
}
