/*
 * Hides the soldier's weapon. It tells the animation library to hide it, shrinks the weapon object
 * to 0.01 scale over 0.1 s and then calls InvokeNext. With no weapon object it waits 0.1 s in a
 * coroutine on the soldier instead, so the chain moves on in both cases.
 */
using System.Collections;
using UnityEngine;

public sealed class HideWeaponAction : AnimLibraryAction
{
    private const float TIME_TO_HIDE = 0.2f;

    private readonly Vector3 scale = new Vector3(0.01f, 0.01f, 0.01f);

    public HideWeaponAction(FightingAnimatedSoldier animatedSoldier) : base(animatedSoldier)
    {
    }

    protected override void OnExecute()
    {
        if (animatedSoldier.Avatar.WeaponObject != null)
        {
            AnimLibrary.HideWeapon();
            TweenScale tween = TweenScale.Begin(animatedSoldier.Avatar.WeaponObject.gameObject, 0.1f, scale);
            // Set replaces any handlers already on the tween, which TweenScale.Begin may reuse
            // from an earlier call on the same object.
            EventDelegate.Set(tween.onFinished, HideWeaponEnded);
        }
        else
        {
            animatedSoldier.StartCoroutine(WaitCoroutine(0.1f));
        }
    }

    protected override void OnBreak()
    {
    }

    private IEnumerator WaitCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        HideWeaponEnded();
    }

    private void HideWeaponEnded()
    {
        InvokeNext();
    }
}
