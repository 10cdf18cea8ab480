/*
 * Sends achievement events to a fixed set of loggers, built once in the constructor with a single
 * Google Play logger. Level events go to every logger, but the achievements screen is opened
 * through the first logger only.
 */
using System;
using System.Linq;

public sealed class AchievementsController
{
  private readonly IAchievementsLogger[] achievementsLoggers;

  public AchievementsController()
  {
    achievementsLoggers = new IAchievementsLogger[] { new GooglePlayAchievementsLogger() };
  }

  public bool CanShowAchievementsScreen
  {
    get
    {
      return achievementsLoggers.Any(item => item.IsLoggerAvailable);
    }
  }

	public void ShowAchievementsScreen()
	{
    // Picks the first logger even if it is unavailable; the Google Play logger then does nothing.
    if (achievementsLoggers.Any())
    {
			IAchievementsLogger firstIAchievementsLogger = achievementsLoggers.First();
      firstIAchievementsLogger.ShowAchievements();
    }
		else
		{
			throw new NotImplementedException("There is no achievement loggers configured.");
		}
	}

  public void LogArmyNewLevelAchieved(int level)
  {
    foreach (IAchievementsLogger iAchivementLogger in achievementsLoggers)
    {
      iAchivementLogger.LogArmyNewLevelAchieved(level);
    }
  }
}
