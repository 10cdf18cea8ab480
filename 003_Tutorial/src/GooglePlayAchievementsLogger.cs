/*
 * Reports army-level achievements to Google Play Games and opens its achievement UI. It does
 * nothing while the player is not authenticated. A fixed table maps a level to an achievement id,
 * and levels not in the table are ignored. A matched achievement is unlocked by reporting full
 * progress.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayAchievementsLogger : IAchievementsLogger
{
  public bool IsLoggerAvailable
  {
    get
    {
      return PlayGamesPlatform.Instance.IsAuthenticated();
    }
  }

  public void ShowAchievements()
  {
    if (IsLoggerAvailable)
    {
      PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
  }

  public void LogArmyNewLevelAchieved(int level)
  {
    string achievementId;

    if (IsLoggerAvailable && TryGetAchievementId(level, out achievementId))
    {
      Achievement achivement = PlayGamesPlatform.Instance.GetAchievement(achievementId);

      // Skips ids with no achievement and achievements already unlocked, so a repeated level event
      // sends no second report.
      if (achivement != null && !achivement.IsUnlocked)
      {
        // Progress 100 marks the achievement complete; the outcome goes only to the log callback.
        PlayGamesPlatform.Instance.ReportProgress(achievementId, 100, LogCallback);
      }
    }
  }

  private bool TryGetAchievementId(int level, out string id)
  {
    var logged = true;
    id = string.Empty;

    // Only levels 2, 4, 6, 10, 14, 20, 25, 40, 60, 80 and 100 have ids; level 3, for example,
    // returns false and leaves id empty.
    switch (level)
    {
      case 2:
        id = "<ACHIEVEMENT_ID_ARMY_2>";
        break;
      case 4:
        id = "<ACHIEVEMENT_ID_ARMY_4>";
        break;
      case 6:
        id = "<ACHIEVEMENT_ID_ARMY_6>";
        break;
      case 10:
        id = "<ACHIEVEMENT_ID_ARMY_10>";
        break;
      case 14:
        id = "<ACHIEVEMENT_ID_ARMY_14>";
        break;
      case 20:
        id = "<ACHIEVEMENT_ID_ARMY_20>";
        break;
      case 25:
        id = "<ACHIEVEMENT_ID_ARMY_25>";
        break;
      case 40:
        id = "<ACHIEVEMENT_ID_ARMY_40>";
        break;
      case 60:
        id = "<ACHIEVEMENT_ID_ARMY_60>";
        break;
      case 80:
        id = "<ACHIEVEMENT_ID_ARMY_80>";
        break;
      case 100:
        id = "<ACHIEVEMENT_ID_ARMY_100>";
        break;
      default:
        logged = false;
      break;
    }
    
    return logged;
  }

  private void LogCallback(bool success)
  {
    Logger.Log(string.Format("Achivement logged in GooglePlayGames. Success: {0}", success), "SOCIAL");
  }
}
