using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;
using CommonRarityUtils = Dranera.Troopers.Common.Utils.RarityUtils;

/// <summary>
/// The client's rarity helpers: the shared library's, which the client's files use without its
/// namespace, and the colours that cards, frames and shop items take from their rarity.
/// </summary>
public static class RarityUtils
{
    private const float DarkFactor = 0.5f;
    private const float ShopDarkFactor = 0.6f;
    private const float ShopHolderFactor = 0.35f;
    private const float ShopGlowWhiteness = 0.4f;

    public static IEnumerable<Rarity> GetAll()
    {
        return CommonRarityUtils.GetAll();
    }

    public static bool IsHigherOrEqualTo(this Rarity rarity, Rarity other)
    {
        return rarity >= other;
    }

    /// <summary>
    /// Orders rarities from the lowest to the highest.
    /// </summary>
    public static int CompareRarities(this Rarity rarity, Rarity other)
    {
        return rarity.CompareTo(other);
    }

    public static Color GetColor(this Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.Uncommon:
                return new Color(0.36f, 0.78f, 0.29f, 1f);
            case Rarity.Rare:
                return new Color(0.24f, 0.55f, 0.95f, 1f);
            case Rarity.Epic:
                return new Color(0.66f, 0.35f, 0.9f, 1f);
            case Rarity.Legendary:
                return new Color(1f, 0.64f, 0.14f, 1f);
            default:
                return Constants.Colors.Inventory.RarityCommon;
        }
    }

    /// <summary>
    /// The rarity's colour moved towards its own grey by the given part (0 keeps it, 1 makes it grey).
    /// </summary>
    public static Color GetDesaturatedColor(Rarity rarity, float desaturation)
    {
        Color color = GetColor(rarity);
        float grey = 0.299f * color.r + 0.587f * color.g + 0.114f * color.b;
        return new Color(
            color.r + (grey - color.r) * desaturation,
            color.g + (grey - color.g) * desaturation,
            color.b + (grey - color.b) * desaturation,
            color.a);
    }

    public static Color GetInventoryColorDark(Rarity rarity)
    {
        return rarity == Rarity.Common ? Constants.Colors.Inventory.RarityCommonDark : Scale(GetColor(rarity), DarkFactor);
    }

    public static Color GetShopColorDark(Rarity rarity)
    {
        return Scale(GetColor(rarity), ShopDarkFactor);
    }

    public static Color GetShopGlowColor(Rarity rarity)
    {
        Color color = GetColor(rarity);
        return new Color(
            color.r + (1f - color.r) * ShopGlowWhiteness,
            color.g + (1f - color.g) * ShopGlowWhiteness,
            color.b + (1f - color.b) * ShopGlowWhiteness,
            color.a);
    }

    public static Color GetShopHolderColor(Rarity rarity)
    {
        return Scale(GetColor(rarity), ShopHolderFactor);
    }

    private static Color Scale(Color color, float factor)
    {
        return new Color(color.r * factor, color.g * factor, color.b * factor, color.a);
    }
}
