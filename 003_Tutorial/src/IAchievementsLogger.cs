/// <summary>
/// Achievement logging: check IsLoggerAvailable, show the achievements list, or report that the
/// army reached a new level.
/// </summary>
public interface IAchievementsLogger
{
    bool IsLoggerAvailable { get; }

    void ShowAchievements();

    void LogArmyNewLevelAchieved(int level);
}
