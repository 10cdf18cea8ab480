/*
 * One offer instance, its configuration id, and a timer for its visibility.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class OfferDTO
    {
        public string Id { get; set; }

        public string ConfigurationId { get; set; }

        public SimpleTimerDTO VisibilityTimer { get; set; }
    }
}
