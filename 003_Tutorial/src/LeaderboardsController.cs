/*
 * Keeps leaderboards in step with player experience. The constructor subscribes to the player's
 * stats, and each experience change sends the current total experience as a score to every
 * leaderboard. Because the stats object holds the handler, it keeps this controller reachable.
 */
using Dranera.Troopers;
using System;
using System.Linq;

public sealed class LeaderboardsController
{
  private ILeaderboard[] leaderboards;
  private PlayerStats playerStats;

  public LeaderboardsController(Player player)
  {
    playerStats = player.Stats;
    playerStats.ExperienceChanged += Stats_ExperienceChanged;
    leaderboards = new ILeaderboard[] { new GooglePlayLeaderboard()};
  }

  public bool CanShowLeaderboardsScreen
  {
    get
    {
      return leaderboards.Any(item => item.IsAvailable);
    }
  }

  public void ShowLeaderboardsScreen()
  {
    // Only a single leaderboard is supported; with zero or several it throws.
    if (leaderboards.Length == 1)
    {
      ILeaderboard leaderboard = leaderboards.First();
      leaderboard.Show();
    }
    else
    {
      throw new NotImplementedException("Leaderboards selection is not implemented.");
    }
  }

  private void Stats_ExperienceChanged()
  {
    Logger.Log("LEADERBOARD: Experience Changed. Need to report score.", "SOCIAL");
    foreach (ILeaderboard item in leaderboards)
    {
      item.ReportScore(playerStats.TotalExperience);
    }
  }
}
