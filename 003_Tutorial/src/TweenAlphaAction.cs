/*
 * Fades the target to the given alpha over Time with the chosen easing, then calls InvokeNext when
 * the tween finishes.
 */
using UnityEngine;

public sealed class TweenAlphaAction : TweenActionBase
{
    private readonly float alpha;

    public TweenAlphaAction(GameObject target, float time, float alpha, UITweener.Method easing = UITweener.Method.Linear) : base(target, time, easing)
    {
        this.alpha = alpha;
    }

    protected override void OnExecute()
    {
        var action = TweenAlpha.Begin(this.Target, this.Time, this.alpha);
        action.method = this.Easing;
        // Set replaces earlier onFinished callbacks on the reused tweener, so only this action is
        // advanced.
        EventDelegate.Set(action.onFinished, InvokeNext);
    }

    protected override void OnBreak()
    {
    }
}
