/*
 * Runs the air-strike aiming step of battle preparation. On activation it shows a hint and marks
 * each alive soldier of the next opposing squad, except the current strike target, with an
 * indicator. Picking a soldier records it as the strike target on the squad preparation
 * controller, swaps the indicators for a single target highlight and partially deactivates the
 * mode. Indicators sit in a dictionary keyed by soldier identity, while the target highlight is
 * held apart so a partial deactivation leaves it shown and only a full deactivation, a reset or a
 * cancel removes it.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class AirStrikeMode : BattlePreparationModeBase
{
    [SerializeField] private AirSupportHighlight attackHiglightPrefab;
    [SerializeField] private GameObject airStrikeTargetIndicationPrefab;
    [SerializeField] private UITransition airstrikeHint;

    /// <summary>
    /// Indicator objects per marked enemy, keyed by identity so a soldier is marked once, since
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<SoldierIdentity, GameObject> possibleTargetsHighlights = new Dictionary<SoldierIdentity, GameObject>();
    /// <summary>
    /// Single highlight for the locked strike target; it survives Deactivate(false) and is
    /// replaced, not duplicated, whenever a new target is highlighted.
    /// </summary>
    private AirSupportHighlight airStrikeTargetHighligh;

    public override void Activate()
    {
        base.Activate();
        airstrikeHint.Show(false);
        HighlightPossibleTargets();
    }

    public override void Deactivate(bool isFullDeactivate)
    {
        base.Deactivate(isFullDeactivate);
        DestroyHighlights();
        airstrikeHint.Hide(false);

        // Only a full deactivation drops the locked target's highlight; a partial one, as after a
        // target is picked, keeps it visible.
        if (isFullDeactivate)
        {
            RemoveAirStrikeTargetHighlight();
        }
    }

    public override void ResetModeVisualization()
    {
        DestroyHighlights();
        // Besides removing visuals, this clears the strike target on the controller when one is
        // set.
        CancelAirStrike();
    }
    
    public override void SelectSoldier(SoldierIdentity identity)
    {
        SetAirStrike(identity);
        // The target is already registered and highlighted, so leaving the mode here only removes
        // the candidate indicators and hides the hint.
        Deactivate(false);
        
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.TacticSelectEnemy);
    }

    public override void DeselectSoldier()
    {
        OnCompleted();
    }

    private void DestroyHighlights()
    {
        foreach (var highlight in possibleTargetsHighlights)
        {
            Destroy(highlight.Value.gameObject);
        }

        possibleTargetsHighlights.Clear();
    }

    private void HighlightPossibleTargets()
    {
        var squad = BattleSquadPreparationController.NextOpponentSquad;
        var soldiers = squad.AliveSoldiers;
        foreach (var soldier in soldiers)
        {
            var identity = soldier.Identity;
            var isHighlightExist = possibleTargetsHighlights.ContainsKey(identity);
            // The current strike target is skipped because it carries the target highlight
            // instead, and already marked soldiers are skipped so a repeated activation adds
            // nothing.
            if (identity != BattleSquadPreparationController.AirStrikeTarget && !isHighlightExist)
            {
                var soldierView = Grid.GetAliveSoldier(soldier.Identity);
                SetPossibleTargetHighlight(soldierView);
            }
        }
    }

    private void SetPossibleTargetHighlight(BattleSoldierView soldierView)
    {
        Vector3 position = Grid.GetCellPosition(soldierView.PositionOnGrid);
        Quaternion rotation = Quaternion.identity;
        var highlight = Instantiate(airStrikeTargetIndicationPrefab, position, rotation);
        highlight.transform.parent = HighlightsParent;
        possibleTargetsHighlights.Add(soldierView.Identity, highlight);
    }

    private void RemovePossibleTargetHighlights()
    {
        var squad = BattleSquadPreparationController.NextOpponentSquad;
        // Walks every soldier of the squad, not only the alive ones, so an indicator left on a
        // soldier who died meanwhile is still removed.
        BattleSoldier[] soldiers = squad.Soldiers;
        foreach (var soldier in soldiers)
        {
            RemovePossibleTargetHighlight(soldier.Identity);
        }
    }

    private void RemovePossibleTargetHighlight(SoldierIdentity identity)
    {
        if (possibleTargetsHighlights.ContainsKey(identity))
        {
            Destroy(possibleTargetsHighlights[identity].gameObject);
            possibleTargetsHighlights.Remove(identity);
        }
    }

    private void SetAirStrike(SoldierIdentity identity)
    {
        BattleSquadPreparationController.SetAirStrike(identity);
        
        HighlightAirStrikeTarget();
    }
    
    public void CancelAirStrike()
    {
        var identity = BattleSquadPreparationController.AirStrikeTarget;
        if (identity != null)
        {
            BattleSquadPreparationController.RemoveAirStrike();
            RemoveAirStrikeTargetHighlight();
        }
    }

    private void HighlightAirStrikeTarget()
    {
        var identity = BattleSquadPreparationController.AirStrikeTarget;
        // When the controller holds no target, nothing changes and the candidate indicators stay.
        if (identity != null)
        {
            RemovePossibleTargetHighlights();

            RemoveAirStrikeTargetHighlight();

            var soldierView = Grid.GetAliveSoldier(identity);
            Vector3 position = Grid.GetCellPosition(soldierView.PositionOnGrid);
            Quaternion rotation = Quaternion.identity;
            airStrikeTargetHighligh = Instantiate(attackHiglightPrefab, position, rotation);
            airStrikeTargetHighligh.transform.parent = HighlightsParent;
            airStrikeTargetHighligh.Initialize(identity);
        }
    }

    private void RemoveAirStrikeTargetHighlight()
    {
        // Unity's truth test on the object is false both for null and for an already destroyed
        // highlight, so repeated calls do nothing once it is gone.
        if (airStrikeTargetHighligh)
        {
            Destroy(airStrikeTargetHighligh.gameObject);
            airStrikeTargetHighligh = null;
        }
    }
}
