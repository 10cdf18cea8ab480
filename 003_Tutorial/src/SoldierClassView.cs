/*
 * Fills an icon sprite and a label from one SoldierClass, taking the sprite name and localized
 * text from shared soldier utilities.
 */
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Shows a soldier's class: its icon and name.
/// </summary>
public sealed class SoldierClassView : MonoBehaviour
{
    [Tooltip("Sprite visualizing the soldier's class.")]
    [SerializeField]
    private UISprite classIcon;

    [Tooltip("Label showing the name of the soldier's class.")]
    [SerializeField]
    private UILabel classNameLabel;

    /// <summary>
    /// Each call overwrites both the icon and the label, so the view can be reused for another
    /// class.
    /// </summary>
    public void Show(SoldierClass soldierClass)
    {
        classIcon.TrySetSpritePicture(SoldierUtils.GetSpriteName(soldierClass), true);
        classNameLabel.text = SoldierLocUtils.GetLocalizedName(soldierClass);
    }
}
