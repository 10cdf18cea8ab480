/*
 * One enemy in a battle wave: its data, current health and fighter index.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class EnemyInBattleWaveDTO
    {
        public EnemySoldierData Enemy { get; set; }

        public int Health { get; set; }

        public int FighterIndex { get; set; }
    }
}
