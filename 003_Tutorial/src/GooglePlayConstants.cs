/// <summary>
/// String IDs for Google Play services: one global leaderboard and eleven achievements, each named
/// achievement_ followed by a rank. Because the fields are const, the C# compiler copies each value
/// into every calling assembly, so a changed ID takes effect in a caller only after that caller is
/// rebuilt.
/// </summary>
public static class GooglePlayConstants
{
    public const string leaderboard_global_leaderboard    = "YOUR_LEADERBOARD_GLOBAL_ID";
    public const string achievement_private               = "YOUR_ACHIEVEMENT_PRIVATE_ID";
    public const string achievement_corporal              = "YOUR_ACHIEVEMENT_CORPORAL_ID";
    public const string achievement_sergeant              = "YOUR_ACHIEVEMENT_SERGEANT_ID";
    public const string achievement_staff_sergeant        = "YOUR_ACHIEVEMENT_STAFF_SERGEANT_ID";
    public const string achievement_lance_corporal        = "YOUR_ACHIEVEMENT_LANCE_CORPORAL_ID";
    public const string achievement_brigadier             = "YOUR_ACHIEVEMENT_BRIGADIER_ID";
    public const string achievement_lieutenant            = "YOUR_ACHIEVEMENT_LIEUTENANT_ID";
    public const string achievement_warrant_officer       = "YOUR_ACHIEVEMENT_WARRANT_OFFICER_ID";
    public const string achievement_captain               = "YOUR_ACHIEVEMENT_CAPTAIN_ID";
    public const string achievement_major                 = "YOUR_ACHIEVEMENT_MAJOR_ID";
    public const string achievement_colonel               = "YOUR_ACHIEVEMENT_COLONEL_ID";
}
