/*
 * A mission's id with flags for completion and full discovery.
 */
namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class MissionDTO
    {
        public string Id { get; set; }

        public bool IsCompleted { get; set; }

        public bool IsFullyDiscovered { get; set; }
    }
}
