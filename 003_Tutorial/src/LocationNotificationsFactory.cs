/*
 * Assembles the notifications for the military base from the current player, which is read through
 * GameContext on each access. The list holds all arena milestone entries, then all arena rank
 * entries with one of each per arena, then the join-Facebook entry and last the rate-us entry. The
 * arena collection is enumerated three times, once per builder.
 */
using System.Collections.Generic;

public static class LocationNotificationsFactory
{
    private static Player Player
    {
        get { return GameContext.Game.Player; }
    }

    public static List<LocationNotification> CreateMilitaryBaseLocationNotifications()
    {
        var locationNotifications = new List<LocationNotification>();
        locationNotifications.AddRange(CreateArenaMilestoneNotifications(Player.PvPProgress.Arenas));
        locationNotifications.AddRange(CreateArenaRankNotifications(Player.PvPProgress.Arenas));
        // Constructed before any rank entry builds its action, so it sees rank rewards that have
        // not yet been collected.
        locationNotifications.Add(new JoinFacebookNotification(Player.PvPProgress.Arenas));
        locationNotifications.Add(new RateUsNotification(Player));
        return locationNotifications;
    }

    private static IEnumerable<LocationNotification> CreateArenaMilestoneNotifications(IEnumerable<IArena> arenas)
    {
        List<LocationNotification> result = new List<LocationNotification>();
        foreach (IArena arena in arenas)
        {
            result.Add(new ArenaMilestoneRewardNotification(arena));
        }

        return result;
    }

    private static IEnumerable<LocationNotification> CreateArenaRankNotifications(IEnumerable<IArena> arenas)
    {
        List<LocationNotification> result = new List<LocationNotification>();
        foreach (IArena arena in arenas)
        {
            result.Add(new ArenaRankRewardNotification(arena));
        }

        return result;
    }
}
