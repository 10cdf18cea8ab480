/*
 * Base exploration result with a success flag; BattlePointExplorationOutcomeDTO adds battle
 * details.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class ExplorationOutcomeDTO
    {
        public bool IsSuccess { get; set; }
    }
}
