/*
 * The player's energy amount together with a duration-and-start timer.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class EnergyDTO
    {
        public int Amount { get; set; }

        public SimpleTimerDTO Timer { get; set; }
    }
}
