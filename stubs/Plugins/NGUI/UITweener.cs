// Stand-in for NGUI: UITweener, the base of tweens that run over frames and then fire onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween: after its delay it moves its factor from 0 to 1 over its duration, frame by frame on unscaled
/// time (a paused game does not stop the UI), and sets its value there; at the end it disables itself and
/// runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
    }

    public Method method = Method.Linear;

    public float delay;

    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mDelayLeft;
    private float mFactor;

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>Sets the tweened value for the factor (0 at the start, 1 at the end).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>The tween of type T on the object (added if missing), set to run from its start over the duration.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.enabled = true;
        return comp;
    }

    /// <summary>A tween begun with no duration takes its end value at once, without running.</summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            OnUpdate(1f, true);
            enabled = false;
        }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected virtual void Update()
    {
        float delta = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
            delta = 0f;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += duration > 0f ? delta / duration : 1f;
        if (mFactor >= 1f)
        {
            mFactor = 1f;
            OnUpdate(1f, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }
}
