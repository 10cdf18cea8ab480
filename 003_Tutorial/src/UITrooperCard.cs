using System;
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;
using Dranera.Utils.Unity;

/// <summary>
/// Avatar, class and rarity colouring for a single soldier.
/// </summary>
public sealed class UITrooperCard : MonoBehaviour
{
    /// <summary>
    /// Blend amount passed when desaturated rarity colours are chosen.
    /// </summary>
    private const float DesaturatedBackgroungColorsLerpValue = 0.55f;

    /// <summary>Trooper avatar image.</summary>
    [Tooltip("Sprite trooper's avatar picture.")]
    [SerializeField]
    private UISprite trooperAvatarPicture;

    /// <summary>Sprites to assign the rarity color.</summary>
    [Tooltip("Sprites for coloring with trooper's rarity color.")]
    [SerializeField]
    private UISprite[] raritySprites;

    /// <summary>Class of trooper.</summary>
    [OptionalProperty]
    [SerializeField]
    [Tooltip("Soldier class view.")]
    private SoldierClassView soldierClassView;

    /// <summary>Animate on use.</summary>
    [OptionalProperty]
    [SerializeField]
    [Tooltip("Object responsible for playing animation of soldier avatar change.")]
    private UIControlAnimation avatarAnimation;

    [Tooltip("If set to true desaturated colors will be used.")]
    [SerializeField]
    private bool useDesaturatedBackgroungColors;

    /// <summary>Method to show the trooper card.</summary>
    /// <param name="soldier">Signature.</param>
    /// <param name="animate">Change status.</param>
    public void Show(SoldierSignature soldier, bool animate = false)
    {
        SetupSoldierClassInfo(soldier.Class);
        SetBackgroundColor(soldier.Rarity);
        SetTrooperAvatarPicture(soldier, animate);
    }

    /// <summary>
    /// Setting info about trooper in his card.
    /// </summary>
    /// <param name="soldierClass">Class of trooper.</param>
    private void SetupSoldierClassInfo(SoldierClass soldierClass)
    {
        if (soldierClassView)
        {
            soldierClassView.Show(soldierClass);
        }
    }

    /// <summary>
    /// Method to show in card image of trooper. 
    /// </summary>
    /// <param name="soldierSignature">Signature.</param>
    /// <param name="animate">Animating.</param>
    private void SetTrooperAvatarPicture(SoldierSignature soldierSignature, bool animate)
    {
        var pictureName = SoldierUtils.GetTrooperAvatarSpriteName(soldierSignature);
        trooperAvatarPicture.TrySetSpritePicture(pictureName, false);
        // Animation plays only when both requested and present; the picture changes either way.
        if (avatarAnimation && animate)
        {
            avatarAnimation.Play();
        }
    }

    /// <summary>
    /// Method to color the background by rarity.
    /// </summary>
    /// <param name="soldierRarity">Rarity of trooper.</param>
    private void SetBackgroundColor(Rarity soldierRarity)
    {
        var color = useDesaturatedBackgroungColors
            ? RarityUtils.GetDesaturatedColor(soldierRarity, DesaturatedBackgroungColorsLerpValue)
            : RarityUtils.GetColor(soldierRarity);

        foreach (var raritySprite in raritySprites)
        {
            // Only the colour changes; each sprite keeps its own alpha.
            raritySprite.SetColorAndSaveAlpha(color);
        }
    }
}
