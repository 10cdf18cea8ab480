/*
 * Defines the value sets the battle simulation shares: action names, buff stats and types, camps,
 * damage effects, movement directions, log keys and weapon names, followed by three disposition
 * interfaces. Every enum member has an explicit integer, so the declaration order never decides a
 * value, and renumbering a member changes what any stored integer means. In the interfaces, a
 * squad exposes its capacity and its disposition objects. A manager either places a whole squad or
 * sets the position of one object within its squad, and StartPosition is the one writable slot the
 * result can go into.
 */
#region Enumerations

using System.Collections.Generic;

namespace Dranera.Troopers.Common.Simulation
{
    /// <summary>
    /// The numbering is sparse: 9, 20–22, 26–28, 30, 45–49, 56, 58, 62, 91–99 and 102–999 have no
    /// name, so Enum.IsDefined is false for them.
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
        /// <summary>
        /// Victory and StartRound take 100 and 101, apart from the lower block of values.
        /// </summary>
        Victory = 100,
        StartRound = 101,
        /// <summary>
        /// None is 1000, not 0, so default(ActionName) is Move. Code must test for None explicitly
        /// rather than treat an unset field as None.
        /// </summary>
        None = 1000,

        /// <summary>
        /// These members come after None in the source but take 81 to 90, directly after
        /// DiscardSoldierEffect (80). Their position in the declaration does not affect their
        /// values.
        /// </summary>
        ChangeWeaponToSwitch = 81,
        ChangeWeaponToPunch = 82,
        Radioactive_stop = 83,
        Burning_start = 84,
        HookWeaponShoot = 85,
        NewBuffIncreaseStatistics = 86,
        NewBuffDecreaseStatistics = 87,
        DiscardStatic = 88,
        RemoveBadBuff = 89,
        BattleFinished = 90
    }

    /// <summary>
    /// There are two ranges, 0–4 and 100–107. A value such as 5 or 99 has no name, and Health is
    /// the default.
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

    /// <summary>
    /// Temporary is 0, so an unset BuffType reads as Temporary.
    /// </summary>
    public enum BuffType
    {
        Temporary = 0,

        Permanent = 1
    }

    public enum Camp
    {
        Attacker = 0,

        Defender = 1,

        /// <summary>
        /// Blue is an alias of Attacker, and both are 0. ToString may print either name, a switch
        /// can't list both as case labels (duplicate case error), and Enum.GetValues returns 0
        /// twice.
        /// </summary>
        Blue = Attacker
    }

    /// <summary>
    /// None is 0, so an unset effect reads as None. Values run without gaps up to Barrier at 28.
    /// </summary>
    public enum DamageEffectName
    {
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

        LastChance = 25,

        ArmoredSoldierBoost = 26,
        ArmoredSoldierQuickPower = 27,
        Barrier = 28
    }

    /// <summary>
    /// Eight values, 0 to 7, without gaps: the four single directions first, then the four combined
    /// ones.
    /// </summary>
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
    /// The suppression silences the analyzer rule that suggests [Flags]. The values are not
    /// distinct bits, so they must not be combined bitwise: for example, DamageItem (1) | Heal (2)
    /// gives 3, which is HealItem.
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

        /// <summary>
        /// ActionName also has a DiscardInvisibility member, but its value is 24 there, so the two
        /// enums' numbers don't correspond.
        /// </summary>
        DiscardInvisibility = 16,

        Grenade = 17,

        AttackerHealItem = 18,

        AttackerDamageItem = 19,

        Targets = 21,

        BuffImpact = 22,

        SoldiersBuffImpacts = 23,

        From = 24,
        ShootingTo = 25,
        InstantaneousExperience = 26,
        ModifiedThrowingType = 27
    }

    /// <summary>
    /// Families are laid out in bands of 20: rifles 0–19, assault 20–39, machine 40–59, shotgun
    /// 60–79, launcher 80–99, melee 100–119, pistol 120–139, then special, drone, creature and
    /// hacking bands, with grenades from 400. Families with more than 20 members continue in higher
    /// bands (220, 240, 260, 280, 300, 420). So value / 20 alone does not give the family: 220 / 20
    /// = 11, yet SniperRifleBestellerSBR2 is in the rifle family.
    /// </summary>
    public enum WeaponName
    {
        /// <summary>
        /// None is -1, so default(WeaponName) is 0, which is RifleSVD, not None. An unset field
        /// therefore names a real weapon.
        /// </summary>
        None = -1,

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
        /// Four fire variants are their plain launcher plus 10 (80→90, 81→91, 83→93, 84→94). 92 has
        /// no name, and LauncherFireSciFi is 96, one above LauncherSciFi at 95.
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

        /// <summary>
        /// Grenades start at 400, far above the other bands, and run to 425 across the 400 and 420
        /// bands.
        /// </summary>
        GrenadeLemon = 400,
        GrenadeBlindness = 401,
        GrenadeStunning = 402,
        GrenadeVacuum = 403,
        GrenadeMolotov = 404,

        // Rifle weapons (band 0).
        SniperRifle = 6,
        /// <summary>
        /// These fill 6–19, the slots of the rifle band left after the six members at 0–5.
        /// </summary>
        SniperRifleElite = 7,
        SniperRiflePro = 8,
        Sniper = 9,
        SniperRifle1 = 10,
        SniperRifle2 = 11,
        SniperRifle3 = 12,
        SniperRifleCritical = 13,
        SniperRifleHide = 14,
        SniperRifleMiss = 15,
        SniperRifleSuffering = 16,
        SniperRaneHarmony = 17,
        SniperRifleAmazon = 18,
        SniperRifleAuroraA34 = 19,

        // Rifle weapons, continued (band 220).
        SniperRifleBestellerSBR2 = 220,
        SniperRifleCentaur12R = 221,
        SniperRifleCentaur25R = 222,
        SniperRifleHanzo = 223,
        SniperRifleTheStingerV19 = 224,
        SniperRifleVictorVX3 = 225,
        Vintorez = 226,

        // Assault weapons (band 20).
        Rifle = 27,
        /// <summary>
        /// By value, RifleElite and RiflePro, like Rifle above them, belong to the assault band
        /// 20–39.
        /// </summary>
        RifleElite = 28,
        RiflePro = 29,
        AKser = 30,
        AS_Val = 31,
        Ak74BSO = 32,
        Ak74U = 33,
        AksuAlfa = 34,
        Assault1 = 35,
        Assault2 = 36,
        Assault3 = 37,
        Assault4 = 38,
        Assault5 = 39,

        // Assault weapons, continued (band 240).
        DsaBur = 240,
        G3A3 = 241,
        Mp5K = 242,
        MachinePistol = 243,
        AssaultRifleAKKA74U = 244,
        AssaultRifleAKS74U = 245,
        AssaultRifleAR18 = 246,
        AssaultRifleFN49 = 247,
        AssaultRifleFSIF2000 = 248,
        AssaultRifleG3SG1 = 249,
        AssaultRifleM14Defender = 250,
        AssaultRifleM16A4 = 251,
        AssaultRifleM4A145 = 252,
        AssaultRifleMK17CQC = 253,
        AssaultRifleMP5SD = 254,
        AssaultRifleSigSG = 255,
        AssaultRifleGrenade = 256,
        AssaultRifleGrenadeSuffering = 257,
        AssaultRifleHide = 258,
        /// <summary>
        /// ARCombatKnife takes 259, the last value of band 240, so its Critical, Miss and Suffering
        /// forms continue at 260–262.
        /// </summary>
        ARCombatKnife = 259,

        // Assault weapons, continued (band 260).
        ARCombatKnifeCritical = 260,
        ARCombatKnifeMiss = 261,
        ARCombatKnifeSuffering = 262,

        // Machine weapons (band 40).
        MachineGun = 46,
        MachineGunElite = 47,
        MachineGunPro = 48,
        LightMachinegun = 49,
        MinigunBw = 50,
        HeavyMachineGunBGM = 51,
        LightMachineGunAxion = 52,
        LightMachineGunKEGCC38 = 53,
        LightMachineGunNgM60E4 = 54,
        LightMachineGunPKM = 55,
        GreenMachinegunLaser = 56,
        RedMachinegunLaser = 57,
        BlueMachinegunLaser = 58,

        // Shotgun weapons (band 60).
        Shotgun = 66,
        ShotgunSimple = 67,
        Mark4 = 68,
        MossbergCombatShotgun = 69,
        Remington870Shotgun = 70,
        LrsParasniperShotgun = 71,
        Shootgun = 72,
        SuperShotgun = 73,
        ShotgunCritical = 74,
        ShotgunHide = 75,
        ShotgunPiercing = 76,

        // Launcher weapons (band 80).
        GrenadeLauncherElite = 85,
        GrenadeLauncherPro = 86,
        HookLauncher = 87,
        IARLauncher = 88,
        OneShotLauncherSignalGun = 89,
        /// <summary>
        /// 97–99 complete the launcher band after the fire launchers at 90–96. The family then
        /// continues at 280.
        /// </summary>
        LauncherSingleFireNgRPG7 = 97,
        LauncherSingleFireCatfish = 98,
        LauncherSingleFireGikbarsh = 99,

        // Launcher weapons, continued (band 280).
        LauncherSingleFireLiliya = 280,
        RemoteRocketLauncherLaurelCrown = 281,
        RemoteRocketLauncherWhale = 282,
        GrenadeLauncherFlash = 283,
        GrenadeLauncherLemon = 284,
        GrenadeLauncherLemon2 = 285,
        GrenadeLauncherLemonFromAssaultRifle = 286,
        GrenadeLauncherMolotov = 287,
        GrenadeLauncherNapalm = 288,
        GrenadeLauncherShockingLauncher = 289,
        GrenadeLauncherStun = 290,
        GrenadeLauncherVacuumgrenade = 291,

        // Melee weapons (band 100).
        Unarmed = 105,
        Fists = 106,
        Bayonet = 107,
        Club = 108,
        MeleeBlade = 109,
        MeleeKukri = 110,
        MeleeBrassKnukles = 111,
        MeleeSpear = 112,
        AssassinSword = 113,
        FatalKnifeTier1 = 114,
        FatalKnifeTier2 = 115,
        Bat = 116,
        Bottle = 117,
        Guitar = 118,
        Maul = 119,

        // Melee weapons, continued (band 300).
        Trident = 300,
        Sickle = 301,
        ManAtArms = 302,

        // Pistol weapons (band 120).
        Pistol = 124,
        /// <summary>
        /// Pistols end at 134, which leaves 135–139 without a name.
        /// </summary>
        PistolElite = 125,
        PistolPro = 126,
        ArmyPistol = 127,
        CC_MK23 = 128,
        ColtLW = 129,
        Revolver = 130,
        GoldenPistol = 131,
        Magnum2 = 132,
        Verner = 133,
        VernerDual = 134,

        // Grenade weapons (band 400).
        GrenadeSmoke = 405,
        GrenadeCluster = 406,
        GrenadeWhite = 407,
        AcidGrenade = 408,
        C4 = 409,
        ConcussionGrenade = 410,
        Grenade1 = 411,
        Grenade2 = 412,
        RG01 = 413,
        GrenadeAntidote = 414,
        GrenadeBlue = 415,
        GrenadeRadiation = 416,
        GrenadeRed = 417,
        GrenadeShock = 418,
        GrenadeSlow = 419,

        // Grenade weapons, continued (band 420).
        Petard = 420,
        RageGrenade = 421,
        SpineGrenade = 422,
        IonicGrenade = 423,
        FreezingBomb = 424,
        IncenseBomb = 425,

        // Special (exotic) weapons (band 140).
        Crossbow = 140,
        /// <summary>
        /// The special band runs from 140 to 157 and has no continued range, so 158 and 159 have no
        /// name.
        /// </summary>
        Arbalet = 141,
        Harpoon = 142,
        Boomerang = 143,
        Flamethrower = 144,
        AcidGun = 145,
        ShockGun = 146,
        ThunderBolt = 147,
        FreezeRay = 148,
        StunGun = 149,
        Stun = 150,
        ThrowingHook = 151,
        HookUnderBarrel = 152,
        KamikadzeMode = 153,
        InstantKarmaProc = 154,
        GreenLaser = 155,
        RedLaser = 156,
        BlueLaser = 157,

        // Drone attacks (band 160).
        AngryDroneLaser = 160,
        AngryDroneLaserCritical = 161,
        AngryDroneMelee = 162,
        AngryDroneHide = 163,
        AngryDroneSuffering = 164,
        BomberDrone = 165,
        BomberHealDrone1 = 166,
        BomberHealDrone2 = 167,
        BomberHealDrone3 = 168,
        BomberHealDrone4 = 169,

        // Creature attacks (band 180).
        CritterShoot = 180,
        CritterShootCritical = 181,
        CritterMelee = 182,
        CritterProximity = 183,
        CritterSuffering = 184,
        DogBite = 185,
        BadAlien = 186,
        CollectorBoss = 187,

        // Hacking attacks (band 200).
        Hacking1 = 200,
        /// <summary>
        /// Hacking members occupy 200–205, and the next value used is 220, so 206–219 have no name.
        /// </summary>
        Hacking2 = 201,
        Hacking3 = 202,
        Hacking4 = 203,
        Hacking5 = 204,
        Hacking6 = 205

    }

    #endregion Enumerations

    #region Interface

    /// <summary>
    /// PlaceSquad works on a whole squad. SetObjectPosition takes the squad together with one of
    /// its objects, so a single object is positioned in the context of its squad.
    /// </summary>
    public interface IDispositionManager
    {
        void PlaceSquad(IDispositionSquad dispositionSquad);

        void SetObjectPosition(IDispositionSquad dispositionSquad, IDispositionObject dispositionObject);
    }

    public interface IDispositionObject
    {
        SoldierIdentity Identity { get; }

        /// <summary>
        /// Identity and FighterIndex are read-only, so code working through this interface cannot
        /// change which fighter an object stands for.
        /// </summary>
        int FighterIndex { get; }

        /// <summary>
        /// StartPosition is the only settable member in the three disposition interfaces, so code
        /// that positions objects writes its result back through it.
        /// </summary>
        Position StartPosition { get; set; }
    }

    public interface IDispositionSquad
    {
        /// <summary>
        /// Capacity is read-only. This interface on its own does not require DispositionObjects to
        /// hold at most Capacity items.
        /// </summary>
        int Capacity { get; }

        IEnumerable<IDispositionObject> DispositionObjects { get; }
    }

    #endregion Interface
}
