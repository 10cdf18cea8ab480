/*
 * Lets the player assign targets for the attacking squad before a wave. Clicking one of the
 * player's soldiers selects it as attacker, marks it and marks each alive enemy of the next
 * opposing squad as a candidate. Clicking an enemy while an attacker is selected either records
 * that enemy as its target on the squad preparation controller and draws an arrow between their
 * cells, or, when that enemy is already its target, removes the assignment. Arrows are kept per
 * attacker and survive a partial deactivation, while the attacker mark and candidate indicators
 * are cleared; TargetSelected is raised after each new assignment.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class AttackSettingsMode : BattlePreparationModeBase
{
	[SerializeField] private AttackSettingsHighlight arrowPrefab;
	[SerializeField] private GameObject attackerHighlight;
	[SerializeField] private GameObject possibleTargetIndicationPrefab;
	
	/// <summary>
	/// One arrow per attacker; SetArrow removes any previous entry before adding, which keeps the
	/// keys unique.
	/// </summary>
	private Dictionary<SoldierIdentity, AttackSettingsHighlight> arrowHighlights = new Dictionary<SoldierIdentity, AttackSettingsHighlight>();
	private Dictionary<SoldierIdentity, GameObject> possibleTargetsHighlights = new Dictionary<SoldierIdentity, GameObject>();
	
	/// <summary>
	/// Null whenever no attacker is selected; enemy clicks are ignored in that state.
	/// </summary>
	private SoldierIdentity selectedAttacker;
	private GameObject selectedAttackerHighlight;
	
	public event Action<SoldierIdentity> TargetSelected;

	public override void Deactivate(bool isFullDeactivate)
	{
		base.Deactivate(isFullDeactivate);
		
		DestroyPossibleHighlights();
		DeselectCurrentAttacker();
		
		// A partial deactivation keeps the target arrows on screen, a full one removes them too.
		if (isFullDeactivate)
		{
			DestroyHighlights();
		}
	}

	public override void ResetModeVisualization()
	{
		DestroyHighlights();
	}
	
	public override void SelectSoldier(SoldierIdentity identity)
	{
		if (identity.Camp == Camp.Attacker)
		{
			SelectAttacker(identity);
			HighlightPossibleTargets();
			
			PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.TacticSelectTrooper);
		}
		else if (selectedAttacker != null)
		{
			// Clicking the enemy already targeted by the selected attacker toggles the assignment
			// off; any other enemy replaces it. Example: attacker A targets enemy E; clicking E
			// removes target and arrow, clicking F moves the arrow to F.
			AttackSettingsHighlight value;
			if (arrowHighlights.TryGetValue(selectedAttacker, out value) && value.Victim == identity)
			{
				RemoveTargetForSoldier(selectedAttacker);
			}
			else
			{
				SetTargetForSoldier(selectedAttacker, identity);
				
				PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.TacticSelectEnemy);
				// The event carries the attacker, not the victim.
				OnTargetSelected(selectedAttacker);
			}
		}
	}

	public override void DeselectSoldier()
	{
		RemovePossibleTargetHighlights();
		
		DeselectCurrentAttacker();
	}

	private void HighlightPossibleTargets()
	{
		var squad = BattleSquadPreparationController.NextOpponentSquad;
		var soldiers = squad.AliveSoldiers;
		foreach (var soldier in soldiers)
		{
			var identity = soldier.Identity;
			var isHighlightExist = possibleTargetsHighlights.ContainsKey(identity);
			// Skipping marked soldiers lets a second attacker selection run this again without
			// Dictionary.Add throwing on a repeated key.
			if (!isHighlightExist)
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
		
		var highlight = Instantiate(possibleTargetIndicationPrefab, position, rotation);
		highlight.transform.parent = HighlightsParent;
		possibleTargetsHighlights.Add(soldierView.Identity, highlight);
	}

	private void RemovePossibleTargetHighlights()
	{
		var squad = BattleSquadPreparationController.NextOpponentSquad;
		// Covers all squad soldiers, alive or not, so indicators of soldiers who died meanwhile
		// are removed as well.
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
	
	private void DestroyPossibleHighlights()
	{
		foreach (var item in possibleTargetsHighlights)
		{
			Destroy(item.Value.gameObject);
		}

		possibleTargetsHighlights.Clear();
	}
	
	private void SelectAttacker(SoldierIdentity identity)
	{
		// The previous attacker's mark goes first, so only one attacker mark exists at a time.
		DeselectCurrentAttacker();

		selectedAttacker = identity;

		HighlightSelectedAttacker(selectedAttacker);
	}

	private void DeselectCurrentAttacker()
	{
		Destroy(selectedAttackerHighlight);
		selectedAttackerHighlight = null;
		selectedAttacker = null;
	}

	private void HighlightSelectedAttacker(SoldierIdentity attackerId)
	{
		var soldier = Grid.GetAliveSoldier(attackerId);
		var position = Grid.GetCellPosition(soldier.PositionOnGrid);
		var rotation = Quaternion.identity;

		selectedAttackerHighlight = Instantiate(attackerHighlight, position, rotation);
		selectedAttackerHighlight.transform.parent = HighlightsParent;
	}
	
    private void RemoveTargetForSoldier(SoldierIdentity attacker)
    {
	    // The controller entry is removed only if present, while the arrow is removed either way.
	    if (BattleSquadPreparationController.IsTargetExistForSoldier(attacker))
		{
	        BattleSquadPreparationController.RemoveTargetForSoldier(attacker);
		}
		
	    RemoveArrow(attacker);
    }
    
    private void SetTargetForSoldier(SoldierIdentity attacker, SoldierIdentity victim)
    {
        // The arrow is drawn before the target is handed to the controller.
        SetArrow(attacker, victim);
		BattleSquadPreparationController.SetTargetForSoldier(attacker, victim);
    }
    
    private void SetArrow(SoldierIdentity attacker, SoldierIdentity target)
    {
	    if (arrowHighlights.ContainsKey(attacker))
        {
            RemoveArrow(attacker);
        }
        AttackSettingsHighlight arrow = CreateArrow(attacker, target);
        arrowHighlights.Add(attacker, arrow);
    }
    
    private void RemoveArrow(SoldierIdentity attacker)
    {
	    if (arrowHighlights.ContainsKey(attacker))
        {
            Destroy(arrowHighlights[attacker].gameObject);
            arrowHighlights.Remove(attacker);
        }
    }

    private AttackSettingsHighlight CreateArrow(SoldierIdentity attacker, SoldierIdentity victim)
	{
        AttackSettingsHighlight arrow = Instantiate(arrowPrefab);
        arrow.transform.parent = HighlightsParent;
        // Example: attacker Id 3 and victim Id 7 give an object named Arrow_3_7.
        arrow.name = string.Format("Arrow_{0}_{1}", attacker.Id, victim.Id);
        arrow.Initialize(attacker, victim);
        // The arrow's end points are the grid cell positions of both soldiers' alive views.
        var attackerCellPosition = Grid.GetCellPosition(Grid.GetAliveSoldier(attacker).PositionOnGrid);
        var victimCellPosition = Grid.GetCellPosition(Grid.GetAliveSoldier(victim).PositionOnGrid);
        arrow.Show(attackerCellPosition, victimCellPosition);
        return arrow;
    }
    
    private void DestroyArrowHighlights()
    {
    	foreach (var targetHighlight in arrowHighlights)
    	{
    		if (targetHighlight.Value.gameObject != null)
    		{
    			Destroy(targetHighlight.Value.gameObject);
    		}
    	}
    	
    	arrowHighlights.Clear();
    }

    private void DestroyHighlights()
    {
	    DestroyPossibleHighlights();
        DestroyArrowHighlights();
        DeselectCurrentAttacker();
    }
    
    private void OnTargetSelected(SoldierIdentity soldierIdentity)
    {
        // Copying the delegate to a local keeps a handler removed between the null check and the
        // call from producing a null invocation.
        var handler = TargetSelected;
        if (handler != null)
            handler(soldierIdentity);
    }
}
