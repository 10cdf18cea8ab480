/*
 * Makes the soldier's weapon appear. It snaps the weapon to 0.01 scale, tweens it to full size
 * over 0.1 s and then calls InvokeNext. With no weapon object it waits 0.1 s in a coroutine on the
 * soldier, so the following action still runs after the same delay.
 */
using System.Collections;
using UnityEngine;

public sealed class RevealWeaponAction : AnimLibraryAction
{
    private const float TIME_TO_SHOW = 0.2f;

    private readonly Vector3 initialScale = new Vector3(0.01f, 0.01f, 0.01f);
    private readonly Vector3 scale = new Vector3(1f, 1f, 1f);

    public RevealWeaponAction(FightingAnimatedSoldier animatedSoldier) : base(animatedSoldier)
    {
    }

    protected override void OnExecute()
    {
        if (animatedSoldier.Avatar.WeaponObject != null)
        {
            // Snapping to the small scale first makes the tween always grow from near zero, even
            // if the weapon was already full size.
            animatedSoldier.Avatar.WeaponObject.localScale = initialScale;
            TweenScale tween = TweenScale.Begin(animatedSoldier.Avatar.WeaponObject.gameObject, 0.1f, scale);
            EventDelegate.Set(tween.onFinished, RevealWeaponEnded);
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
        RevealWeaponEnded();
    }

    /// <summary>
    /// Called by the tween's finish handler or by the coroutine, whichever path OnExecute took.
    /// </summary>
    private void RevealWeaponEnded()
    {
        InvokeNext();
    }
}
