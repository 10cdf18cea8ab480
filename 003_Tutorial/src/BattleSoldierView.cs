/*
 * Binds one simulation BattleSoldier to its on-screen parts: the animated soldier, the status bar
 * and the buff icon frame. Awake takes the Battle from the current location. Initialize stores the
 * soldier data and subscribes to its health, action point, weapon, update and buff events, which
 * keep the bar and icons in step. OnDestroy and ReleaseSoul remove those subscriptions. Each death
 * call first marks the soldier dead (effects discarded, layer changed, collider off, bar hidden)
 * and then starts the matching animation.
 */
using System;
using System.Globalization;
using Dranera.Unity;
using Dranera.Unity.BattleAssets;
using Dranera.Unity.SqliteData;
using Dranera.Troopers;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;
using Dranera.Troopers.Common.Utils;

public sealed class BattleSoldierView : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private UILabel debugId;

    [SerializeField]
    private StatusBar statusBar;

    [SerializeField]
    private BuffsFrame buffsFrame;

    [SerializeField]
    private BattleAnimatedSoldier battleAnimatedSoldier;

    /// <summary>
    /// Continuous effects on this soldier; they are discarded on death and on every data update,
    /// and reset when the avatar changes.
    /// </summary>
    private readonly BattleSoldierEffects effects = new BattleSoldierEffects();
    private Battle battle;
    private BattleSoldier battleSoldier;

    #endregion

    #region Properties

    public int Health
    {
        get { return battleSoldier.LifeMeasurements.HealthRecords.Health; }
        // Writes go straight to the health records; this view redraws the status bar only from its
        // HealthChanged handler.
        private set { battleSoldier.LifeMeasurements.HealthRecords.Health = value; }
    }

    public int ActionPoints
    {
        get { return battleSoldier.ActionPoints.Value; }
        set { battleSoldier.ActionPoints.Value = value; }
    }

    public bool IsAlive
    {
        get { return battleSoldier.LifeMeasurements.HealthRecords.IsAlive; }
    }

    public SoldierIdentity Identity
    {
        get { return battleSoldier.Identity; }
    }

    public Position PositionOnGrid
    {
        get { return battleSoldier.CurrentPosition; }
        set { battleSoldier.CurrentPosition = value; }
    }

    public Position InitialPositionOnGrid
    {
        get { return battleSoldier.InitialPosition; }
    }

    public BattleSoldierEffects Effects
    {
        get { return effects; }
    }

    public BattleAnimatedSoldier AnimatedSoldier
    {
        get { return battleAnimatedSoldier; }
    }

    #endregion

    #region Events

    public event Action<SoldierIdentity> Clicked;
    #endregion

    #region Unity methods

    private void Awake()
    {
        // The cast throws InvalidCastException when the current location is not a BattleLocation,
        // so this view works only inside a battle.
        battle = ((BattleLocation) GameContext.Game.CurrentLocation).Battle;
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Must run before any member that reads battleSoldier. The status bar is bound to the current
    /// avatar's renderer and shown with infinite set to true.
    /// </summary>
    public void Initialize(BattleSoldier soldierData)
    {
        battleSoldier = soldierData;
        AddEventHandlers();

        statusBar.Initialize(battleAnimatedSoldier.Avatar.SoldierRenderer);
        ShowStatusBar(true);

        debugId.gameObject.SetActive(DebugConfiguration.Instance.BattleDebugMode);
        UpdateDebugData();
    }

    public void ReleaseSoul()
    {
        RemoveEventHandlers();
    }

    public void ChangeWeapon(WeaponName weapon)
    {
        battleSoldier.CurrentWeapon = weapon;
    }

    /// <summary>
    /// Each death path calls MakeDead first, so effects are discarded and the collider is off
    /// before the animation starts.
    /// </summary>
    public void Death()
    {
        this.MakeDead();
        this.battleAnimatedSoldier.Death();
    }

    public void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        this.MakeDead();
        this.battleAnimatedSoldier.SufferFromFatalAttack(weaponAttackInfo);
    }

    /// <summary>
    /// Always passes DamageEffectName.None, so the weapon alone picks the death animation.
    /// </summary>
    public void SufferingDeath(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        MakeDead();
        battleAnimatedSoldier.SufferingDeath(weaponAttackInfo, DamageEffectName.None, isCritical);
    }

    public void AddMaxHealth(int maxHealthDelta)
    {
        battleSoldier.LifeMeasurements.AddMaxHealth(maxHealthDelta);
        statusBar.SetHealthValue(Health, battleSoldier.LifeMeasurements.HealthRecords.MaxHealth);
    }

    /// <summary>
    /// The log shows health before the subtraction; for example, 30 damage at 100/100 logs 100/100
    /// and leaves health at 70.
    /// </summary>
    public void ApplyDamage(int damageAmount)
    {
        Logger.Log(
            string.Format(
                "Apply damage to {0}. Amount {1}, health before hit {2}/{3}", 
                Identity, 
                damageAmount,
                Health,
                battleSoldier.LifeMeasurements.HealthRecords.MaxHealth),
            "BULLET_LAUNCHER");
        Health -= damageAmount;
    }

    public void Heal(int healAmount)
    {
        Health += healAmount;
    }

    /// <summary>
    /// The amount is also passed to the status bar to pick a highlight colour.
    /// </summary>
    public void AddActionPoints(int amount)
    {
        ActionPoints += amount;
        statusBar.SetActionPointsHighlightColor(amount);
    }
    
    public void ShowSufferingEffect(WeaponName weaponName)
    {
        AnimatedSoldierEffect soldierEffect = null;
        // Only FreezeRay and StunGun produce a shocker effect; any other weapon shows nothing.
        switch (weaponName)
        {
            case WeaponName.FreezeRay:
            case WeaponName.StunGun:
                soldierEffect = new ShockerEffect(this);
                break;
        }

        if (soldierEffect != null)
        {
            soldierEffect.Apply();
        }
    }

    public void ApplyBuff(BuffStatImpact buffImpact)
    {
        battleSoldier.Buffs.Apply(buffImpact);
    }

    public void DiscardBuff(BuffStatImpact buffImpact)
    {
        battleSoldier.Buffs.Discard(buffImpact);
    }
    #endregion

    #region Core methods

    private void MakeDead()
    {
        // Requires a Collider on this GameObject, and the "WalkingDead" layer must exist or
        // SetLayer throws.
        Effects.DiscardAllEffects();
        this.SetLayer("WalkingDead");

        // Disable soldier collider
        GetComponent<Collider>().enabled = false;

        this.HideStatusBar();
    }

    private void ShowStatusBar(bool infinite = false)
    {
        statusBar.SetHealthValue(battleSoldier.LifeMeasurements.HealthRecords.Health,
                                 battleSoldier.LifeMeasurements.HealthRecords.MaxHealth);

        statusBar.SetActionPointsValue(
            battleSoldier.ActionPoints.NormValue,
            battle.MaxNormalizedSoldierActionPoints);

        statusBar.Show(infinite);
    }

    private void HideStatusBar()
    {
        statusBar.Hide();
    }

    /// <summary>
    /// Each handler added here has a matching removal in RemoveEventHandlers; keep the two lists in
    /// step.
    /// </summary>
    private void AddEventHandlers()
    {
        battle.SoldiersMaxNormalizedActionPointsChanged += Battle_SoldierNormalizedActionPointsChanged; 
        battleSoldier.LifeMeasurements.HealthRecords.HealthChanged += BattleSoldier_HealthChanged;
        battleSoldier.ActionPoints.NormalizedActionPointsChanged +=
            BattleSoldier_NormalizedActionPointsChanged;
        battleSoldier.WeaponChanged += BattleSoldier_WeaponChanged;
        battleSoldier.Updated += this.BattleSoldier_Updated;
        battleSoldier.Buffs.BuffApplied += this.Buffs_BuffApplied;
        battleSoldier.Buffs.BuffDiscarded += this.Buffs_BuffDiscarded;
        battleSoldier.Buffs.BuffUpdated += this.Buffs_BuffUpdated;
    }

    /// <summary>
    /// Removing a handler that was never added does nothing for C# events, so calling this from
    /// both ReleaseSoul and OnDestroy is harmless; battleSoldier is null if Initialize never ran.
    /// </summary>
    private void RemoveEventHandlers()
    {
        battle.SoldiersMaxNormalizedActionPointsChanged -= Battle_SoldierNormalizedActionPointsChanged;
        if (battleSoldier != null)
        {
            battleSoldier.LifeMeasurements.HealthRecords.HealthChanged -= BattleSoldier_HealthChanged;
            battleSoldier.ActionPoints.NormalizedActionPointsChanged -=
                BattleSoldier_NormalizedActionPointsChanged;
            battleSoldier.WeaponChanged -= BattleSoldier_WeaponChanged;
            battleSoldier.Updated -= this.BattleSoldier_Updated;
            battleSoldier.Buffs.BuffApplied -= this.Buffs_BuffApplied;
            battleSoldier.Buffs.BuffDiscarded -= this.Buffs_BuffDiscarded;
            battleSoldier.Buffs.BuffUpdated -= this.Buffs_BuffUpdated;
        }
    }

    private void UpdateDebugData()
    {
    }

    /// <summary>
    /// The name is checked first because LayerMask.NameToLayer returns -1 for an unknown layer; the
    /// index is then applied to this object and its children.
    /// </summary>
    private void SetLayer(string layerName)
    {
        var layers = UnityUtils.GetLayers();
        if (!layers.Contains(layerName))
        {
            throw new ArgumentException(string.Format("There is no layer in the game with name {0}", layerName));
        }

        var layerIndex = LayerMask.NameToLayer(layerName);
        transform.SetLayerRecursively(layerIndex);
    }

    #endregion

    #region Events handling

    /// <summary>
    /// One-shot handler: it unsubscribes itself, resets all effects and rebinds the status bar to
    /// the new avatar's renderer.
    /// </summary>
    private void BattleAnimatedSoldier_AvatarChanged()
    {
        this.AnimatedSoldier.AvatarChanged -= BattleAnimatedSoldier_AvatarChanged;

        this.Effects.ResetAllEfects();
        this.statusBar.Initialize(battleAnimatedSoldier.Avatar.SoldierRenderer);
    }

    private void BattleSoldier_HealthChanged(int healthDelta)
    {
        // Any nonzero change redraws the bar. Only gains show a floating hint; for example, a
        // delta of 15 shows "+15", formatted with the invariant culture.
        if (healthDelta != 0)
        {
            statusBar.SetHealthValue(Health, battleSoldier.LifeMeasurements.HealthRecords.MaxHealth);
        }

        if (healthDelta > 0)
        {
            var hintText = "+" + healthDelta.ToString(CultureInfo.InvariantCulture);

            Singleton<HintController>.Instance.ShowHint(
                this.transform, 
                hintText,
                Color.white,
                BattleHintHelper.DefaultShowingTime);
        }

        this.UpdateDebugData();
    }

    private void BattleSoldier_NormalizedActionPointsChanged(int delta)
    {
        // Dead soldiers ignore action point changes, since MakeDead has hidden their bar.
        if (IsAlive)
        {
            statusBar.SetActionPointsValue(battleSoldier.ActionPoints.NormValue, battle.MaxNormalizedSoldierActionPoints, delta);

            this.UpdateDebugData();
        }
    }

    /// <summary>
    /// Rescales this soldier's action point bar when the battle-wide maximum changes.
    /// </summary>
    private void Battle_SoldierNormalizedActionPointsChanged()
    {
        if (IsAlive)
        {
            statusBar.SetActionPointsValue(battleSoldier.ActionPoints.NormValue, battle.MaxNormalizedSoldierActionPoints);
            this.UpdateDebugData();
        }
    }

    private void BattleSoldier_WeaponChanged()
    {
        // Subscribed before ChangeWeapon is called, so it is in place for any AvatarChanged raised
        // during the change. The layer is then set to the camp's name, which must be an existing
        // layer.
        this.AnimatedSoldier.AvatarChanged += this.BattleAnimatedSoldier_AvatarChanged;
        this.AnimatedSoldier.ChangeWeapon(battleSoldier.CurrentWeapon, battleSoldier.Rank);

        var layerName = battleSoldier.Identity.Camp.ToString();
        this.SetLayer(layerName);
    }

    private void BattleSoldier_Updated()
    {
        this.Effects.DiscardAllEffects();
    }

    private void Buffs_BuffUpdated(BattleSoldierBuffUpdatedEventArgs e)
    {
        // Buffs without an icon still apply to the data but never appear in the frame; all three
        // buff handlers share this filter.
        if (BuffUtils.IsShowBuffIcon(e.Buff))
        {
            this.buffsFrame.UpdateBuff(e.Buff);
        }
    }

    private void Buffs_BuffDiscarded(BattleSoldierBuffDiscardedEventArgs e)
    {
        if (BuffUtils.IsShowBuffIcon(e.Buff))
        {
            this.buffsFrame.RemoveBuff(e.Buff);
        }
    }

    private void Buffs_BuffApplied(BattleSoldierBuffAppliedEventArgs e)
    {
        if (BuffUtils.IsShowBuffIcon(e.Buff))
        {
            this.buffsFrame.AddBuff(e.Buff);
        }
    }

    private void OnClick()
    {
        OnClicked();
    }

    /// <summary>
    /// Listeners receive the soldier's identity rather than this view.
    /// </summary>
    private void OnClicked()
    {
        if (Clicked != null)
        {
            Clicked(Identity);
        }
    }
    #endregion
}
