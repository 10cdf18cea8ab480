using System;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;

/// <summary>
/// A soldier's state in a battle, as the replay changes it: health, action points, buffs,
/// position and weapon, and the target that the player gave it for the next wave. A buff on
/// maximum health raises the maximum while it lasts.
/// </summary>
public sealed class BattleSoldier : IBattleSoldier
{
    private WeaponName currentWeapon;

    public BattleSoldier(BattleSoldierInfo info, int actionPoints)
    {
        AssertUtils.NotNull(info, "info");

        Identity = info.Identity;
        Signature = info.Signature;
        Rank = info.Rank;
        currentWeapon = info.Weapon;
        InitialPosition = info.StartPosition;
        CurrentPosition = info.StartPosition;
        LifeMeasurements = new BattleSoldierLifeMeasurements(info.Health, info.MaxHealth);
        ActionPoints = new BattleSoldierActionPoints(actionPoints);
        Buffs = new BattleSoldierBuffs();
        Buffs.ImpactApplied += Buffs_ImpactApplied;
        Buffs.ImpactDiscarded += Buffs_ImpactDiscarded;
    }

    /// <summary>
    /// Raised when the soldier is set up anew from its squad's data.
    /// </summary>
    public event Action Updated;

    public event Action WeaponChanged;

    public SoldierIdentity Identity { get; private set; }

    public SoldierSignature Signature { get; private set; }

    public SoldierRank Rank { get; private set; }

    public Position InitialPosition { get; private set; }

    public Position CurrentPosition { get; set; }

    public WeaponName CurrentWeapon
    {
        get
        {
            return currentWeapon;
        }

        set
        {
            if (currentWeapon != value)
            {
                currentWeapon = value;
                OnWeaponChanged();
            }
        }
    }

    public BattleSoldierLifeMeasurements LifeMeasurements { get; private set; }

    public BattleSoldierActionPoints ActionPoints { get; private set; }

    public BattleSoldierBuffs Buffs { get; private set; }

    IBattleSoldierBuffs IBattleSoldier.Buffs
    {
        get { return Buffs; }
    }

    /// <summary>
    /// The enemy that the player told this soldier to attack; null for none.
    /// </summary>
    public SoldierIdentity TargetVictim { get; set; }

    /// <summary>
    /// Takes the soldier's health and start position from the squad's data between battles.
    /// </summary>
    public void Update(BattleSoldierInfo info)
    {
        AssertUtils.NotNull(info, "info");
        AssertUtils.IsValidArg(info.Identity == Identity, "info");

        InitialPosition = info.StartPosition;
        CurrentPosition = info.StartPosition;
        LifeMeasurements.HealthRecords.Reset(info.Health, info.MaxHealth);
        CurrentWeapon = info.Weapon;

        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }

    private static int GetMaxHealthDelta(BuffStatImpact impact)
    {
        var maxHealthImpact = impact as MaxHealthBuffImpact;
        return maxHealthImpact == null ? 0 : (int)Math.Round(maxHealthImpact.HealthValue);
    }

    private void Buffs_ImpactApplied(BuffStatImpact impact)
    {
        LifeMeasurements.AddMaxHealth(GetMaxHealthDelta(impact));
    }

    private void Buffs_ImpactDiscarded(BuffStatImpact impact)
    {
        LifeMeasurements.AddMaxHealth(-GetMaxHealthDelta(impact));
    }

    private void OnWeaponChanged()
    {
        var handler = WeaponChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
