/*
 * Builds soldier game objects from Resources prefabs for battle, base and fighting scenes. Each
 * public builder instantiates a template, names it, attaches a SoldierAvatar and initializes the
 * animated soldier and view components. The avatar comes from the template or is built from a
 * weapon-specific prefab. Layers and rank-based weapon looks are applied last.
 * CreateSoldierAvatarWithWeapon loads a "SoldierWith<weapon>" prefab, falling back to a default
 * one, and initializes the weapon before building the body from the signature.
 */
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using System;
using UnityEngine;

public sealed class SoldierAssembler
{
    private const float TROOPER_SCALE_FACTOR = 1.4f;
    private const float ENEMY_SCALE_FACTOR = 1.5f;

    public static BattleSoldierView CreateBattleSoldier(BattleSoldier battleSoldier)
    {
        AssertUtils.NotNull(battleSoldier, "soldier");
        GameObject instance = CreateSoldierGo("Soldiers/Templates/BattleSoldierTemplate");
        instance.name = string.Format("{0}_Soldier#{1}", battleSoldier.Identity.Camp, battleSoldier.Identity.Id);
        // Enemies are scaled 1.5 and troopers 1.4 on the root; the avatar is parented under this
        // root later and so inherits the scale.
        if (SoldierSpecializationUtils.IsEnemySoldier(battleSoldier.Signature.Specialization))
        {
            instance.transform.localScale = new Vector3(ENEMY_SCALE_FACTOR, ENEMY_SCALE_FACTOR, ENEMY_SCALE_FACTOR);
        }
        else
        {
            instance.transform.localScale = new Vector3(TROOPER_SCALE_FACTOR, TROOPER_SCALE_FACTOR, TROOPER_SCALE_FACTOR);
        }
        // The avatar is built with the default Private rank, so the real rank is applied again at
        // the end of this method.
        var soldierAvatar = CreateSoldierAvatarWithWeapon(battleSoldier.CurrentWeapon, battleSoldier.Signature);
        var animatedSoldier = instance.GetComponent<BattleAnimatedSoldier>();
        animatedSoldier.SetSoldierAvatar(soldierAvatar);
        animatedSoldier.Initialize(FightingAnimatedSoldier.DefaultIdleState.Steady);

        var soldierView = instance.GetComponent<BattleSoldierView>();
        soldierView.Initialize(battleSoldier);
        SetSoldierPivot(soldierAvatar.transform, instance.transform);
        // Runs after SetSoldierPivot so the layer, named after the camp, also reaches the avatar
        // now under the root. A camp with no matching layer throws.
        SetLayer(soldierView.transform, battleSoldier.Identity);

        SetupSoldierWeaponByRank(soldierAvatar, battleSoldier.Rank);

        return soldierView;
    }

    public static PlayerAnimatedSoldierView CreateAnimatedSoldier(PlayerSoldier soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");
        GameObject instance = CreateSoldierGo("Soldiers/MilitaryBase/UnoccupiedSoldier");
        instance.name = string.Format("{0} #{1}", soldier.Passport.Name, soldier.Passport.Id);
        // Unlike the other builders, this template already holds its avatar. Only the body is
        // built from the signature, and no weapon or rank look is set up.
        SoldierAvatar soldierAvatar = instance.GetComponentInChildren<SoldierAvatar>();
        soldierAvatar.BuildAvatar(soldier.Passport.Signature);
        var animatedSoldier = instance.GetComponent<AnimatedSoldier>();
        animatedSoldier.SetSoldierAvatar(soldierAvatar);
        var soldierView = instance.GetComponent<PlayerAnimatedSoldierView>();
        soldierView.Initialize(soldier);

        instance.transform.SetLayerRecursively(LayerMask.NameToLayer("RealtimeLight"));

        return soldierView;
    }

    public static PlayerAnimatedSoldierView CreateFightingSoldier(PlayerSoldier soldier, WeaponName weaponName)
    {
        AssertUtils.NotNull(soldier, "soldier");
        GameObject instance = CreateSoldierGo("Soldiers/MilitaryBase/FightingSoldier");
        instance.name = string.Format("{0} #{1}", soldier.Passport.Name, soldier.Passport.Id);
        SoldierAvatar soldierAvatar = CreateSoldierAvatarWithWeapon(weaponName, soldier.Passport.Signature);
        var animatedSoldier = instance.GetComponent<FightingAnimatedSoldier>();
        animatedSoldier.SetSoldierAvatar(soldierAvatar);
        animatedSoldier.Initialize(FightingAnimatedSoldier.DefaultIdleState.Ready);
        var soldierView = instance.GetComponent<FightingAnimatedSoldierView>();
        soldierView.Initialize(soldier);
        SetSoldierPivot(soldierAvatar.transform, instance.transform);

        // HACK Update animator to setup animator to correct postion
        soldierAvatar.GetComponent<Animator>().Update(1f);

        instance.transform.SetLayerRecursively(LayerMask.NameToLayer("RealtimeLight"));

        SetupSoldierWeaponByRank(soldierAvatar, soldier.Progress.Rank);
        return soldierView;
    }

    /// <summary>
    /// The weapon is initialized before BuildAvatar. The rank look uses soldierRank, Private unless
    /// given, so callers with a real rank apply it again afterward.
    /// </summary>
    public static SoldierAvatar CreateSoldierAvatarWithWeapon(WeaponName weapon, Dranera.Troopers.Common.SoldierSignature soldierSignature, Dranera.Troopers.Common.SoldierRank soldierRank = Dranera.Troopers.Common.SoldierRank.Private)
    {
        GameObject soldierWithWeaponPrefab = GetSoldierWithWeaponPrefab(weapon);
        GameObject avatarGO = UnityEngine.Object.Instantiate(soldierWithWeaponPrefab);
        var soldierAvatar = avatarGO.GetComponent<SoldierAvatar>();
        soldierAvatar.InitializeWeapon(weapon);
        soldierAvatar.BuildAvatar(soldierSignature);

        SetupSoldierWeaponByRank(soldierAvatar, soldierRank);

        // HACK Update animator to setup animator to correct postion
        soldierAvatar.GetComponent<Animator>().Update(1f);
        return soldierAvatar;
    }

    private static GameObject CreateSoldierGo(string prefabPath)
    {
        IResourceHelper resourceHelper = GetResourceHelper();
        var blank = resourceHelper.LoadPrefab(prefabPath);
        return UnityEngine.Object.Instantiate(blank);
    }

    private static IResourceHelper GetResourceHelper()
    {
        return new ResourcesHelper(false, false);
    }

    private static void SetSoldierPivot(Transform soldierTransform, Transform pivot)
    {
        // SetParent keeps the world pose by default, so Reset(true) runs on the avatar only after
        // it is under the pivot.
        soldierTransform.SetParent(pivot.transform);
        soldierTransform.Reset(true);
    }

    private static GameObject GetSoldierWithWeaponPrefab(WeaponName weapon)
    {
        IResourceHelper resourceHelper = GetResourceHelper();
        string soldierPrefabName = GetTemplatePrefabName(weapon);
        string soldierPath = string.Format("{0}{1}", "Soldiers/SoldiersWithWeapons/", soldierPrefabName);
        GameObject prefab = resourceHelper.LoadPrefab(soldierPath);
        // A missing weapon prefab falls back to "SoldierWithRLDefault". If that is missing too,
        // null is returned and reaches Instantiate in CreateSoldierAvatarWithWeapon.
        if (!prefab)
        {
            Logger.LogError(string.Format("Cannot find avatar with weapon {0}, load default avatar with assault rifle", weapon));
            soldierPath = string.Format("{0}{1}", "Soldiers/SoldiersWithWeapons/", "SoldierWithRLDefault");
            prefab = resourceHelper.LoadPrefab(soldierPath);
        }

        return prefab;
    }

    private static void SetupSoldierWeaponByRank(SoldierAvatar soldierAvatar, Dranera.Troopers.Common.SoldierRank soldierRank)
    {
        // Does nothing when the avatar has no weapon object, or when no WeaponByRankCustomizer is
        // found on it or its children.
        if (soldierAvatar.WeaponObject != null)
        {
            var weaponCustomizer = soldierAvatar.WeaponObject.GetComponentInChildren<WeaponByRankCustomizer>();
            if (weaponCustomizer != null)
            {
                weaponCustomizer.Setup(soldierAvatar.Weapon, soldierRank);
            }
        }
    }

    private static string GetTemplatePrefabName(WeaponName weaponName)
    {
        string weaponSuffix;
        // All grenade-type weapons share one template, e.g. C4 gives "SoldierWithGrenade". Any
        // other weapon uses its enum name, so a weapon called X needs a "SoldierWithX" prefab.
        switch (weaponName)
        {
            case WeaponName.GrenadeLemon:
            case WeaponName.AcidGrenade:
            case WeaponName.GrenadeSmoke:
            case WeaponName.C4:
            case WeaponName.ConcussionGrenade:
                weaponSuffix = "Grenade";
                break;
            default:
                weaponSuffix = weaponName.ToString();
                break;
        }

        return string.Format("SoldierWith{0}", weaponSuffix);
    }

    private static void SetLayer(Transform soldierTransform, Dranera.Troopers.Common.Simulation.SoldierIdentity identity)
    {
        string layerName = identity.Camp.ToString();
        // Checks that the layer exists first, since NameToLayer returns -1 for an unknown name;
        // the throw happens before any layer is changed.
        if (!UnityUtils.GetLayers().Contains(layerName))
        {
            throw new System.ArgumentException(string.Format("There is no layer in the game with name {0}", layerName));
        }
        int layer = LayerMask.NameToLayer(layerName);
        soldierTransform.SetLayerRecursively(layer);
    }
}
