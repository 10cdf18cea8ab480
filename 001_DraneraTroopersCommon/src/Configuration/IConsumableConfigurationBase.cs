/*
 * Consumable settings: a fixed energy increase and revive health percent, a per-item limit, and
 * air strike values looked up by player level.
 */
namespace Dranera.Troopers.Common.Configuration
{
    public interface IConsumableConfigurationBase
    {
        int EnergyIncreaseAmount { get; }

        double ReviveMaxHealthPercent { get; }

        int GetItemLimit(ConsumableItemName itemName);

        double GetAirStrikeAttackFactor(int playerLevel);

        int GetAirStrikeDamageArea(int playerLevel);
    }
}
