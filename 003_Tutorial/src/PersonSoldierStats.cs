/*
 * Reads a soldier's five base stats from the shared soldier configuration. Each getter looks the
 * value up by stat kind, signature, current rank and current level on every access, and nothing is
 * cached, so rank or level changes in the progress object show up on the next read without any
 * refresh call. The stats and attack bonus providers go only to the base class, which combines
 * them.
 */
using Dranera.Troopers.Common;

/// <summary>
/// Contains functionality for work with return soldier stats.
/// </summary>
public class PersonSoldierStats : SoldierStats
{
    private readonly ISoldierProgress soldierProgress;
    private readonly ISoldierPassport soldierPassport;
    private readonly SoldierConfiguration cfg;

    #region SoldierStats Overrides

    /// <summary>
    /// Initializes new instance of PersonSoldierStats.
    /// </summary>
    /// <param name="soldierPassport">Soldier passport</param>
    /// <param name="soldierProgress">Person soldier progress</param>
    /// <param name="statsBonusProviders">Collection of stats bonus providers</param>
    /// <param name="attackStatsBonusProviders">Collection of attack stats bonus providers</param>
    public PersonSoldierStats(ISoldierPassport soldierPassport, ISoldierProgress soldierProgress,
        ISoldierStatsBonusProvider[] statsBonusProviders, ISoldierAttackStatsBonusProvider[] attackStatsBonusProviders)
        : base(statsBonusProviders, attackStatsBonusProviders)
    {
        this.soldierProgress = soldierProgress;
        this.soldierPassport = soldierPassport;

        // The configuration is fetched once here, so every later stat read uses this same
        // instance.
        GameConfigProvider config = new GameConfigProvider();
        cfg = config.SoldierConfiguration;
    }

    public override int Attack
    {
        // The lookup arguments for the other four getters differ only in the stat kind.
        get { return cfg.GetStatValue(SoldierStat.Attack, soldierPassport.Signature, soldierProgress.Rank, soldierProgress.Level); }
    }

    public override int Defense
    {
        get { return cfg.GetStatValue(SoldierStat.Defense, soldierPassport.Signature, soldierProgress.Rank, soldierProgress.Level); }
    }

    public override int MaxHealth
    {
        get { return cfg.GetStatValue(SoldierStat.MaxHealth, soldierPassport.Signature, soldierProgress.Rank, soldierProgress.Level); }
    }

    public override int Dodge
    {
        get { return cfg.GetStatValue(SoldierStat.Dodge, soldierPassport.Signature, soldierProgress.Rank, soldierProgress.Level); }
    }

    public override int Speed
    {
        get { return cfg.GetStatValue(SoldierStat.Speed, soldierPassport.Signature, soldierProgress.Rank, soldierProgress.Level); }
    }
    #endregion
}
