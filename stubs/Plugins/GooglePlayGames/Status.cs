// Stand-in for the Google Play services Android binding: the status of a finished call.
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// How a call to Google Play services ended.
    /// </summary>
    public class Status
    {
    }
}
