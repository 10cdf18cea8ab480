/*
 * Shows one mission soldier as a card that expands into heal, revive and squad-edit actions.
 * Initialize stores the soldier and the squad controller, fills the card and the actions, and
 * resets the visuals. A card click toggles between Show and Hide; Show repositions the panel and
 * plays the appear effects, and the actions appear once playback finishes. Choosing a consumable
 * raises ConsumableUsed with the soldier id, and Shown lets the parent collapse the other panels.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public class TrooperActionsContextView : MonoBehaviour
{
    [SerializeField]
    private UIEffectsPlayback appearEffects;

    [SerializeField]
    private UISprite backgroundSprite;

    [SerializeField]
    private UITrooperCardWithHealth trooperCard;

    [SerializeField]
    private BattleSetupActionsView battleSetupActionsView;

    [SerializeField]
    private UIAdaptiveWidget adaptiveWidget;

    private bool initialized;

    private MissionSoldier missionSoldier;

    private ISquadMetaController squadMetaController;

    /// <summary>
    /// Starts true so that the first Hide after Initialize actually runs and collapses the panel.
    /// </summary>
    private bool visible = true;

    public event Action<int, ConsumableItemName> ConsumableUsed;

    public event Action<TrooperActionsContextView> Shown;

    private void Awake()
    {
        appearEffects.PlaybackFinished += AppearEffects_PlaybackFinished;
        battleSetupActionsView.ConsumableSelected += ConsumableActionsView_ConsumableSelected;
        battleSetupActionsView.ActionSelected += BattleSetupActionsView_ActionSelected;

        trooperCard.GetComponent<UIEventButton>().Click += TrooperCard_Click;
    }

    public void Initialize(MissionSoldier missionSoldier, ISquadMetaController squadMetaController)
    {
        this.missionSoldier = missionSoldier;
        this.squadMetaController = squadMetaController;

        ApplyData();
        HideAllItems();

        initialized = true;
    }

    public void Show()
    {
        // Expands only from the collapsed state, and only when the actions view has at least one
        // active item; otherwise nothing happens.
        if (!visible && battleSetupActionsView.GetActiveItemsCount() > 0)
        {
            adaptiveWidget.Reposition();
            HideAllItems();
            visible = true;
            appearEffects.Play();
            OnShown();
        }
    }

    public void Hide()
    {
        if (visible)
        {
            visible = false;
            HideAllItems();
        }
    }

    public void UpdateView()
    {
        // Calls before Initialize are ignored because no soldier or controller is stored yet.
        if (initialized)
        {
            UpdateData();
            HideAllItems();
        }
    }

    private void ApplyData()
    {
        trooperCard.Initialize(missionSoldier.Signature, missionSoldier.Rating, missionSoldier.HealthPercent);

        var shouldHeal = squadMetaController.CanHeal(missionSoldier.Id);
        var shouldRevive = squadMetaController.CanRevive(missionSoldier.Id);

        battleSetupActionsView.Initialize(squadMetaController, shouldHeal, shouldRevive);
    }

    private void UpdateData()
    {
        var shouldHeal = squadMetaController.CanHeal(missionSoldier.Id);
        var shouldRevive = squadMetaController.CanRevive(missionSoldier.Id);

        battleSetupActionsView.UpdateView(squadMetaController, shouldHeal, shouldRevive);
    }

    private void AppearEffects_PlaybackFinished()
    {
        battleSetupActionsView.Show();
    }

    private void HideAllItems()
    {
        // Stops the appear effects and resets the card scale and background alpha, so Show always
        // starts the effects from this state.
        appearEffects.Stop();
        battleSetupActionsView.Hide();
        trooperCard.transform.localScale = UnityEngine.Vector3.one;
        backgroundSprite.alpha = 0f;
    }

    private void OnConsumableUsed(ConsumableItemName consumableItemName)
    {
        var handler = ConsumableUsed;
        if (handler != null)
        {
            handler(missionSoldier.Id, consumableItemName);
        }
    }

    private void OnShown()
    {
        var handler = Shown;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void ConsumableActionsView_ConsumableSelected(ConsumableItemName consumableItemName)
    {
        OnConsumableUsed(consumableItemName);
        // MissionMapView's handler for ConsumableUsed re-initialises and hides every panel, so
        // visible is false by this point. Show then reopens this panel if it still has active
        // actions.
        Show();
    }

    private void BattleSetupActionsView_ActionSelected(BattleSetupActionName actionName)
    {
        // Any action name opens editing of the player's PvE fighting squad; the chosen action is
        // not inspected.
        var squad = GameContext.Game.Player.PvEProgress.FightingSquad;
        MenuScreensController.Battle.ShowPvERaidFightingSquadEditing(squad);
        Hide();
    }

    private void TrooperCard_Click()
    {
        if (!visible)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
