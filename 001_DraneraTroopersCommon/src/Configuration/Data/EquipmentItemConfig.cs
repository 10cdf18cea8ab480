/*
 * Links an equipment item name to its set and its item class.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentItemConfig
    {
        public EquipmentItemName ItemName { get; set; }

        public EquipmentSetName SetName { get; set; }

        public EquipmentItemClass ItemClass { get; set; }
    }
}
