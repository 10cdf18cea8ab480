/*
 * A campaign paired with a timer, used for event and raid campaigns.
 */
using Dranera.Troopers.Common;

namespace Dranera.Troopers.Communication.DataTransferObjects
{
    public class SpecialCampaignDTO
    {
        public SimpleTimerDTO Timer { get; set; }

        public CampaignDTO Campaign { get; set; }
    }
}
