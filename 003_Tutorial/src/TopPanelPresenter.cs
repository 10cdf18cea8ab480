/*
 * Keeps the top panel view in step with the player from GameContext. Awake subscribes to the
 * view's player info tap, applies the serialized visibility without animation and fills the view
 * once. While the presenter is enabled, it listens to name, resource, energy, experience and best
 * soldier events and forwards each to the view with effects. Visibility is recorded in isVisible
 * and carried out by the transition object.
 */
using System;

/// <summary>
/// Provides UI logic for a view which shows information about player:
/// name, experience (level), energy, resources.
/// </summary>
public sealed class TopPanelPresenter : Singleton<TopPanelPresenter>
{
    /// <summary>
    /// Top panel view.
    /// </summary>
    [UnityEngine.Tooltip("Top panel view.")]
    [UnityEngine.SerializeField]
    private TopPanelView view;

    /// <summary>
    /// Object providing logic to show/dismiss top panel on screen with sliding animation.
    /// </summary>
    [UnityEngine.Tooltip("Object providing logic to show/dismiss top panel on screen with sliding animation.")]
    [UnityEngine.SerializeField]
    private UITransition viewAnimation;

    /// <summary>
    /// Main panel of the top panel view.
    /// </summary>
    [UnityEngine.Tooltip("Main panel of the top panel view.")]
    [UnityEngine.SerializeField]
    private UIPanel viewPanel;
    
    /// <summary>
    /// Value indicating whether the view is visible.
    /// </summary>
    [UnityEngine.Tooltip("Value indicating whether the view is visible.")]
    [UnityEngine.SerializeField]
    private bool isVisible;

    #region Properties

    private Player Player
    {
        // Read through GameContext on each access rather than stored, so subscribe and unsubscribe
        // both go through this path.
        get { return GameContext.Game.Player; }
    }

    public bool IsVisible
    {
        get
        {
            return isVisible;
        }
    }

    #endregion


    #region Unity methods

    protected override void Awake()
    {
        base.Awake();
        view.PlayerInfoButtonTap += View_PlayerInfoButtonTap;
        if (isVisible)
        {
            // Passing false plays no animation, so the panel starts in its serialized state at
            // once.
            Show(false);
        }
        else
        {
            Hide(false);
        }

        // Runs after the visibility setup and fills the view with the current values without
        // effects, before OnEnable adds the event handlers.
        Initialize();
    }

    private void OnDisable()
    {
        // Handlers are removed on disable and re-added on enable, so events raised while disabled
        // are missed and the view keeps older values until the next event.
        RemoveEventHandlers();
    }

    private void OnEnable()
    {
        AddEventHandlers();
    }

    #endregion

    public void Show(bool isAnimated)
    {
        isVisible = true;
        // The transition receives the inverted flag, so an animated show passes false.
        viewAnimation.Show(!isAnimated);
    }

    public void Hide(bool isAnimated)
    {
        isVisible = false;
        viewAnimation.Hide(!isAnimated);
    }

    public void SetEnableInput(bool enable)
    {
        view.SetEnableInput(enable);
    }

    public void SetViewDepth(int depth)
    {
        viewPanel.depth = depth;
    }

    private void Initialize()
    {
        view.SetPlayerName(Player.Identity.Name);
        view.SetPlayerStats(Player.Stats);
        view.SetEnergyValue(Player.Energy);
        view.SetBestSoldierAvatar(Player.Army.BestSoldier);
        // False sets the resource values without the counting animation.
        UpdateResourceValues(false);
    }

    private void AddEventHandlers()
    {
        Player.Identity.NameChanged        += Player_NameChanged;
        Player.Resources.Updated           += Resources_Updated;
        Player.Energy.EnergyChanged        += Energy_Changed;
        Player.Stats.ExperienceChanged     += PlayerStats_ExperienceChanged;
        Player.Army.BestSoldierChanged     += Army_BestSoldierChanged;
    }

    private void RemoveEventHandlers()
    {
        Player.Identity.NameChanged        -= Player_NameChanged;
        Player.Resources.Updated           -= Resources_Updated;
        Player.Energy.EnergyChanged        -= Energy_Changed;
        Player.Stats.ExperienceChanged     -= PlayerStats_ExperienceChanged;
        Player.Army.BestSoldierChanged     -= Army_BestSoldierChanged;
    }

    private void UpdateResourceValues(bool animate)
    {
        view.SetCashValue(Player.Resources.Cash, animate);
        view.SetGoldValue(Player.Resources.Gold, animate);
        view.SetGloryPointsValue(Player.Resources.GloryPoints, animate);
    }

    private void View_PlayerInfoButtonTap()
    {
        PopupManager.ShowPlayerProfile(Player.PlayerProfilesManager.GetCurrentPlayerProfile(), true);
    }

    #region Player events handlers

    private void Player_NameChanged()
    {
        view.SetPlayerName(Player.Identity.Name);
    }

    private void Resources_Updated()
    {
        // Any resource update pushes all three values with animation, not only the one that
        // changed.
        UpdateResourceValues(true);
    }

    private void Energy_Changed()
    {
        view.SetEnergyValue(Player.Energy, true);
    }

    private void PlayerStats_ExperienceChanged()
    {
        view.SetPlayerStats(Player.Stats, true);
    }

    private void Army_BestSoldierChanged()
    {
        view.SetBestSoldierAvatar(Player.Army.BestSoldier, true);
    }

    #endregion

}
