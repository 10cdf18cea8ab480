/*
 * Maps a set level to the item level it requires.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class EquipmentSetLevelConfig
    {
        public int Level { get; set; }

        public int RequiredItemsLevel { get; set; }
    }
}
