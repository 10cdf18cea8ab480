/*
 * Turns one opponent's server data into a playable defender squad. It derives the level from
 * experience, wraps the rank for display, and builds full soldiers whose stats include equipment
 * and skill bonuses. GetBattleSquadInfo then lays that squad out for battle, mirroring how Arena
 * builds the player's side.
 */
using System.Linq;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

public sealed class ArenaOpponent
{
    private readonly ArenaRank arenaRank;

    public ArenaOpponent(ArenaOpponentData opponentData, string arenaConfigurationId)
    {
        // Rank and total can be null, and ArenaRank then reports the opponent as unranked.
        this.arenaRank = new ArenaRank(arenaConfigurationId, opponentData.Rank, opponentData.TotalRanksCount);

        var configProvider = new GameConfigProvider();

        // Level is derived from raw experience through the player configuration rather than sent
        // directly.
        this.Level = configProvider.PlayerConfiguration.GetLevel(opponentData.Experience);
        this.Id = opponentData.Id;
        this.Name = opponentData.Name;
        this.AvatarSoldierSignature = opponentData.AvatarSoldierSignature;
        this.FightingSquad = new OpponentFightingSquad(CreateSoldiers(opponentData.Soldiers));
    }

    public int Level { get; private set; }

    public string Id { get; private set; }

    public string Name { get; private set; }

    public IFightingSquad FightingSquad { get; private set; }

    public IEnumerable<SoldierRank> SoldiersRanks
    {
        // Deferred query that re-reads the squad's fighters each time it is enumerated. Arena uses
        // these ranks to compute the glory point reward.
        get { return this.FightingSquad.GetFighters().Select(item => item.Progress.Rank); }
    }

    public SoldierSignature AvatarSoldierSignature { get; private set; }

    public string FormattedRank
    {
        get { return arenaRank.FormattedRankValue; }
    }

    public bool IsRanked
    {
        get { return arenaRank.IsPlayerRanked; }
    }

    public bool IsInAbsoluteRank
    {
        get { return arenaRank.IsPlayerInAbsoluteRank; }
    }

    public BattleSquadInfo GetBattleSquadInfo()
    {
        // Each soldier is tagged as Defender, with its position in GetFighters order as its index.
        // The indexes are converted before the squad is placed, the same order Arena uses for the
        // player's side.
        BattleSoldierInfo[] soldiersInfoArray = this.FightingSquad.GetFighters()
                                                .Select((soldier, i) => BattleUtils.ToSoldierInfo(soldier, Camp.Defender, i))
                                                .ToArray();
        DispositionUtils.ConvertToFightingIndex(soldiersInfoArray);

        BattleSquadInfo squadInfo = new BattleSquadInfo(soldiersInfoArray, soldiersInfoArray.Count(), Name);

        DispositionUtils.PlaceSquad(squadInfo);

        return squadInfo;
    }

    private IList<ISoldier> CreateSoldiers(IEnumerable<PersonSoldierData> soldiersData)
    {
        var soldiers = new List<ISoldier>();

        foreach (PersonSoldierData soldierData in soldiersData)
        {
            PersonSoldier opponentSoldier = CreatePersonSoldier(soldierData);
            soldiers.Add(opponentSoldier);
        }

        return soldiers;
    }

    private static PersonSoldier CreatePersonSoldier(PersonSoldierData soldierData)
    {
        // Progress is built first because both the skills and the stats take it.
        var progress = new PersonSoldierProgress(soldierData.Passport, soldierData.Progress);
        var equipment = new SoldierEquipment(soldierData.Equipment);
        var skills = new PersonSoldierSkills(soldierData.Passport, progress, soldierData.Skills);
        PersonSoldierStats stats = CreatePersonSoldierStats(soldierData.Passport, progress, equipment, skills);

        return new PersonSoldier(soldierData.Passport, stats, progress, equipment, skills);
    }

    private static PersonSoldierStats CreatePersonSoldierStats(ISoldierPassport passport,
                                                               PersonSoldierProgress progress,
                                                               SoldierEquipment equipment,
                                                               PersonSoldierSkills skills)
    {
        // Equipment and skills appear in both arrays, so each contributes to both categories of
        // stat bonus.
        ISoldierStatsBonusProvider[] soldierStatsBonusProviders = { equipment, skills };
        ISoldierAttackStatsBonusProvider[] soldierDefenceStatsBonusProviders = { equipment, skills };

        var soldierStats = new PersonSoldierStats(passport, progress, soldierStatsBonusProviders, soldierDefenceStatsBonusProviders);
        return soldierStats;
    }
}
