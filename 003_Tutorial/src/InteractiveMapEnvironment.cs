/*
 * Turns taps from its TapInteractiveObject into Selected events carrying the grid position last
 * passed to SetPosition, so SetPosition must be called before taps report a meaningful cell.
 */
using System;
using UnityEngine;

public class InteractiveMapEnvironment : MapExplorableEnvironment
{
	[Tooltip("Object tracking input.")]
	[SerializeField]
	private TapInteractiveObject interaction;

	private MissionMapGridPosition position;

	public event Action<MissionMapGridPosition> Selected;

	private void Awake()
	{
		interaction.Tap += Interaction_Tap;
	}

	public void SetPosition(MissionMapGridPosition position)
	{
		this.position = position;
	}

	private void Interaction_Tap(ObjectInteractionEventArgs e)
	{
		OnCellSelected(position);
	}

	private void OnCellSelected(MissionMapGridPosition position)
	{
		var handler = Selected;
		if (handler != null)
		{
			handler(position);
		}
	}
}
