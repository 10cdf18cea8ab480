// Stand-in for Google Play Games: the status of a games-services call.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// How a call to the games services ended.
    /// </summary>
    public enum CommonStatusCodes
    {
        SuccessCached = -1,
        Success = 0,
        SignInRequired = 4
    }
}
