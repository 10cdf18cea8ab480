// Stand-in for the Google Play services Android binding: the result of a call still under way.
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// A result of type R that a call will deliver.
    /// </summary>
    public class PendingResult<R>
    {
    }
}
