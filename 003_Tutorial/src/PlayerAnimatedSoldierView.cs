/*
 * Links a player soldier's data to its animated view. Initialize stores the soldier and subscribes
 * to its rank and level upgrades, each playing the matching visual effect at this transform plus a
 * UI sound, and OnDestroy unsubscribes. Subclasses extend the reaction through the virtual
 * OnSoldierRankUp and OnSoldierLevelUp.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatedSoldier))]
public class PlayerAnimatedSoldierView : MonoBehaviour
{
    private const string DEFAULT_SOLDIER_IDLE_ANIMATION_NAME = "DefaultSoldierIdle";

    protected AnimatedSoldier animatedSoldier;
    protected PlayerSoldier soldier;

    public AnimatedSoldier AnimatedSoldier
    {
        get { return animatedSoldier; }
    }

    public ISoldierPassport Soldier
    {
        get { return soldier.Passport; }
    }

    private void Awake()
    {
        animatedSoldier = GetComponent<AnimatedSoldier>();
    }

    /// <summary>
    /// Must run before Soldier is read, since that property dereferences the stored soldier.
    /// </summary>
    public void Initialize(PlayerSoldier soldierData)
    {
        soldier = soldierData;

        AddEventHandlers();
    }

    public void SetStartupAnimation(AnimationClip animationClip)
    {
        // Replaces the clip behind the fixed default-idle name on the AnimatedSoldier fetched in
        // Awake, so Awake must have run first.
        animatedSoldier.OverrideAnimationClip(DEFAULT_SOLDIER_IDLE_ANIMATION_NAME, animationClip);
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        soldier.RankUpgraded += Soldier_RankUpgraded;
        soldier.LevelUpgraded += Soldier_LevelUpgraded;
    }

    private void RemoveEventHandlers()
    {
        soldier.RankUpgraded -= Soldier_RankUpgraded;
        soldier.LevelUpgraded -= Soldier_LevelUpgraded;
    }

    private void ShowRankUpEffect()
    {
        Singleton<SoldierVfxManager>.Instance.ShowFx(EffectType.RankUp, new PivotInfo(transform, false), null);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.RankUp);
    }

    private void ShowLevelUpEffect()
    {
        Singleton<SoldierVfxManager>.Instance.ShowFx(EffectType.LevelUp, new PivotInfo(transform, false), null);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.LevelUp);
    }

    protected virtual void OnSoldierLevelUp()
    {
        ShowLevelUpEffect();
    }

    /// <summary>
    /// Overrides keep the rank-up effect only if they call the base, as FightingAnimatedSoldierView
    /// does.
    /// </summary>
    protected virtual void OnSoldierRankUp()
    {
        ShowRankUpEffect();
    }

    private void Soldier_LevelUpgraded(PlayerSoldier playerSoldier)
    {
        OnSoldierLevelUp();
    }

    private void Soldier_RankUpgraded(PlayerSoldier playerSoldier)
    {
        OnSoldierRankUp();
    }
}
