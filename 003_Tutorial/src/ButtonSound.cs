/*
 * Plays mouseDownSound when OnPress reports a press and mouseUpSound on release, through the
 * shared AudioController; a sound set to None leaves that phase silent.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public AudioKeys.UISfx mouseDownSound;
    public AudioKeys.UISfx mouseUpSound;

    protected void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (mouseDownSound != AudioKeys.UISfx.None)
            {
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(mouseDownSound);
            }
        }
        else
        {
            if (mouseUpSound != AudioKeys.UISfx.None)
            {
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(mouseUpSound);
            }
        }
    }
}
