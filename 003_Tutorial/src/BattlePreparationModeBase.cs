/*
 * Base for the battle preparation input modes, holding the active flag, access to the squad
 * preparation controller and grid, a Completed event, and one lazily created scene object that
 * parents every mode's highlights.
 */
using System;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public abstract class BattlePreparationModeBase : MonoBehaviour, IBattlePreparationMode
{
	private const string HIGHLIGHTS_PARENT_NAME = "BattlePreparationHighlights";
	
	/// <summary>
	/// Static, so all modes share one parent; destroying any mode removes it and the next access
	/// creates a fresh one at the origin.
	/// </summary>
	private static Transform highlightsParent;
	
	public event Action Completed;

	protected static Transform HighlightsParent
	{
		get
		{
			if (highlightsParent == null)
			{
				var go = new GameObject(HIGHLIGHTS_PARENT_NAME);
				highlightsParent = go.transform;
				highlightsParent.position = Vector3.zero;
				highlightsParent.rotation = Quaternion.identity;
			}

			return highlightsParent;
		}
	}
	
	public bool IsActive { get; private set; }
	
	protected IBattleSquadPreparationController BattleSquadPreparationController
	{
		get
		{
			// The cast throws if the current location is not a BattleLocation.
			var location = (BattleLocation) GameContext.Game.CurrentLocation;
			return location.BattleFlowController.BattleSquadPreparationController;
		}
	}

	protected Grid Grid
	{
		get { return Grid.Instance; }
	}

	private void OnDestroy()
	{
		if (highlightsParent)
		{
			Destroy(highlightsParent.gameObject);
			highlightsParent = null;
		}
	}

	public virtual void Activate()
	{
		IsActive = true;
	}
	
	public virtual void Deactivate(bool isFullDeactivate)
	{
		IsActive = false;
	}
	
	public virtual void SelectSoldier(SoldierIdentity identity){}
	
	public virtual void DeselectSoldier(){}
	
	public virtual void ResetModeVisualization(){}
	
	protected void OnCompleted()
	{
		var handler = Completed;
		if (handler != null) handler();
	}
}
