using Dranera.Troopers.Common;
using System;
using UnityEngine;

/// <summary>
/// Provides UI for a view which shows information about player:
/// name, experience (level), energy, resources.
/// </summary>
public sealed class TopPanelView : UIWidgetContainer
{
    /// <summary>
    /// Button showing information about player.
    /// </summary>
    [Tooltip("Button showing information about player.")]
    [SerializeField]
    private UIEventButton playerInfoButton;
    /// <summary>
    /// Button which shows information about player's energy.
    /// </summary>
    [Tooltip("Button which shows information about player's energy.")]
    [SerializeField]
    private UIEventButton energyButton;
    /// <summary>
    /// Button which opens cash shop.
    /// </summary>
    [Tooltip("Button which opens cash shop.")]
    [SerializeField]
    private UIEventButton cashButton;
    /// <summary>
    /// Button which opens gold shop.
    /// </summary>
    [Tooltip("Button which opens gold shop.")]
    [SerializeField]
    private UIEventButton coinsButton;
    /// <summary>
    /// Button which shows information about player's Glory points.
    /// </summary>
    [Tooltip("Button which shows information about player's Glory points.")]
    [SerializeField]
    private UIEventButton gloryPointsButton;
    /// <summary>
    /// Button which opens game settings.
    /// </summary>
    [Tooltip("Button which opens game settings.")]
    [SerializeField]
    private UIEventButton settingsButton;
    /// <summary>
    /// Object responsible for visualization common information about soldier.
    /// </summary>
    [Tooltip("Object responsible for visualization common information about soldier.")]
    [SerializeField]
    private PlayerInfoView playerInfoView;
    /// <summary>
    /// Object responsible for visualization of player's energy.
    /// </summary>
    [Tooltip("Object responsible for visualization of player's energy.")]
    [SerializeField]
    private PlayerEnergyView energyView;
    /// <summary>
    /// Object responsible for showing cash.
    /// </summary>
    [Tooltip("Object responsible for showing cash.")]
    [SerializeField]
    private UINumericValueView cashView;
    /// <summary>
    /// Object responsible for showing gold.
    /// </summary>
    [Tooltip("Object responsible for showing gold.")]
    [SerializeField]
    private UINumericValueView goldView;
    /// <summary>
    /// Object responsible for showing glory points.
    /// </summary>
    [Tooltip("Object responsible for showing glory points.")]
    [SerializeField]
    private UINumericValueView gloryPointsView;

    /// <summary>
    /// Occured when the player info button was tapped.
    /// </summary>
    public event Action PlayerInfoButtonTap;

    #region Unity methods

    /// <summary>
    /// Button handlers are attached once and never removed; they live as long as this view.
    /// </summary>
    private void Awake()
    {
        settingsButton.Click += SettingsButton_Click;
        coinsButton.Click += CoinsButton_Click;
        cashButton.Click += CashButton_Click;
        playerInfoButton.Click += PlayerInfoButton_Click;
        energyButton.Click += EnergyButton_Click;
        gloryPointsButton.Click += GloryPointsButton_Click;
    }

    #endregion

    /// <summary>
    /// All six buttons are toggled together; a button added here must also be listed in this
    /// method.
    /// </summary>
    public void SetEnableInput(bool isEnabled)
    {
        settingsButton.SetState(isEnabled);
        cashButton.SetState(isEnabled);
        coinsButton.SetState(isEnabled);
        energyButton.SetState(isEnabled);
        gloryPointsButton.SetState(isEnabled);
        playerInfoButton.SetState(isEnabled);
    }

    /// <summary>
    /// Effects run for a fixed 1 second regardless of the size of the change.
    /// </summary>
    public void SetCashValue(int amount, bool playFx = false)
    {
        if (playFx)
        {
            cashView.SetValueAnimated(amount, 1f);
        }
        else
        {
            cashView.SetValue(amount);
        }
    }

    public void SetGloryPointsValue(int amount, bool playFx = false)
    {
        if (playFx)
        {
            gloryPointsView.SetValueAnimated(amount, 1f);
        }
        else
        {
            gloryPointsView.SetValue(amount);
        }
    }

    public void SetGoldValue(int amount, bool playFx = false)
    {
        if (playFx)
        {
            goldView.SetValueAnimated(amount, 1f);
        }
        else
        {
            goldView.SetValue(amount);
        }
    }

    public void SetPlayerName(string playerName)
    {
        playerInfoView.SetPlayerName(playerName);
    }

    public void SetPlayerStats(IPlayerStats playerStats, bool playFx = false)
    {
        playerInfoView.SetPlayerStats(playerStats, playFx);
    }

    public void SetBestSoldierAvatar(SoldierSignature soldierSignature, bool playFx = false)
    {
        playerInfoView.SetBestSoldierAvatar(soldierSignature, playFx);
    }

    /// <summary>
    /// Sets the player's energy value.
    /// </summary>
    /// <param name="playerEnergy">Player's energy.</param>
    /// <param name="playFx">Specifies whether to play feedback FX.</param>
    public void SetEnergyValue(IPlayerEnergy playerEnergy, bool playFx = false)
    {
        energyView.SetEnergy(playerEnergy, playFx);
    }

    /// <summary>
    /// Shows short descriptions of player's energy.
    /// </summary>
    private void ShowEnergyInfoHint()
    {
        // The hint text comes from the localization table, so the Player/PlayerEnergyDescription
        // key must exist there.
        string hint = Loc.GetTranslation("Player", "PlayerEnergyDescription");
        UIHintController.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    /// <summary>
    /// Shows short descriptions of player's Glory points.
    /// </summary>
    private void ShowGloryPointsInfoHint()
    {
        string hint = Loc.GetTranslation("Player", "PlayerGloryPointsDescription");
        UIHintController.Instance.ShowHint(hint, Constants.Colors.WHITE);
    }

    #region Buttons event handlers

    private void CoinsButton_Click()
    {
        // The coins button opens the gold section of the shop.
        PopupManager.ShowShop(ShopProductContents.Gold);
    }

    private void CashButton_Click()
    {
        PopupManager.ShowShop(ShopProductContents.Cash);
    }

    /// <summary>
    /// The profile request is raised as an event so the presenter, not the view, decides what to
    /// open.
    /// </summary>
    private void PlayerInfoButton_Click()
    {
        OnPlayerInfoButtonTap();
    }

    private void EnergyButton_Click()
    {
        ShowEnergyInfoHint();
    }

    private void GloryPointsButton_Click()
    {
        ShowGloryPointsInfoHint();
    }

    private void SettingsButton_Click()
    {
        PopupManager.ShowSettings();
    }

    #endregion

    #region Events

    private void OnPlayerInfoButtonTap()
    {
        // Copied to a local so an unsubscription between the check and the call cannot leave a
        // null delegate.
        Action handler = PlayerInfoButtonTap;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
