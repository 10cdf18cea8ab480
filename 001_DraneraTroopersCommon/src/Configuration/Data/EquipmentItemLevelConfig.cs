/*
 * Gives the cash price for upgrading an equipment item at one level.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentItemLevelConfig
    {
        public int Level { get; set; }

        public int UpgradePriceCash { get; set; }
    }
}
