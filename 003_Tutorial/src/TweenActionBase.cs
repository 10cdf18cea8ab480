/*
 * Base for ExecutingAction steps that run an NGUI tween. It holds the target, duration and easing
 * that subclasses pass to their tween's Begin call.
 */
using Dranera.Unity;
using UnityEngine;

public abstract class TweenActionBase : ExecutingAction
{
    protected TweenActionBase(GameObject target, float time, UITweener.Method easing = UITweener.Method.Linear)
    {
        this.Target = target;
        this.Time = time;
        this.Easing = easing;
    }

    protected GameObject Target { get; private set; }

    protected float Time { get; private set; }

    protected UITweener.Method Easing { get; private set; }
}
