/*
 * Battle HUD view that forwards its speed-up button click and cinematic skip as the SpeedUp and
 * Skipped events. It fills the attacker and defender health bars from a battle, displays whatever
 * speed text it is given, and animates itself in and out through a UITransition. The presenter
 * pushes every update into it.
 */
using System;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class BattleVisualizationView : MonoBehaviour
{
    #region Editor Fields

    [SerializeField]
    private UITransparentEventButton speedUpButton;

    [SerializeField]
    private UILabel speedUpValueLabel;

    [SerializeField]
    private BattleSquadHealthBar attackerHealthBar;

    [SerializeField]
    private BattleSquadHealthBar defenderHealthBar;

    [SerializeField]
    private CinematicSkipControl cinematicSkip;

    [SerializeField]
    private UITransition uiAnimation;

    #endregion

    #region Events

    /// <summary>
    /// Both events start with an empty delegate, so raising them needs no null check when nothing
    /// is subscribed.
    /// </summary>
    public event Action SpeedUp = delegate { };

    public event Action Skipped = delegate { };

    #endregion

    /// <summary>
    /// These subscriptions are made once per component in Awake and are not removed in this class.
    /// </summary>
    private void Awake()
    {
        speedUpButton.Click += OnSpeedUpButtonClick;
        cinematicSkip.Skipped += CinematicSkip_Skipped;
    }

    #region Public methods

    public void Initialize(Battle battle)
    {
        // The skip control is switched off on every initialization.
        cinematicSkip.gameObject.SetActive(false);

        var playerSquad = battle.GetSquad(Camp.Attacker);

        var opponentSquad = battle.GetSquad(Camp.Defender);

        // The attacker squad's own name is used; the defender's label may be replaced for
        // multiwave battles.
        attackerHealthBar.SetName(playerSquad.Name);
        defenderHealthBar.SetName(GetDefenderText(battle));

        SetHealthBarValue(playerSquad);
        SetHealthBarValue(opponentSquad);
    }

    public void SetSpeedUpValue(string value)
    {
        speedUpValueLabel.text = value;
    }

    public void SetHealthBarValue(IBattleSquad squad)
    {
        var camp = squad.Camp;
        var health = squad.Health;
        var maxHealth = squad.MaxHealth;
        // For example, health 30 of max 120 gives 0.25, which the bar then tweens toward.
        var healthNormalizedValue = health / maxHealth;

        // Any camp other than Attacker goes to the defender bar.
        if (camp == Camp.Attacker)
        {
            attackerHealthBar.SetHealthValue(healthNormalizedValue);
        }
        else
        {
            defenderHealthBar.SetHealthValue(healthNormalizedValue);
        }
    }

    public void Show()
    {
        uiAnimation.Show(false);
    }

    public void Hide(bool animate)
    {
        // The flag is inverted before passing it on, so Hide(true) calls uiAnimation.Hide(false).
        uiAnimation.Hide(!animate);
    }

    private string GetDefenderText(Battle battle)
    {
        var opponentSquad = battle.GetSquad(Camp.Defender);
        string defenderHealthBarName;
        // Multiwave battles show a localized generic enemy name from the Battle table instead of
        // the defender squad's name.
        if (battle.Settings.IsMultiwaveBattle)
        {
            defenderHealthBarName = Loc.GetTranslation("Battle", "PvpEnemyName");
        }
        else
        {
            defenderHealthBarName = opponentSquad.Name;
        }
        return defenderHealthBarName;
    }

    #endregion

    #region EventHandlers

    private void CinematicSkip_Skipped()
    {
        OnSkipped();
    }

    #endregion

    #region Interaction handling

    private void OnSpeedUpButtonClick()
    {
        SpeedUp();
    }

    private void OnSkipped()
    {
        Skipped();
    }

    #endregion
}
