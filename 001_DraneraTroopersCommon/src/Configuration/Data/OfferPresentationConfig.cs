/*
 * Presentation settings for an offer, linked by ConfigId: notification flag, product picture,
 * background color and draft card view.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class OfferPresentationConfig
    {
        public string ConfigId { get; set; }

        public bool RequireNotification { get; set; }

        public string ProductPicture { get; set; }

        public string BackgroundColor { get; set; }

        public bool HasDraftCardView { get; set; }
    }
}
