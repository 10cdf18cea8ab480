/*
 * Extension methods that turn a consumable item name into its icon sprite name and its localized
 * display name. The energy-increase text is filled in from a game config provider that is created
 * on first use and then shared.
 */
using Dranera.Troopers.Common;
using System;

public static class ConsumableUtils
{
    const string SPRITE_NAME_PREFIX = "Icon";

    private static GameConfigProvider config;

    /// <summary>
    /// Created on the first read and reused by every later call.
    /// </summary>
    private static GameConfigProvider Config
    {
        get
        {
            if (config == null)
            {
                config = new GameConfigProvider();
            }

            return config;
        }
    }

    public static string GetSpriteName(this ConsumableItemName itemName)
    {
        // The enum value formats as its member name, so Heal yields IconHeal.
        return string.Format("{0}{1}", SPRITE_NAME_PREFIX, itemName);
    }

    public static string GetLocalizedName(this ConsumableItemName consumableItemName)
    {
        // The translation key is the enum member's name. For EnergyIncrease the translation is a
        // format string whose {0} receives the configured increase amount.
        var translation = Loc.GetTranslation("Consumables", consumableItemName.ToString());

        switch (consumableItemName)
        {
            case ConsumableItemName.EnergyIncrease:
                var increaseEnergyAmount = Config.ConsumableConfiguration.EnergyIncreaseAmount;
                return string.Format(translation, increaseEnergyAmount);
            case ConsumableItemName.EnergyRefill:
            case ConsumableItemName.Heal:
            case ConsumableItemName.Revive:
            case ConsumableItemName.AirStrike:
            case ConsumableItemName.MelterBag:
            case ConsumableItemName.BearVest:
            case ConsumableItemName.Acidosis:
            case ConsumableItemName.HalfOfVodka:
                return translation;
            // Names without a case here throw, so a new enum member needs its own case.
            default:
                throw new ArgumentOutOfRangeException("consumableItemName", consumableItemName, null);
        }
    }
}
