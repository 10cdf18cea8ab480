// Stand-in for the Google Play services Android binding: the API client handle.
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A connection to Google Play services; none is made off Android.
    /// </summary>
    public class GoogleApiClient
    {
    }
}
