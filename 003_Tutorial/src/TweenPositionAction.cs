/*
 * Moves the target to the given local position over Time with the chosen easing, then calls
 * InvokeNext when the tween finishes.
 */
using UnityEngine;

public sealed class TweenPositionAction : TweenActionBase
{
    private readonly Vector3 localPosition;

    public TweenPositionAction(GameObject target, float time, Vector3 localPosition, UITweener.Method easing = UITweener.Method.Linear) : base(target, time, easing)
    {
        this.localPosition = localPosition;
    }

    protected override void OnExecute()
    {
        var action = TweenPosition.Begin(this.Target, this.Time, this.localPosition);
        action.method = this.Easing;
        // Set replaces earlier onFinished callbacks on the reused tweener, so only this action is
        // advanced.
        EventDelegate.Set(action.onFinished, InvokeNext);
    }

    protected override void OnBreak()
    {
    }
}
