/*
 * Translates game state into audio keys for the shared AudioController and declares the key enums
 * the sound code uses. The scene and soldier-class lookups throw ArgumentOutOfRangeException for
 * values they don't map. The resource and collect lookups log an error and return None, and the
 * consumable-use and Battle lookups fall back to None silently. The nested Battle class keys each
 * weapon decision on WeaponAttackInfo.WeaponName, with IsPrimaryAttack and a shot count picking
 * variants for a few weapons. Enum members with explicit numbers keep those numbers whatever their
 * order, while members without one count up from the previous member.
 */
using System;

using Dranera.Troopers.Common;

public static class AudioKeys
{
    /// <summary>
    /// Gives battle music only for the six map scenes; Unknown, Start, MilitaryBase, Registration,
    /// Initialization and any other value throw, so a caller must be in one of those maps.
    /// BattleMusicController.StartBattleMusic reaches this through the loaded scene.
    /// </summary>
    public static AudioKeys.MusicKey GetBattleMusicByScene(Scene scene)
    {
        switch (scene)
        {
            case Scene.EagleNest:
                return AudioKeys.MusicKey.BattleEagleNest;
            case Scene.Jungle:
                return AudioKeys.MusicKey.BattleJungle;
            case Scene.Manhattan:
                return AudioKeys.MusicKey.BattleNewYork;
            case Scene.Bangkok:
                return AudioKeys.MusicKey.BattleBangkok;
            case Scene.Career:
                return AudioKeys.MusicKey.BattleCareer;
            case Scene.SevernyLane:
                return AudioKeys.MusicKey.BattleSevernyLane;
            default:
                // This one-string constructor stores "scene" as the parameter name rather than as
                // a message.
                throw new ArgumentOutOfRangeException("scene");
        }
    }

    /// <summary>
    /// Unlike the battle lookup, this also covers the non-map scenes: Unknown, Start, MilitaryBase
    /// and Registration share the InGame track, and only values outside the listed cases throw.
    /// BattleMusicController plays the result on Channel1 in its Start.
    /// </summary>
    public static MusicKey GetMusicKeyByScene(Scene scene)
    {
        switch (scene)
        {
            case Scene.Unknown:
            case Scene.Start:
            case Scene.MilitaryBase:
            case Scene.Registration:
                return AudioKeys.MusicKey.InGame;

            case Scene.Manhattan:
                return AudioKeys.MusicKey.MapNewYork;

            case Scene.EagleNest:
                return AudioKeys.MusicKey.MapEagleNest;

            case Scene.Jungle:
                return AudioKeys.MusicKey.MapJungle;

            case Scene.Bangkok:
                return AudioKeys.MusicKey.MapBangkok;

            case Scene.Career:
                return AudioKeys.MusicKey.MapCareer;

            case Scene.SevernyLane:
                return AudioKeys.MusicKey.MapSevernyLane;

            case Scene.Initialization:
                // Initialization is the one scene mapped to no track; it returns None instead of
                // throwing.
                return AudioKeys.MusicKey.None;

            default:
                // The scene value is built into the string, so an undefined value 42 gives "scene
                // = 42", and the one-string constructor still treats this text as the parameter
                // name.
                throw new ArgumentOutOfRangeException("scene = " + scene);
        }
    }

    /// <summary>
    /// Picks the per-class Focus sound for each of the six soldier classes; the generic UISfx.Focus
    /// is never returned, and any other class value throws.
    /// </summary>
    public static AudioKeys.UISfx GetSoldierVoiceKey(Dranera.Troopers.Common.SoldierClass soldierClass)
    {
        switch (soldierClass)
        {
            case Dranera.Troopers.Common.SoldierClass.Rocketeer:
                return AudioKeys.UISfx.FocusRocketeer;
            case Dranera.Troopers.Common.SoldierClass.Commando:
                return AudioKeys.UISfx.FocusCommando;
            case Dranera.Troopers.Common.SoldierClass.Sniper:
                return AudioKeys.UISfx.FocusSniper;
            case Dranera.Troopers.Common.SoldierClass.Spy:
                return AudioKeys.UISfx.FocusSpy;
            case Dranera.Troopers.Common.SoldierClass.Rambo:
                return AudioKeys.UISfx.FocusRambo;
            case Dranera.Troopers.Common.SoldierClass.Scout:
                return AudioKeys.UISfx.FocusScout;
            default:
                throw new ArgumentOutOfRangeException("soldierClass");
        }
    }

    /// <summary>
    /// Unlisted resource types don't throw: they log an error and return None, so the caller
    /// receives None instead of an exception.
    /// </summary>
    public static AudioKeys.UISfx GetCollectResourceSFXKey(TopPanelResource resourceType)
    {
        switch (resourceType)
        {
            case TopPanelResource.Cash:
                return AudioKeys.UISfx.CollectCash;
            case TopPanelResource.Gold:
                return AudioKeys.UISfx.CollectGold;
            case TopPanelResource.GloryPoints:
                return AudioKeys.UISfx.CollectGloryPoints;
            default:
                // The second argument names the log group; both logging lookups in this class use
                // UNGROUPED.
                Logger.LogError(string.Format("No collect SFX found for the resource type {0}.", resourceType), "UNGROUPED");
                return AudioKeys.UISfx.None;
        }
    }

    /// <summary>
    /// EnergySmall and EnergyBig share CollectEnergy; any other consumable logs an error and yields
    /// None, as in the resource lookup.
    /// </summary>
    public static AudioKeys.UISfx GetCollectConsumableSFXKey(Dranera.Troopers.Common.ConsumableItemName consumableItemName)
    {
        switch (consumableItemName)
        {
            case Dranera.Troopers.Common.ConsumableItemName.EnergySmall:
            case Dranera.Troopers.Common.ConsumableItemName.EnergyBig:
                return AudioKeys.UISfx.CollectEnergy;
            case Dranera.Troopers.Common.ConsumableItemName.Heal:
                return AudioKeys.UISfx.CollectHeal;
            case Dranera.Troopers.Common.ConsumableItemName.Revive:
                return AudioKeys.UISfx.CollectRevive;
            case Dranera.Troopers.Common.ConsumableItemName.AirStrike:
                return AudioKeys.UISfx.CollectAirStrike;
            default:
                Logger.LogError(string.Format("No collect SFX found for the consumable type {0}.", consumableItemName), "UNGROUPED");
                return AudioKeys.UISfx.None;
        }
    }

    /// <summary>
    /// Only Heal and Revive have a use sound. Every other consumable returns None without logging,
    /// unlike the collect lookup above, so a None from here leaves no log entry.
    /// </summary>
    public static AudioKeys.UISfx GetConsumableUseSFXKey(Dranera.Troopers.Common.ConsumableItemName consumableItemName)
    {
        switch (consumableItemName)
        {
            case Dranera.Troopers.Common.ConsumableItemName.Heal:
                return AudioKeys.UISfx.TacticHeal;
            case Dranera.Troopers.Common.ConsumableItemName.Revive:
                return AudioKeys.UISfx.TacticResurrection;
            default:
                return AudioKeys.UISfx.None;
        }
    }

    /// <summary>
    /// Members take implicit values: None is 0 and MilitaryBase is 1.
    /// </summary>
    public enum MusicClipKey
    {
        None,
        MilitaryBase
    }

    /// <summary>
    /// Every member has an explicit number, so members can be reordered without effect, but
    /// renumbering changes what any stored value means. Map and battle keys aren't a fixed offset
    /// apart: NewYork is 6 and 7 but Jungle is 2 and 5, so pair them through the scene lookups
    /// rather than by arithmetic.
    /// </summary>
    public enum MusicKey
    {
        None = 0,
        InGame = 1,
        MapJungle = 2,
        BattleJungle = 5,
        MapNewYork = 6,
        BattleNewYork = 7,
        MapEagleNest = 10,
        BattleEagleNest = 11,
        MapBangkok = 12,
        BattleBangkok = 13,
        MapCareer = 14,
        BattleCareer = 15,
        MapSevernyLane = 16,
        BattleSevernyLane = 17
    }

    /// <summary>
    /// None is implicitly 0 and the rest are explicit. ButtonSound keeps its two sounds in public
    /// fields of this type, which Unity serializes by number, so renumbering a member changes which
    /// sound existing buttons play.
    /// </summary>
    public enum UISfx
    {
        None,
        ButtonClick = 1,
        Focus = 7,
        FocusCommando = 9,
        FocusRocketeer = 10,
        FocusScout = 11,
        FocusSniper = 12,
        FocusSpy = 13,
        FocusRambo = 14,
        TacticResurrection = 15,
        TacticSelectEnemy = 16,
        TacticSelectTrooper = 17,
        Airstrike = 18,
        Money = 19,
        Upgrade = 20,
        LevelUp = 21,
        RankUp = 22,
        CollectCash = 23,
        CollectGold = 24,
        CollectGloryPoints = 25,
        ChestNextCard = 37,
        ChestFallOpen = 38,
        ChestOpenEnvelope = 39,
        PopupInTone = 40,
        RewardBop = 41,
        BreakDownSkillTone = 42,
        UpgradeSkillTone = 43,
        EquipTone = 44,
        RemoveTone = 45,
        CounterUp = 46,
        CounterDown = 47,
        CollectRewardTone = 48,
        CollectAirStrike = 49,
        CollectEnergy = 50,
        CollectHeal = 51,
        CollectRevive = 52,
        TacticHeal = 53,
        Recruitment = 54,
        Defeat = 100,
        Victory = 101,
        CompleteCampaign = 102,
        BattleStart = 103,
        MapChipIdle = 201,
        MapChipMoveForward = 202,
        MapChipTurns = 203
    }

    /// <summary>
    /// Values are implicit, counting from Cutscene1 = 0, so None is 8 and CutsceneCheReveal is 9;
    /// inserting a member before the end shifts every value after it.
    /// </summary>
    public enum Cutscenes
    {
        Cutscene1,
        Cutscene2,
        CutsceneSpyResque,
        CutsceneHypnosys1,
        CutsceneHypnosys2,
        CutsceneFinal,
        CutsceneCommandoReturn,
        CutsceneOpening,
        None,
        CutsceneCheReveal
    }

    /// <summary>
    /// None through FightingSquadPreview count up from 0, so BASE is 4 and FightingSquadPreview is
    /// 5, and FocusTrooper is set to 9. MilitaryBaseSoundController mutes and unmutes only BASE and
    /// FightingSquadPreview.
    /// </summary>
    public enum Bus
    {
        None,
        UI,
        WEAPONS,
        AMBIENT,
        BASE,
        FightingSquadPreview,
        FocusTrooper = 9
    }

    /// <summary>
    /// Trigger components hold this type in serialized fields, which Unity stores by number, and
    /// EnvironmentSfxTrigger.PlaySFXWithKey also parses member names from strings. Renumbering a
    /// member therefore changes what existing triggers play, and renaming one changes which strings
    /// parse.
    /// </summary>
    public enum EnvironmentSfx
    {
        None,
        BattleStreet = 28,
        RocketLauncherHit = 33,
        BoxIdle = 34,
        BoxSingle = 35,
        BoxDouble = 36,
        BoxTripple = 37,
        Campfire = 40,
        Helicopter = 41,
        ChestStart = 53,
        ChestStop = 54,
        JungleBackground = 1000,
        EaglesNestBackground = 1001,
        ManhattanBackground = 1002,
        BangkokBackground = 1003,
        CareerBackground = 1004,
        SevernyLaneBackground = 1005
    }

    /// <summary>
    /// Values are implicit, running from None = 0 to IdleGuitar = 7. SoldierSlotSfxTrigger both
    /// serializes this type and parses it by name, so inserting a member shifts stored numbers and
    /// renaming one breaks string keys.
    /// </summary>
    public enum SoldierSlotSfx
    {
        None,
        IdleKnife,
        IdleRiffleCleaning,
        IdleLumber,
        IdleDarts,
        IdleGunDiassemble,
        IdleSelfie,
        IdleGuitar
    }

    /// <summary>
    /// Weapon sound lookups for combat. Each method here switches on the weapon name, and a weapon
    /// missing from a switch falls into its default.
    /// </summary>
    public static class Battle
    {
        /// <summary>
        /// True for the assault rifles, machine guns, knife, shocker, katana, fists and
        /// WeaponName.None. Any weapon not listed here, such as the shotguns, launchers, pistols,
        /// Rifle weapons and grenades, gives false.
        /// </summary>
        public static  bool HasWeaponSingleAttackSfx(WeaponAttackInfo weaponAttackInfo)
        {
            Dranera.Troopers.Common.Simulation.WeaponName weaponName = weaponAttackInfo.WeaponName;

            switch (weaponName)
            {
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultM16:
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultACR:
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultSteyr:
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultAK47:
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultF2000:
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultM14:
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineMinigun:
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineLewis:
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineM249:
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineMaxim:
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineGatlingLaser:
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeKnife:
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeShocker:
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeKatana:
            case Dranera.Troopers.Common.Simulation.WeaponName.Fists:
            case Dranera.Troopers.Common.Simulation.WeaponName.None:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// True for exactly the three Fire launcher variants, the same set for which
        /// GetTargetHitAdditionalSfx returns FireWeaponHit; adding a weapon to one switch without
        /// the other lets the two disagree.
        /// </summary>
        public static bool HasAdditionalHitSfx(WeaponAttackInfo weaponAttackInfo)
        {
            switch (weaponAttackInfo.WeaponName)
            {
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireSingleRocket:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireM202:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireJavelin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the firing sound for an attack, and most weapons map one to one. IsPrimaryAttack
        /// picks the variant for AssaultF2000, AssaultM14 and ShotgunHook, and shotsCount matters
        /// only for a primary AssaultM14 attack. MeleeKatana and any unlisted weapon return None.
        /// </summary>
        public static AudioKeys.Battle.BattleSfx GetWeaponAttackSfx(WeaponAttackInfo weaponAttackInfo, int shotsCount)
        {
            Dranera.Troopers.Common.Simulation.WeaponName weaponName = weaponAttackInfo.WeaponName;

            switch (weaponName)
            {
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultM16:
                return AudioKeys.Battle.BattleSfx.AssaultM16;
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultACR:
                return AudioKeys.Battle.BattleSfx.AssaultACR;
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultSteyr:
                return AudioKeys.Battle.BattleSfx.AssaultSteyr;
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultAK47:
                return AudioKeys.Battle.BattleSfx.AssaultAK47;
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultF2000:
                // A secondary F2000 attack uses the underbarrel grenade sound; its hit sound comes
                // from GetTargetHitSfx.
                return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.Battle.BattleSfx.AssaultRifleF2000 : AudioKeys.Battle.BattleSfx.AssaultRifleF2000UnderbarrelGrenade;
            case Dranera.Troopers.Common.Simulation.WeaponName.AssaultM14:
                // A primary M14 attack picks by shot count: 1 shot gives Short and 3 give Long. A
                // secondary M14 attack returns the same underbarrel grenade key as the F2000.
                return weaponAttackInfo.IsPrimaryAttack ? GetAssaultRifleM14Sfx(shotsCount) : AudioKeys.Battle.BattleSfx.AssaultRifleF2000UnderbarrelGrenade;
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineMinigun:
                return AudioKeys.Battle.BattleSfx.MachineMinigun;
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineLewis:
                return AudioKeys.Battle.BattleSfx.MachineLewis;
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineM249:
                return AudioKeys.Battle.BattleSfx.MachineM249;
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineMaxim:
                return AudioKeys.Battle.BattleSfx.MachineMaxim;
            case Dranera.Troopers.Common.Simulation.WeaponName.MachineGatlingLaser:
                return AudioKeys.Battle.BattleSfx.GatlingLaser;
            case Dranera.Troopers.Common.Simulation.WeaponName.ShotgunRemington:
                return AudioKeys.Battle.BattleSfx.ShotgunRemington;
            case Dranera.Troopers.Common.Simulation.WeaponName.ShotgunSpas12:
                return AudioKeys.Battle.BattleSfx.ShotgunSpas12;
            case Dranera.Troopers.Common.Simulation.WeaponName.ShotgunJackhammer:
                return AudioKeys.Battle.BattleSfx.ShotgunJackhammer;
            case Dranera.Troopers.Common.Simulation.WeaponName.Mark4:
                return AudioKeys.Battle.BattleSfx.ShotgunMark4;
            case Dranera.Troopers.Common.Simulation.WeaponName.ShotgunHook:
                // Primary plays the shot sound and secondary the hook; HookLauncher below reuses
                // the hook key.
                return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.Battle.BattleSfx.HookShotgunShot : AudioKeys.Battle.BattleSfx.HookShotgunHook;
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherSingleRocket:
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireSingleRocket:
                // The Fire launcher variants fire with the same sound as their plain launchers;
                // within this class they differ only in the additional hit key and in
                // HasAdditionalHitSfx.
                return AudioKeys.Battle.BattleSfx.LauncherSingleRocket;
            case Dranera.Troopers.Common.Simulation.WeaponName.HookLauncher:
                return AudioKeys.Battle.BattleSfx.HookShotgunHook;
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherShocking:
                return AudioKeys.Battle.BattleSfx.ShockingLauncher;
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherM202:
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireM202:
                return AudioKeys.Battle.BattleSfx.LauncherM202;
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherJavelin:
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireJavelin:
                return AudioKeys.Battle.BattleSfx.LauncherJavelin;
            case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireGrenade:
                return AudioKeys.Battle.BattleSfx.LauncherFireGrenade;
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeKnife:
                return AudioKeys.Battle.BattleSfx.Knife;
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeShocker:
                return AudioKeys.Battle.BattleSfx.Shocker;
            case Dranera.Troopers.Common.Simulation.WeaponName.MeleeKatana:
                return AudioKeys.Battle.BattleSfx.None;
            case Dranera.Troopers.Common.Simulation.WeaponName.Fists:
            // WeaponName.None counts as an unarmed attack and gets the punch sound, and
            // HasWeaponSingleAttackSfx also returns true for it.
            case Dranera.Troopers.Common.Simulation.WeaponName.None:
                return AudioKeys.Battle.BattleSfx.FacePunch;
            case Dranera.Troopers.Common.Simulation.WeaponName.PistolMagnum:
                return AudioKeys.Battle.BattleSfx.PistolMagnum;
            case Dranera.Troopers.Common.Simulation.WeaponName.PistolDesertEagle:
                return AudioKeys.Battle.BattleSfx.PistolDesertEagle;
            case Dranera.Troopers.Common.Simulation.WeaponName.PistolSignal:
                return AudioKeys.Battle.BattleSfx.SignalGun;
            case Dranera.Troopers.Common.Simulation.WeaponName.Magnum2:
                return AudioKeys.Battle.BattleSfx.Magnum2;
            case Dranera.Troopers.Common.Simulation.WeaponName.RifleSVD:
                return AudioKeys.Battle.BattleSfx.RifleSVD;
            case Dranera.Troopers.Common.Simulation.WeaponName.RifleBarret:
                return AudioKeys.Battle.BattleSfx.RifleBarret;
            case Dranera.Troopers.Common.Simulation.WeaponName.RifleL96:
                return AudioKeys.Battle.BattleSfx.RifleL96;
            case Dranera.Troopers.Common.Simulation.WeaponName.RifleTwin:
                return AudioKeys.Battle.BattleSfx.RifleTwin;
            case Dranera.Troopers.Common.Simulation.WeaponName.RifleLaser:
                return AudioKeys.Battle.BattleSfx.LaserRifle;
            case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeLemon:
            case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeBlindness:
            case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeStunning:
            case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeVacuum:
                // Four grenade types share one throw sound, while GetTargetHitSfx gives them their
                // own hit sounds, with GrenadeLemon reusing the rocket hit.
                return AudioKeys.Battle.BattleSfx.DeafenBlindnessGrenade;
            case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeMolotov:
                return AudioKeys.Battle.BattleSfx.MolotovCocktail;
            default:
                return AudioKeys.Battle.BattleSfx.None;
            }
        }

        /// <summary>
        /// Returns the extra hit key, FireWeaponHit, for the three Fire launchers, which is the
        /// same set HasAdditionalHitSfx accepts; every other weapon gets None.
        /// </summary>
        public static AudioKeys.Battle.BattleSfx GetTargetHitAdditionalSfx(WeaponAttackInfo weaponAttackInfo)
        {
            switch (weaponAttackInfo.WeaponName)
            {
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireSingleRocket:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireM202:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireJavelin:
                    return AudioKeys.Battle.BattleSfx.FireWeaponHit;
                default:
                    return AudioKeys.Battle.BattleSfx.None;
            }
        }

        /// <summary>
        /// Returns the impact sound for projectile and grenade weapons. For AssaultF2000 and
        /// AssaultM14, only the secondary attack has one (grenade hit and molotov hit), and the
        /// primary returns None. Weapons without a case, such as the bullet weapons, also get None.
        /// </summary>
        public static AudioKeys.Battle.BattleSfx GetTargetHitSfx(WeaponAttackInfo weaponAttackInfo)
        {
            switch (weaponAttackInfo.WeaponName)
            {
                case Dranera.Troopers.Common.Simulation.WeaponName.AssaultF2000:
                    return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.Battle.BattleSfx.None : AudioKeys.Battle.BattleSfx.AssaultRifleF2000GrenadeHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.AssaultM14:
                    return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.Battle.BattleSfx.None : AudioKeys.Battle.BattleSfx.MolotovCocktailHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherSingleRocket:
                case Dranera.Troopers.Common.Simulation.WeaponName.HookLauncher:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireSingleRocket:
                case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeLemon:
                    // GrenadeLemon and HookLauncher share the single-rocket hit with both
                    // single-rocket launcher variants.
                    return AudioKeys.Battle.BattleSfx.LauncherSingleRocketHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherShocking:
                    return AudioKeys.Battle.BattleSfx.ShockingLauncherHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherM202:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireM202:
                    return AudioKeys.Battle.BattleSfx.LauncherM202Hit;
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherJavelin:
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireJavelin:
                    return AudioKeys.Battle.BattleSfx.LauncherJavelinHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.LauncherFireGrenade:
                    return AudioKeys.Battle.BattleSfx.LauncherFireGrenadeHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.PistolSignal:
                    return AudioKeys.Battle.BattleSfx.SignalGunHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeMolotov:
                    return AudioKeys.Battle.BattleSfx.MolotovCocktailHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeBlindness:
                    return AudioKeys.Battle.BattleSfx.BlindnessGrenadeHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeStunning:
                    return AudioKeys.Battle.BattleSfx.DeafenGrenadeHit;
                case Dranera.Troopers.Common.Simulation.WeaponName.GrenadeVacuum:
                    return AudioKeys.Battle.BattleSfx.VacuumGrenadeHit;
                default:
                    return AudioKeys.Battle.BattleSfx.None;
            }
        }

        /// <summary>
        /// Takes a bare WeaponName rather than a WeaponAttackInfo, so it can't tell primary from
        /// secondary. Every AssaultF2000 hit, of either attack, gets the ricochet key, and all
        /// other weapons get None.
        /// </summary>
        public static AudioKeys.Battle.BattleSfx GetWeaponHitEffectSfx(Dranera.Troopers.Common.Simulation.WeaponName weapon)
        {
            if (weapon == Dranera.Troopers.Common.Simulation.WeaponName.AssaultF2000)
            {
                return AudioKeys.Battle.BattleSfx.AssaultRifleF2000Ricochet;
            }
            else
            {
                return AudioKeys.Battle.BattleSfx.None;
            }
        }

        /// <summary>
        /// Any count above 1 picks Long; exactly 1, and also 0 or a negative count, pick Short.
        /// </summary>
        private static AudioKeys.Battle.BattleSfx GetAssaultRifleM14Sfx(int shotsCount)
        {
            if (shotsCount > 1)
            {
                return AudioKeys.Battle.BattleSfx.AssaultRifleM14Long;
            }
            else
            {
                return AudioKeys.Battle.BattleSfx.AssaultRifleM14Short;
            }
        }

        /// <summary>
        /// Members are numbered explicitly, so give a new member a number no other member uses; two
        /// names sharing a number compare equal.
        /// </summary>
        public enum BattleSfx
        {
            None,
            Knife = 1,
            AssaultM16 = 2,
            MachineMinigun = 3,
            LauncherSingleRocket = 4,
            RifleSVD = 5,
            ShotgunRemington = 6,
            PistolDesertEagle = 7,
            ShotgunSpas12 = 8,
            ShotgunJackhammer = 9,
            MolotovCocktail = 10,
            BlindnessGrenade = 11,
            DeafenGrenade = 12,
            Quadrocopter = 13,
            ShockingLauncher = 14,
            ShockingLauncherHit = 15,
            LauncherFireGrenade = 16,
            LauncherFireGrenadeHit = 17,
            Stone = 18,
            Shocker = 19,
            Crossbow = 20,
            LaserRifle = 21,
            Net = 22,
            PistolMagnum = 23,
            SignalGun = 24,
            RifleBarret = 25,
            DeafenBlindnessGrenade = 26,
            DeafenBlindnessGrenadeMiss = 27,
            DeafenGrenadeHit = 28,
            BlindnessGrenadeHit = 29,
            MolotovCocktailHit = 30,
            LauncherSingleRocketHit = 31,
            SignalGunHit = 32,
            StoneHit = 33,
            StoneFatal = 34,
            FacePunch = 35,
            KnifeFatal = 36,
            Teleport = 37,
            Suffer = 39,
            Regeneration = 40,
            DeathEnemy = 41,
            DeathTrooper = 42,
            AssaultAK47 = 43,
            Magnum2 = 44,
            MachineMaxim = 45,
            LauncherM202 = 46,
            ShotgunMark4 = 47,
            RifleL96 = 48,
            AssaultRifle4Long = 49,
            LauncherM202Hit = 51,
            AfghanSyndrome = 52,
            Provocation = 53,
            Invisibility = 54,
            Katana01 = 55,
            Katana02 = 56,
            Katana03 = 57,
            KatanaIdle = 58,
            VacuumGrenadeHit = 59,
            AnEyeForAnEye = 60,
            ReflectDamage = 61,
            InstantKarma = 62,
            InstantKarmaPlant = 63,
            InstantKarmaWeight = 64,
            InstantKarmaBooks = 65,
            InstantKarmaBall = 66,
            InstantKarmaAnvil = 67,
            InstantKarmaTV = 68,
            Bleeding = 69,
            GatlingLaser = 70,
            Guitar1 = 71,
            Guitar2 = 72,
            RifleTwin = 73,
            AssaultRifleF2000 = 74,
            AssaultRifleF2000UnderbarrelGrenade = 75,
            AssaultRifleF2000Ricochet = 76,
            GatlingLaserIdle = 77,
            AssaultRifleF2000GrenadeHit = 78,
            HookShotgunShot = 79,
            HookShotgunHook = 80,
            AssaultRifleM14Long = 81,
            AssaultRifleM14Short = 82,
            MotorbikeMoving = 83,
            MotorbikeBrake = 84,
            AssaultACR = 85,
            MachineLewis = 86,
            MachineM249 = 87,
            AssaultSteyr = 88,
            LauncherJavelin = 89,
            LauncherJavelinHit = 90,
            FireWeaponHit = 91,

            PlayerTroopHunter = 92,
            EnemyHunter = 93
        }
    }
}
