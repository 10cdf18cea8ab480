namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Values are grouped by fixed numeric blocks, so stored numbers stay stable; new entries
    /// belong in a free slot of their group's range.
    /// </summary>
    public enum SkillName
    {
        // Rifle
        RifleSVD = 000,
        /// <summary>
        /// Weapon groups start at multiples of 20, so each group may hold up to 20 entries.
        /// </summary>
        RifleBarret,
        RifleL96,
        RifleTwin,
        RifleLaser,
        RifleSciFi,

        // Assault
        AssaultM16 = 020,
        AssaultACR,
        AssaultSteyr,
        AssaultAK47,
        AssaultF2000,
        AssaultM14,
        AssaultSciFi,

        // Machine
        MachineMinigun = 040,
        MachineLewis,
        MachineM249,
        MachineMaxim,
        MachineGatlingLaser,
        MachineSciFi,

        // Shotgun
        ShotgunRemington = 060,
        ShotgunSpas12,
        ShotgunJackhammer,
        ShotgunRGA86,
        ShotgunHook,
        ShotgunSciFi,

        // Launcher
        LauncherSingleRocket = 080,
        LauncherGrenade,
        LauncherShocking,
        LauncherM202,
        LauncherJavelin,

        // Launcher Fire
        LauncherFireSingleRocket = 090,
        LauncherFireGrenade,
        /// <summary>
        /// Explicit 93 skips 92 so JavelinFire follows at 94.
        /// </summary>
        LauncherFireM202 = 093,
        LauncherFireJavelin,
        /// <summary>
        /// Set to 95 explicitly so LauncherFireSciFi takes 96.
        /// </summary>
        LauncherSciFi = 095,
        LauncherFireSciFi,

        // Melee
        MeleeKnife = 100,
        MeleeShocker,
        MeleeKatana,
        MeleeKnuckle,
        MeleeSciFi,

        // Pistol
        PistolMagnum = 120,
        PistolDesertEagle,
        PistolSignal,
        PistolLawbringer,

        // Grenade
        GrenadeLemon = 400,
        GrenadeBlindness,
        GrenadeStunning,
        GrenadeVacuum,
        GrenadeMolotov,

        // Casting without target (Self) on start
        // Defense buff
        BuffOnAttackDefense = 1000,

        // Attack buff
        BuffOnAttackAttack = 1001,

        // Hit points buff
        BuffOnAttackHP = 1002,

        // Speed buff
        BuffOnAttackSpeed = 1003,

        // Bonus action points
        BonusOnAttackActionPoints = 1004,

        // Dodge buff
        BuffOnAttackDodge = 1005,

        // Casting without target (Self) on crit
        // Defense buff
        BuffOnCritDefense = 1030,

        // Attack buff
        BuffOnCritAttack = 1031,

        // Hit points buff
        BuffOnCritHP = 1032,

        // Speed buff
        BuffOnCritSpeed = 1033,

        // Bonus action points
        BonusOnCritActionPoints = 1034,

        // Dodge buff
        BuffOnCritDodge = 1035,
        BuffOnCritCritMultiplier = 1036,

        // Casting without target (Self) on damaged
        // Defense buff
        BuffOnDamageDefense = 1060,

        // Attack buff
        BuffOnDamageAttack = 1061,

        // Speed buff
        BuffOnDamageSpeed = 1062,

        // Bonus action points
        BonusOnDamageActionPoints = 1063,

        // Dodge buff
        BuffOnDamageDodge = 1064,

        // Casting without target (Self) buff by ally on start step
        BuffByAllyDefense = 1090,
        BuffByAllyAttack = 1091,
        BuffByAllyHP = 1092,
        BuffByAllySpeed = 1093,
        BuffByAllyDodge = 1094,

        // Casting without target (Self) by HP
        // Defense buff
        BuffByHPLossDefense = 1120,

        // Attack buff
        BuffByHPLossAttack = 1121,

        // Speed buff
        BuffByHPLossSpeed = 1122,

        // Dodge buff
        BuffByHPLossDodge = 1123,

        // Casting without target (Self) in case of enemies deaths
        // Defense stack buff
        BuffOnEnemyDeathDefense = 1150,
        BuffOnEnemyDeathAttack = 1151,
        BuffOnEnemyDeathSpeed = 1152,
        BonusOnEnemyDeathActionPoints = 1153,
        BuffOnEnemyDeathDodge = 1154,

        // Casting without target (Self) on soldier turn
        BuffOnTurnAttack = 1180,
        BuffOnTurnDefense = 1181,
        BuffOnTurnSpeed = 1182,
        BuffOnTurnDodge = 1183,

        // Casting without target (Self) on battle start step
        BuffAuraOnStartDefense = 1210,

        // HP buff
        BuffAuraOnStartHP = 1211,
        BuffAuraOnStartAttack = 1212,
        BuffAuraOnStartSpeed = 1213,
        BuffAuraOnStartDodge = 1214,

        // Casting without target (Self) on crit
        BuffAuraOnCritAttack = 1240,
        BuffAuraOnCritCrit = 1241,
        BuffAuraOnCritSpeed = 1242,

        // Casting without target (Self) when dodge in 1 round
        BuffOnDodgeAttack = 1270,

        // Use Ally's speed on 1 round
        BuffOnAttackStealToAllySpeed = 1300,

        // Casting without target (Self) in battle start with chance to crit
        BuffOnStartCrit = 1330,

        // Casting with target (Enemy), just for logging reasons
        // Debuff on critical attack
        DebuffOnCritDefense = 2000,
        DebuffOnCritAttack = 2001,
        DebuffOnCritHP = 2002,
        DebuffOnCritSpeed = 2003,
        PenaltyOnCritActionPoints = 2004,

        // Debuff on any attack
        DebuffOnAttackDefense = 2030,
        DebuffOnAttackAttack = 2031,
        DebuffOnAttackHP = 2032,
        DebuffOnAttackSpeed = 2033,
        /// <summary>
        /// Value is 2044, outside the 2030 to 2034 run; entries here are not in numeric order.
        /// </summary>
        DebuffOnAttackCrit = 2044,
        /// <summary>
        /// Set to 2034 explicitly, so the value does not follow DebuffOnAttackCrit.
        /// </summary>
        PenaltyOnAttackActionPoints = 2034,

        // Casting with target (Ally)
        // Bonus for each ally in PvE
        BonusAttack = 2200, // +% to Atk characteristic, UnitProperty.Attack type
        BonusSpeed = 2201, // +% to Spd characteristic, UnitProperty.Speed type
        BonusHP = 2202, // +% to HP characteristic, UnitProperty.MaxHealth type
        BonusDefense = 2203, // +% to Def characteristic, UnitProperty.Defense type
        BonusDodge = 2204, //+% to Dodge characteristic, UnitProperty.Dodge type

        // Casting with target (Enemy)
        // Bonus for each enemy in PvE
        BonusCritChance = 2301, //+50%(?) to Crit characteristic, UnitProperty.CritChance type
        BonusCritMultiplier = 2302, // +50%(?) to CritMult characteristic,
        BonusHitChance = 2303, //+50%(?) to Hit characteristic, UnitProperty.HitChance
        BonusMinAttackRange = 2304, //min distance bonus
        BonusMaxAttackRange = 2305, //max distance bonus

        // Casting with target (Enemy) applies DOT to him
        BleedingOnAttack = 3000,
        BurningOnAttack = 3001,
        StunOnAttack = 3002,
        PoisoningOnAttack = 3003,
        RicochetOnAttack = 3004,

        // Casting with target (Enemy) on crit
        BleedingOnCrit = 3100,
        StunOnCrit = 3101,
        PanicOnCrit = 3102,

        // Casting with target (Enemy) on owner damaged
        CamouflageOnDamage = 3200,

        // Casting with target (Self) specific
        Knockback = 3201, //disappear for 1 round (cannot go to the FightingArea and cannot hit)
        AfghanSyndrome = 3202, //shoot enemy(Explosion NoMoveNoRange) in FightingArea{Knockback} on Crowbar
        AnEyeForAnEye = 3203, //Counter on attack for melee and range crits
        ReflectDamage = 3204, //Counter on attack for any damage
        Provocation = 3205, //go under fire for 1 round [right before owner]
        ImmunityToStun = 3206, //cannot get stun
        Teleportation = 3207, //teleport to owner
        Critical = 3208,
        Tossing = 3209, // Lauching an enemy toward the sides (knockback)
        LastChance = 3210, // Activates an additional effect if HP is very low
        Rage = 3211, // Activates an additional effectat the battle start
        PowerStrike = 3212, // Activates an additional effect for strong attacks
        Dominator = 3213, // Activates an additional effect at the battle end

        // Signature skill effects
        SignatureDebuffOnCritDefense = 10100,
        SignatureStunOnCrit = 10101,
        SignatureBleedingOnCrit = 10102,
        SignatureLifesteal = 10103,
        SignatureBonusHP = 10104,
        SignatureBuffByHPLossDefense = 10105,
        SignatureBuffByHPLossAttack = 10106,
        SignatureBuffOnEnemyDeathAttack = 10107,
        SignatureBuffOnTurnAttack = 10108,
        SignatureBuffAuraOnStartDefense = 10109,
        SignatureBuffAuraOnStartHP = 10110,
        SignatureBuffAuraOnStartAttack = 10111,
        SignatureBonusOnAttackActionPoints = 10112,
        SignatureStunOnAttack = 10113,
        SignatureDebuffOnAttackSpeed = 10114,
        SignatureCrit = 10115,
        SignatureAnotherStunOnCrit = 10116,
        SignaturePanicOnAttack = 10117,
        SignatureResistanceBlind = 10118,
        SignatureDebuffOnAttackHitChance = 10119,

        // Synergy skill effects
        SynergyBonusAttack = 10200,
        SynergyBonusSpeed = 10201,
        SynergyBonusHP = 10202,
        SynergyBonusDefense = 10203,
        SynergyBonusDodge = 10204,
        SynergyBonusCritChance = 10301,
        SynergyBonusCritMultiplier = 10302,
        SynergyBonusHitChance = 10303,
        SynergyBonusMinAttackRange = 10304,
        SynergyBonusMaxAttackRange = 10305,

        Unarmed = 105,
        None = -1
    }
}
