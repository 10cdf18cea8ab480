/*
 * A soldier's mission state: its id, current health and fighter index.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SoldierInMissionDTO
    {
        public int Id { get; set; }

        public int Health { get; set; }

        public int FighterIndex { get; set; }
    }
}
