/*
 * Plain string holders for store, social network and feedback links; each is null until assigned.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class LinksConfig
    {
        public string AppStore { get; set; }

        public string GooglePlayStore { get; set; }

        public string Facebook { get; set; }

        public string Twitter { get; set; }

        public string VKontakte { get; set; }

        public string Feedback { get; set; }
    }
}
