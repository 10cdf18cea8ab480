/// <summary>
/// A leaderboard that takes a long score, reports whether it is available and can be shown.
/// </summary>
public interface ILeaderboard
{
    void ReportScore(long score);

    bool IsAvailable { get; }

    void Show();
}
