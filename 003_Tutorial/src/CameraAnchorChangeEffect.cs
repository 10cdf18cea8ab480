/*
 * Runs the camera effects for an anchor change, each of which raises Finished once it is done. The
 * base class finishes at once or after a delay. The fade subclass runs an iTween camera fade, and
 * the field-of-view subclass sets or tweens the camera's field of view. Callers subscribe to
 * Finished before calling Play, because some paths raise it synchronously inside Play. The
 * animated subclasses raise Finished from a coroutine that waits the same duration as the tween,
 * not from a tween callback.
 */
using System;
using UnityEngine;

public class CameraAnchorChangeEffect
{
    /// <summary>
    /// Raised through OnFinished; with no subscribers nothing happens.
    /// </summary>
    public event Action Finished;

    public CameraAnchorChangeEffect(CameraAnchorChangeEffectType type)
    {
        Type = type;
    }

    public CameraAnchorChangeEffectType Type { get; private set; }

    /// <summary>
    /// With no duration the base effect has nothing to play, so Finished is raised synchronously
    /// before Play returns.
    /// </summary>
    public virtual void Play()
    {
        OnFinished();
    }

    /// <summary>
    /// Defers Finished by duration seconds through ExecuteDelayed.
    /// </summary>
    public virtual void Play(float duration)
    {
        Dranera.Unity.FunctionalityAction.ExecuteDelayed(OnFinished, duration);
    }

    protected void OnFinished()
    {
        // Reading the delegate once into a local means the null check and the call use the same
        // value even if a handler unsubscribes in between.
        var e = Finished;
        if (e != null) {
            e();
        }
    }
}

public sealed class CameraAnchorChangeFadeEffect : CameraAnchorChangeEffect
{
    private readonly Camera cam;
    private readonly float duration;

    private Texture2D fadeTexture;

    public CameraAnchorChangeFadeEffect(Camera cam, float duration, bool isFadeIn)
        : base(isFadeIn? CameraAnchorChangeEffectType.FadeIn : CameraAnchorChangeEffectType.FadeOut)
    {
        this.cam = cam;
        this.duration = duration;
    }

    /// <summary>
    /// Loads the fade texture on first use and caches it in the field for later fades by this
    /// instance.
    /// </summary>
    private Texture2D FadeTexture
    {
        get
        {
            if (fadeTexture == null) {
                IResourceHelper hlp = new ResourcesHelper();
                fadeTexture = (Texture2D)hlp.LoadTexture("UI/FadeTexture.png");
            }

            return fadeTexture;
        }
    }

    /// <summary>
    /// Uses the duration given to the constructor; the overload below ignores that value and uses
    /// its argument.
    /// </summary>
    public override void Play()
    {
        StartFade(duration);
    }

    public override void Play(float duration)
    {
        StartFade(duration);
    }

    /// <summary>
    /// Starts the tween and, alongside it, a coroutine that raises Finished after the same
    /// duration, so listeners are told when the fade should be complete.
    /// </summary>
    private void StartFade(float duration)
    {
        var parameters = GetTweenHash(duration);
        var fadeEffect = new FadeCameraEffect(parameters);
        fadeEffect.Launch();

        CoroutineUtils.StartCoroutine(InvokeOnFinishedDelayed(duration));
    }

    private System.Collections.IEnumerator InvokeOnFinishedDelayed(float delay)
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        OnFinished();
    }

    private System.Collections.Hashtable GetTweenHash(float duration)
    {
        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash.Add("easetype", iTween.EaseType.easeInOutExpo);
        hash.Add("target", cam);
        hash.Add("time", duration);
        hash.Add("texture", FadeTexture);
        // The iTween camera-fade amount: 0 fades the overlay to transparent for a fade-in, 1 to
        // opaque for a fade-out.
        hash.Add("amount", (Type == CameraAnchorChangeEffectType.FadeIn) ? 0 : 1);

        return hash;
    }
}

public sealed class CameraAnchorChangeTweenFovEffect : CameraAnchorChangeEffect
{
    private readonly Camera cam;
    private readonly float duration;
    private readonly float toFov;

    public CameraAnchorChangeTweenFovEffect(Camera cam, float duration, float toFov) : base(CameraAnchorChangeEffectType.TweenFov)
    {
        this.cam = cam;
        this.duration = duration;
        this.toFov = toFov;
    }

    public override void Play()
    {
        // A duration of about zero sets the field of view directly and raises Finished
        // synchronously; any other duration tweens it and raises Finished after that many seconds.
        // For example, Play(0f) from an instant anchor change ends inside the call.
        if (Mathf.Approximately(duration, 0)) {
            SetFovInstantly();
        } else {
            SetFovAnimated(duration);
        }
    }

    public override void Play(float duration)
    {
        if (Mathf.Approximately(duration, 0)) {
            SetFovInstantly();
        } else {
            SetFovAnimated(duration);
        }
    }

    private void SetFovAnimated(float duration)
    {
        var parameters = GetTweenHash(duration);
        var smothFOVEffect = new SmothFOVCameraEffect(parameters);
        smothFOVEffect.Launch();
        CoroutineUtils.StartCoroutine(InvokeOnFinishedDelayed(duration));
    }

    private void SetFovInstantly()
    {
        cam.fieldOfView = toFov;
        OnFinished();
    }

    private System.Collections.IEnumerator InvokeOnFinishedDelayed(float delay)
    {
        yield return new UnityEngine.WaitForSeconds(delay);
        OnFinished();
    }

    private System.Collections.Hashtable GetTweenHash(float duration)
    {
        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash.Add("target", cam);
        // The tween starts from the camera's field of view at the moment Play is called, not at
        // construction.
        hash.Add("from", cam.fieldOfView);
        hash.Add("to", toFov);
        hash.Add("time", duration);
        hash.Add("easetype", iTween.EaseType.easeInOutExpo);

        return hash;
    }
}
