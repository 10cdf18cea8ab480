/// <summary>
/// A shown rewarded video has ended; IsFinished tells whether it was watched to its end.
/// </summary>
public sealed class RewardedVideoCompleteResponseEventArgs : RewardedVideoResponseEventArgs
{
    public RewardedVideoCompleteResponseEventArgs(IRewardedVideoProvider provider, bool isFinished)
        : base(provider)
    {
        IsFinished = isFinished;
    }

    public bool IsFinished { get; private set; }
}
