/*
 * Wraps the player's soldiers as the Army part of PlayerDTO.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ArmyDTO
    {
        public IEnumerable<SoldierDTO> Soldiers { get; set; }
    }
}
