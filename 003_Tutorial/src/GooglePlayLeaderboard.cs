/*
 * Wraps one Google Play Games leaderboard and makes it the default for the platform UI at
 * construction. Score reports and the leaderboard UI both do nothing while the player is not
 * authenticated. Report results are only written to the log.
 */
using GooglePlayGames;

public sealed class GooglePlayLeaderboard : ILeaderboard
{
  public GooglePlayLeaderboard()
  {
    PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI("<LEADERBOARD_ID_TOP_100_SEASON_SCORE>");
  }

  public bool IsAvailable
  {
    get
    {
      return PlayGamesPlatform.Instance.IsAuthenticated();
    }
  }

  public void ReportScore(long score)
  {
    if (IsAvailable)
    {
      PlayGamesPlatform.Instance.ReportScore(score, "<LEADERBOARD_ID_TOP_100_SEASON_SCORE>", ScoreReported);
    }
  }

  public void Show()
  {
    if (IsAvailable)
    {
      PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
  }

  private void ScoreReported(bool success)
  {
    Logger.Log(string.Format("Player score reported to GooglePlayGames leaderboard. Success: {0}", success), "SOCIAL");
  }
}
