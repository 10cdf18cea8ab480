/*
 * Builds player-facing text through Loc lookups: one shared BattleTexts and one shared SocialTexts
 * put translation keys together from a speed mode number or a social network name, and two
 * extension methods turn elapsed time and a remaining TimeSpan into text. The keys are made by
 * formatting values into key names, so every value that reaches them needs a matching entry under
 * its section.
 */
using System;

/// <summary>
/// Texts of the battle screen and of the social networks, and how long ago something happened.
/// </summary>
public static class LocUtils
{
    /// <summary>
    /// One instance of each, made when the type is first used; neither holds any state.
    /// </summary>
    private static readonly BattleTexts battle = new BattleTexts();
    private static readonly SocialTexts social = new SocialTexts();

    public static BattleTexts Battle
    {
        get { return battle; }
    }

    public static SocialTexts Social
    {
        get { return social; }
    }

    /// <summary>
    /// How long before now (on the server's clock) a UTC time was, e.g. "5 min ago".
    /// </summary>
    public static string ToLocalizedTimeAgoFormat(this DateTime utcTime)
    {
        // A time later than the server's now gives a negative span, which is under one minute and
        // so reads as "just now".
        TimeSpan ago = ServerTime.UtcNow - utcTime;
        if (ago.TotalMinutes < 1)
        {
            return Loc.GetTranslation("TimeAgo", "JustNow");
        }
        // Each unit is truncated by the int cast: 45 minutes gives MinutesAgoFormat with 45, and
        // 90 minutes (1.5 hours) gives HoursAgoFormat with 1.
        if (ago.TotalHours < 1)
        {
            return Loc.GetFormatedTranslation("TimeAgo", "MinutesAgoFormat", (int)ago.TotalMinutes);
        }
        if (ago.TotalDays < 1)
        {
            return Loc.GetFormatedTranslation("TimeAgo", "HoursAgoFormat", (int)ago.TotalHours);
        }

        return Loc.GetFormatedTranslation("TimeAgo", "DaysAgoFormat", (int)ago.TotalDays);
    }

    /// <summary>
    /// A time left as text: its largest part ("5h"), its two largest parts ("5h 07m"), the same
    /// without a second part of zero ("5h"), or its largest part in words ("5 hours").
    /// </summary>
    public static string ToFormattedString(this TimeSpan time, TimeSpanStringFormat format)
    {
        // A negative span is shown as zero, which comes out as zero seconds.
        if (time < TimeSpan.Zero)
        {
            time = TimeSpan.Zero;
        }

        int[] values = { time.Days, time.Hours, time.Minutes, time.Seconds };
        string[] units = { "Days", "Hours", "Minutes", "Seconds" };
        int first = 0;
        // Finds the largest nonzero part but never moves past Seconds, so a zero span uses Seconds
        // with 0. For 0d 5h 7m 0s, first is 1 (Hours). Days are not capped, so 40 days stays 40
        // days.
        while (first < values.Length - 1 && values[first] == 0)
        {
            first++;
        }

        switch (format)
        {
            case TimeSpanStringFormat.LongSingleTimeComponent:
                return Loc.GetFormatedTranslation("Time", units[first] + "LongFormat", values[first]);
            case TimeSpanStringFormat.ShortCoupleTimeComponent:
            case TimeSpanStringFormat.ShortCoupleTimeComponentTrimmed:
                string firstPart = Loc.GetFormatedTranslation("Time", units[first] + "ShortFormat", values[first]);
                // There is no second part when the first is Seconds; the Trimmed format also drops
                // a second part of zero. For 5h 0m the untrimmed form gives "5h 00" in units and
                // the trimmed form only the hours.
                bool hasSecondPart = first < values.Length - 1
                    && (format == TimeSpanStringFormat.ShortCoupleTimeComponent || values[first + 1] != 0);
                // The second value is passed as a two-digit string, so 7 minutes appear as "07".
                return hasSecondPart
                    ? string.Format("{0} {1}", firstPart, Loc.GetFormatedTranslation("Time", units[first + 1] + "ShortFormat", values[first + 1].ToString("00")))
                    : firstPart;
            // Any other format shows only the largest part in its short form.
            default:
                return Loc.GetFormatedTranslation("Time", units[first] + "ShortFormat", values[first]);
        }
    }

    public sealed class BattleTexts
    {
        /// <summary>
        /// The name of a battle speed mode, e.g. "x2" for mode 1.
        /// </summary>
        public string GetSpeedModeName(int speedMode)
        {
            // The key is made from the number, so mode 1 looks up "SpeedMode1".
            return Loc.GetTranslation("Battle", string.Format("SpeedMode{0}", speedMode));
        }
    }

    public sealed class SocialTexts
    {
        public string GetAddConnectionMotivationText(SocialNetworkName socialNetworkName)
        {
            // The key is made from the enum value's name followed by "ConnectionMotivation".
            return Loc.GetTranslation("Social", string.Format("{0}ConnectionMotivation", socialNetworkName));
        }

        public string GetInvalidClientCredentialsMessage(SocialNetworkName socialNetworkName)
        {
            return Loc.GetFormatedTranslation("Social", "InvalidClientCredentialsMessage", GetNetworkName(socialNetworkName));
        }

        public string GetPlayerConnectedToAnotherSocialAccountMessage(SocialNetworkName socialNetworkName)
        {
            return Loc.GetFormatedTranslation("Social", "PlayerConnectedToAnotherSocialAccountMessage", GetNetworkName(socialNetworkName));
        }

        public string GetPlayerSocialAccountConnectedToAnotherArmyMessage(SocialNetworkName socialNetworkName, string socialUserName)
        {
            return Loc.GetFormatedTranslation("Social", "PlayerSocialAccountConnectedToAnotherArmyMessage", GetNetworkName(socialNetworkName), socialUserName);
        }

        /// <summary>
        /// The network's display name is itself translated, then passed as a format argument to the
        /// messages above.
        /// </summary>
        private static string GetNetworkName(SocialNetworkName socialNetworkName)
        {
            return Loc.GetTranslation("Social", string.Format("{0}SocialNetworkName", socialNetworkName));
        }
    }
}
