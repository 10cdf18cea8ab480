/*
 * Rotates the target to the given local rotation over Time with the chosen easing, then calls
 * InvokeNext when the tween finishes.
 */
using UnityEngine;

public sealed class TweenRotationAction : TweenActionBase
{
    private readonly Quaternion localRotation;

    public TweenRotationAction(GameObject target, float time, Quaternion locatlRotation, UITweener.Method easing = UITweener.Method.Linear) : base(target, time, easing)
    {
        this.localRotation = locatlRotation;
    }

    protected override void OnExecute()
    {
        var action = TweenRotation.Begin(this.Target, this.Time, this.localRotation);
        action.method = this.Easing;
        // Set replaces earlier onFinished callbacks on the reused tweener, so only this action is
        // advanced.
        EventDelegate.Set(action.onFinished, InvokeNext);
    }

    protected override void OnBreak()
    {
    }
}
