/*
 * Just the player's cash and gold, the two currencies PlayerDTO also holds.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class PlayerResourcesDTO
    {
        public int Cash { get; set; }

        public int Gold { get; set; }
    }
}
