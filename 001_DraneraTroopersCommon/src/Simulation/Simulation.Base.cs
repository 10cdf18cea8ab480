#region Enumerations

using System.Collections.Generic;

namespace Dranera.Troopers.Common.Simulation
{
    /// <summary>
    /// Numbering has gaps, and unused values between members name no action. Victory, StartRound
    /// and None sit apart from the rest.
    /// </summary>
    public enum ActionName
    {
        Move = 0,
        BareHandsAttack = 1,
        WeaponAttack = 2,
        WeaponReload = 3,
        WeaponChange = 4,
        WeaponHide = 5,
        WeaponReveal = 6,
        Regeneration = 7,
        Rich = 8,
        Burning = 10,
        GrenadeAttack = 11,
        DiscardBuff = 12,
        DiscardBurning = 13,
        DiscardDeafen = 14,
        Disarm = 15,
        Poison = 16,
        Bleeding = 17,
        GasAttack = 18,
        Resistance = 19,
        Invisible = 23,
        DiscardInvisibility = 24,
        AirStrike = 25,
        Teleportation = 29,
        Heal = 31,
        MassHeal = 32,
        Resurrection = 33,
        Sadist = 34,
        AfghanSyndrome = 35,
        HolyFire = 36,
        DiscardHolyFire = 37,
        SoldierEffect = 38,
        Provocation = 39,
        DiscardProvocation = 40,
        AnEyeForAnEye = 41,
        DiscardAnEyeForAnEye = 42,
        ReflectDamage = 43,
        DiscardBleeding = 44,
        ExperienceChanged = 50,
        DervishDance = 51,
        UnderBarrelHookAttack = 52,
        UnderBarrelGrenadeAttack = 53,
        DiscardRegenerationBan = 54,
        MoleHoles = 55,
        Motorcycle = 57,
        RefillActionPoints = 59,
        RefillActionPointsFinished = 60,
        BuffOnAttack = 61,
        Buff = 63,
        BuffByHpLoss = 64,
        BuffByAlly = 65,
        ActionPointsBonusOnAttack = 66,
        DeafenOnAttack = 67,
        AddPostActions = 68,
        Panic = 69,
        DiscardPanic = 70,
        BuffOnDamageReceived = 71,
        ActionPointsBonusOnDamageReceived = 72,
        DoTOnAttack = 73,
        KnockbackOnAttack = 74,
        LastChance = 75,
        Dominator = 76,
        PowerStrike = 77,
        IgnoreDodge = 78,
        DiscardIgnoreDodge = 79,
        DiscardSoldierEffect = 80,
        Victory = 100,
        StartRound = 101,
        /// <summary>
        /// None is 1000, not 0, so a default ActionName is Move rather than None.
        /// </summary>
        None = 1000
    }

    /// <summary>
    /// Two bands: base stats 0 to 4 and attack stats from 100 up.
    /// </summary>
    public enum BuffStat
    {
        Health = 0,
        Attack = 1,
        Defense = 2,
        Speed = 3,
        Dodge = 4,
        CritChance = 100,
        CritMultiplier = 101,
        HitChance = 102,
        MinAttackRange = 103,
        MaxAttackRange = 104,
        AttackFactor = 105,
        AmmoCapacity = 106,
        Burst = 107
    }

    public enum BuffType
    {
        Temporary = 0,

        Permanent = 1
    }

    public enum Camp
    {
        /// <summary>
        /// Zero is Attacker, so a default Camp is Attacker.
        /// </summary>
        Attacker = 0,

        Defender = 1,

        Blue = Attacker
    }

    public enum DamageEffectName
    {
        /// <summary>
        /// Zero is None, so a default effect value means no effect.
        /// </summary>
        None = 0,

        Burning = 1,

        Deafen = 2,

        Weakness = 3,

        Defenseless = 4,

        Blindness = 5,

        Slowdown = 6,

        Resistance = 7,

        HolyFire = 8,

        Poison = 9,

        Panic = 10,

        Bleeding = 11,

        Toxic = 12,

        ArmorPiercing = 13,

        AttackerIsSadist = 14,

        AttackerHasAfghanSyndrome = 15,

        Invisible = 16,

        AnEyeForAnEye = 17,

        ReflectDamage = 18,

        InstantKarma = 19,

        Disarm = 20,

        RegenerationBan = 21,

        Ricochet = 22,

        Buff = 23,

        ActionPointsBonus = 24,

        LastChance = 25
    }

    public enum Direction
    {
        Forward = 0,

        Backward = 1,

        Up = 2,

        Down = 3,

        ForwardUp = 4,

        ForwardDown = 5,

        BackwardUp = 6,

        BackwardDown = 7
    }

    /// <summary>
    /// Plain values, not flags. Gaps at 7, 13 to 15 and 20 name no key.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Reviewed.")]
    public enum LogKey
    {
        Damage = 0,

        DamageItem = 1,

        Heal = 2,

        HealItem = 3,

        Position = 4,

        Target = 5,

        TargetPosition = 6,

        Weapon = 8,

        Cash = 9,

        SoldierStat = 10,

        Amount = 11,

        AttackStat = 12,

        DiscardInvisibility = 16,

        Grenade = 17,

        AttackerHealItem = 18,

        AttackerDamageItem = 19,

        Targets = 21,

        BuffImpact = 22,

        SoldiersBuffImpacts = 23
    }

    public enum WeaponName
    {
        /// <summary>
        /// None is -1, so a default WeaponName is RifleSVD, not None.
        /// </summary>
        None = -1,

        /// <summary>
        /// Families are spaced by twenty, with grenades at 400. A new weapon should stay inside its
        /// family's band.
        /// </summary>
        RifleSVD = 0,
        RifleBarret = 1,
        RifleL96 = 2,
        RifleTwin = 3,
        RifleLaser = 4,
        RifleSciFi = 5,

        AssaultM16 = 20,
        AssaultACR = 21,
        AssaultSteyr = 22,
        AssaultAK47 = 23,
        AssaultF2000 = 24,
        AssaultM14 = 25,
        AssaultSciFi = 26,

        MachineMinigun = 40,
        MachineLewis = 41,
        MachineM249 = 42,
        MachineMaxim = 43,
        MachineGatlingLaser = 44,
        MachineSciFi = 45,

        ShotgunRemington = 60,
        ShotgunSpas12 = 61,
        ShotgunJackhammer = 62,
        ShotgunRGA86 = 63,
        ShotgunHook = 64,
        ShotgunSciFi = 65,

        LauncherSingleRocket = 80,
        LauncherGrenade = 81,
        LauncherShocking = 82,
        LauncherM202 = 83,
        LauncherJavelin = 84,
        /// <summary>
        /// Fire variants sit ten above their plain launcher, e.g. SingleRocket 80 gives 90.
        /// LauncherShocking 82 has no fire variant, and the SciFi pair is 95 and 96.
        /// </summary>
        LauncherFireSingleRocket = 90,
        LauncherFireGrenade = 91,
        LauncherFireM202 = 93,
        LauncherFireJavelin = 94,
        LauncherSciFi = 95,
        LauncherFireSciFi = 96,

        MeleeKnife = 100,
        MeleeShocker = 101,
        MeleeKatana = 102,
        MeleeKnuckle = 103,
        MeleeSciFi = 104,

        PistolMagnum = 120,
        PistolDesertEagle = 121,
        PistolSignal = 122,
        PistolLawbringer = 123,

        GrenadeLemon = 400,
        GrenadeBlindness = 401,
        GrenadeStunning = 402,
        GrenadeVacuum = 403,
        GrenadeMolotov = 404
    }

    #endregion Enumerations

    #region Interface

    public interface IDispositionManager
    {
        void PlaceSquad(IDispositionSquad dispositionSquad);

        /// <summary>
        /// Takes the squad along with the object, so a position is set in the context of its squad.
        /// </summary>
        void SetObjectPosition(IDispositionSquad dispositionSquad, IDispositionObject dispositionObject);
    }

    public interface IDispositionObject
    {
        SoldierIdentity Identity { get; }

        int FighterIndex { get; }

        /// <summary>
        /// The only settable member. Placement writes the start position here.
        /// </summary>
        Position StartPosition { get; set; }
    }

    public interface IDispositionSquad
    {
        /// <summary>
        /// Capacity is separate from the number of objects enumerated below, and the two may
        /// differ.
        /// </summary>
        int Capacity { get; }

        IEnumerable<IDispositionObject> DispositionObjects { get; }
    }

    #endregion Interface
}
