/*
 * Pooled view of a reward chest. Setup takes the size and material from the chest's name and tier
 * and assigns that material to every renderer. It then restarts the start clip and plays a UI
 * sound. Tap plays the tap clip. Reset and Hide only switch the game object on or off, so a view
 * reused from the pool needs Setup again to replay its start clip.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Unity.Extension;
using UnityEngine;

public sealed class ChestView : CacheObject
{
    /// <summary>
    /// Clip names looked up in chestAnimation by Play.
    /// </summary>
    private const String FALL_ANIMATION_CLIP_NAME = "Chest_fall";
    private const String OPEN_ANIMATION_CLIP_NAME = "Chest_open";
    private const String START_ANIMATION_CLIP_NAME = "Chest_start";
    private const String TAP_ANIMATION_CLIP_NAME = "Chest_tap";

    [SerializeField]
    private Animation chestAnimation = null;

    [SerializeField]
    private Renderer[] chestRenderers = null;

    /// <summary>
    /// Read by WorkbenchController when laying out reward cards.
    /// </summary>
    public ChestSize Size
    {
        get;
        private set;
    }

    public void Setup(Chest chest)
    {
        Size = GetChestSize(chest.Name);
        IResourceHelper helper = new ResourcesHelper(false, false);
        Material material = helper.LoadMaterial(GetMaterialPath(chest.Tier, chest.Name));

        foreach (Renderer renderer in chestRenderers)
        {
            // sharedMaterial sets the material asset itself on each renderer instead of creating a
            // per-renderer instance.
            renderer.sharedMaterial = material;
        }
        
        // Stop first so a view taken back from the pool starts from the start clip instead of
        // continuing whatever it played last.
        chestAnimation.Stop();
        chestAnimation.Play(START_ANIMATION_CLIP_NAME);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestFallOpen);
    }

    public void Tap()
    {
        chestAnimation.Play(TAP_ANIMATION_CLIP_NAME);
    }

    public void Open()
    {
    }

    public void Reset()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Four special names pick a material by name and all others by tier; for example
    /// ChestName.Clan formats to "MilitaryBase/Environment/ChestMaterials/WoodBoxClan".
    /// </summary>
    private string GetMaterialPath(ChestTier tier, ChestName name)
    {
        if (name == ChestName.ClanMembership || name == ChestName.Clan ||  name == ChestName.GoldenEvent || name == ChestName.LimitedPromotion)
        {
            return string.Format("MilitaryBase/Environment/ChestMaterials/WoodBox{0}", name);

        }
        return string.Format("MilitaryBase/Environment/ChestMaterials/WoodBox{0}",  tier);
    }

    /// <summary>
    /// Names not listed fall to the default and get Medium, the same as the five listed medium
    /// names.
    /// </summary>
    private ChestSize GetChestSize(ChestName name)
    {
        switch (name)
        {
            case ChestName.ClanMembership:
            case ChestName.SocialNetwork:
            case ChestName.Clan:
            case ChestName.GoldenEvent:
            case ChestName.LimitedPromotion:
                return ChestSize.Medium;
            case ChestName.SocialNetworkPaf:
                return ChestSize.Small;
            case ChestName.Librarian:
                return ChestSize.Large;
            default:
                return ChestSize.Medium;
        }
    }

    public enum ChestSize
    {
        Small,
        Medium,
        Large
    }
}
