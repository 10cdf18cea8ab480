/*
 * A map tile that collects MapExplorableEnvironment components from content attached to it, and
 * passes exploration state changes on to them and to an optional state mark. Press, blink and
 * highlight go to optional reaction components. Each is skipped when unassigned or destroyed,
 * through Unity's object truth test. Explore has no effect on the tile.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class MissionMapTile : MonoBehaviour, IMissionMapTile, IMapExplorableObject
{
	[Tooltip("Root object for all explorable contents of the tile.")]
	[SerializeField]
	private Transform explorablesRoot;

	[Tooltip("Object responsible for visualization of reaction of tile for press.")]
	[OptionalProperty]
	[SerializeField]
	private ReactionVisualization pressReaction;
	[Tooltip("Object responsible for visualization of reaction of tile blink.")]
	[OptionalProperty]
	[SerializeField]
	private MapTileBlink blinkReaction;

	[Tooltip("Object responsible for visualization of the exploration state of a map tile.")]
	[OptionalProperty]
	[SerializeField]
	private MapTileExplorationStateMark tileMark;

	[Tooltip("Arrow pointing to the tile.")]
	[OptionalProperty]
	[SerializeField]
	private TutorialArrowAnchor arrow;

	private List<MapExplorableEnvironment> explorables = new List<MapExplorableEnvironment>();

	private void OnDisable()
	{
		if (pressReaction)
		{
			pressReaction.Reset();
		}
	}

	public void AddTileContentObject(Transform contentObjectTransform, PivotInfo contentsPivot)
	{
		// Only a MapExplorableEnvironment on the content's own root object is registered. The
		// object is anchored either way, and adding the same object twice registers it twice.
		TryAddExplorableObject(contentObjectTransform);

		contentObjectTransform.Anchor(explorablesRoot, contentsPivot);
	}

	public void SetDiscovered()
	{
		foreach (var explorable in explorables)
		{
			explorable.SetDiscovered();
		}

		SetDiscoveredMark();
	}

	public void Explore()
	{
	}

	public void SetExplored()
	{
		foreach (var explorable in explorables)
		{
			explorable.SetExplored();
		}

		SetExploredMark();
	}

	public void SetUnknown()
	{
		foreach (var explorable in explorables)
		{
			explorable.SetUnknown();
		}

		SetUnknownMark();
	}

	public void Press()
	{
		if (pressReaction)
		{
			pressReaction.ShowReaction();
		}
	}

	[ContextMenu("Blink")]
	public void Blink()
	{
		if (blinkReaction)
		{
			blinkReaction.PlayOnce();
		}
	}

	/// <summary>
	/// Highlight means a continuous blink plus the tutorial arrow, and TurnOffHighlight stops both.
	/// ContextMenu lets these methods be invoked from the Inspector.
	/// </summary>
	[ContextMenu("TurnOnHighlight")]
	public void TurnOnHighlight()
	{
		if (blinkReaction)
		{
			blinkReaction.PlayContinuous();
		}

		if (arrow)
		{
			arrow.Enable();
		}
	}

	[ContextMenu("TurnOffHighlight")]
	public void TurnOffHighlight()
	{
		if (blinkReaction)
		{
			blinkReaction.Stop();
		}

		if (arrow)
		{
			arrow.Disable();
		}
	}

	public void HideContents()
	{
		// Only the content is hidden; the state mark is left as it is.
		foreach (var explorable in explorables)
		{
			explorable.Hide();
		}
	}

	public IEnumerable<InteractiveMapEnvironment> GetTileInteractiveContent()
	{
		// OfType keeps only interactive subclasses such as MapEnemy. It is evaluated lazily, so it
		// reflects the list at the time it is enumerated.
		return explorables.OfType<InteractiveMapEnvironment>();
	}

	private void SetDiscoveredMark()
	{
		if (tileMark)
		{
			tileMark.SetDiscovered();
		}
	}

	private void SetExploredMark()
	{
		if (tileMark)
		{
			tileMark.SetExplored();
		}
	}

	private void SetUnknownMark()
	{
		if (tileMark)
		{
			tileMark.SetUnknown();
		}
	}

	private void TryAddExplorableObject(Transform environmentObjectTransform)
	{
		var explorableMapEnvironment = environmentObjectTransform.GetComponent<MapExplorableEnvironment>();
		
		if (explorableMapEnvironment != null)
		{
			explorables.Add(explorableMapEnvironment);
		}
	}
}
