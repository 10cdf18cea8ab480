/*
 * Flies one target object in two tween legs. It goes first to a randomized intermediate point near
 * the start, then on to the destination, and then raises Completed. Play must come first: it
 * stores settings, destination and speedFactor, and places and scales the target. iTween calls
 * OnAppearingComplete by name on this game object when the first move ends, which starts the
 * dismiss leg. The end of that move calls OnDismissComplete, which raises Completed with this
 * instance so the owner can unsubscribe and recycle it. Moves are driven by speed and scales by a
 * time computed from the same distance, so both tweens of a leg finish together.
 */
using System;
using System.Collections;

using Dranera.Utils.Unity.Editor;

using UnityEngine;

public sealed class CollectFx : MonoBehaviour
{
    [SerializeField]
    private GameObject target;

    private CollectFxSettings fxSettings;
    private Vector3 to;
    private Vector3 intermediatePoint;

    private float speedFactor = 1f;

    public event Action<CollectFx> Completed;

    public void Play(Vector3 from, Vector3 to, CollectFxSettings settings, float normalizedDuration = 1f)
    {
        // For example, normalizedDuration 0.5 gives speedFactor 2, so both legs move twice as
        // fast.
        speedFactor = 1f / normalizedDuration;
        fxSettings = settings;
        this.to = to;

        // This must be set before StartAppearingTween, because both tween tables read
        // intermediatePoint.
        intermediatePoint = GetIntermediatePoint(from);
        target.transform.localScale = Vector3.one * settings.InitialScale;
        target.transform.position = from;

        StartAppearingTween(from, settings, normalizedDuration);
    }

    private Vector3 GetIntermediatePoint(Vector3 from)
    {
        Vector2 intermediatePointCenter = GetIntermediatePointCenter(from);
        return GetRandomPointInCircle(intermediatePointCenter, from);
    }

    private Vector2 GetIntermediatePointCenter(Vector3 from)
    {
        var from2DCenter = UICamerasQueue.OverlayCamera.WorldToScreenPoint(from);

        var xPosition = from.x;
        var yPosition = from.y;

        // The offset points toward the screen centre. A start at screen x 900 on a 1280-wide
        // screen is right of 640, so xSign is -1 and the detour bends left. The screen position
        // decides only the sign; the offset itself is added in world units.
        var xSign = from2DCenter.x > Screen.width / 2f ? -1 : 1;
        var ySign = from2DCenter.y > Screen.height / 2f ? -1 : 1;

        xPosition += fxSettings.IntermediatePointXOffset * xSign;
        yPosition += fxSettings.IntermediatePointYOffset * ySign;

        return new Vector2(xPosition, yPosition);
    }

    private Vector3 GetRandomPointInCircle(Vector2 circleCenter, Vector3 from)
    {
        // x and y are drawn independently within plus or minus the radius, so the point lies in a
        // square of side 2×radius. z keeps the start depth.
        var x = UnityEngine.Random.Range(
            circleCenter.x - fxSettings.IntermediatePointDispersionRadius,
            circleCenter.x + fxSettings.IntermediatePointDispersionRadius);
        var y = UnityEngine.Random.Range(
            circleCenter.y - fxSettings.IntermediatePointDispersionRadius,
            circleCenter.y + fxSettings.IntermediatePointDispersionRadius);

        return new Vector3(x, y, from.z);
    }

    private void StartAppearingTween(Vector3 from, CollectFxSettings settings, float normalizedDuration)
    {
        var appearingPositionTweenHash = GetAppearingPositionTweenHash(settings);
        var appearingScaleTweenHash = GetAppearingScaleTweenHash(from, settings, normalizedDuration);

        iTween.ScaleTo(target, appearingScaleTweenHash);
        iTween.MoveTo(target, appearingPositionTweenHash);
    }

    private Hashtable GetAppearingScaleTweenHash(Vector3 from, CollectFxSettings settings,
        float normalizedDuration)
    {
        var appearingDistance = Math.Abs(Vector3.Distance(from, intermediatePoint));
        // This matches the move's speed of speedFactor×speed, because distance / (speed /
        // normalizedDuration) = normalizedDuration × distance / speed. Distance 0.6 at speed 1 and
        // duration 1 gives 0.6 s.
        var animationTime = normalizedDuration * (appearingDistance / fxSettings.CollectAnimationSpeed);

        var appearingScaleTweenHash = new Hashtable()
        {
            { "easetype", settings.CollectEaseType },
            { "scale", Vector3.one * settings.IntermediateScale },
            { "time", animationTime }
        };
        return appearingScaleTweenHash;
    }

    private Hashtable GetAppearingPositionTweenHash(CollectFxSettings settings)
    {
        var appearingPositionTweenHash = new Hashtable()
        {
            { "easetype", settings.CollectEaseType },
            { "position", intermediatePoint },
            { "speed", speedFactor * fxSettings.CollectAnimationSpeed },
            { "oncompletetarget", gameObject },
            { "oncomplete", "OnAppearingComplete" }
        };
        return appearingPositionTweenHash;
    }

    private void OnAppearingComplete()
    {
        StartDismissTween();
    }

    private void StartDismissTween()
    {
        var dismissingDistance = Math.Abs(Vector3.Distance(intermediatePoint, to));
        // This is the same time rule as the first leg. Distance 3 at
        // SendingInStorageAnimationSpeed 3 and speedFactor 1 gives 1 s, which keeps the shrink in
        // step with the move.
        var animationTime = dismissingDistance
            / (fxSettings.SendingInStorageAnimationSpeed * speedFactor);

        var dismissPositionTweenHash = GetDismissPositionTweenHash();
        var dismissScaleTweenHash = GetDismissScaleTweenHash(animationTime);

        iTween.ScaleTo(target, dismissScaleTweenHash);
        iTween.MoveTo(target, dismissPositionTweenHash);
    }

    private Hashtable GetDismissScaleTweenHash(float animationTime)
    {
        var dismissScaleTweenHash = new Hashtable()
        {
            { "easetype", fxSettings.SendingInStorageEaseType },
            { "scale", Vector3.one * fxSettings.FinalScale },
            { "time", animationTime },
            { "delay", fxSettings.Delay }
        };
        return dismissScaleTweenHash;
    }

    private Hashtable GetDismissPositionTweenHash()
    {
        var dismissPositionTweenHash = new Hashtable()
        {
            { "easetype", fxSettings.SendingInStorageEaseType },
            { "position", to },
            { "speed", speedFactor * fxSettings.SendingInStorageAnimationSpeed },
            { "delay", fxSettings.Delay },
            { "oncompletetarget", gameObject },
            { "oncomplete", "OnDismissComplete" }
        };
        return dismissPositionTweenHash;
    }

    private void OnDismissComplete()
    {
        OnComplete();
    }

    private void OnComplete()
    {
        // Copying to a local keeps the null check and the call on the same delegate.
        var handler = Completed;
        if (handler != null)
            handler(this);
    }
}
