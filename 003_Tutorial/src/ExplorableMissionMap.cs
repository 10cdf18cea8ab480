/*
 * Wraps a MissionMap so callers can change path tiles' exploration state by node id, list path
 * tiles not yet known, and press or highlight tiles by grid position. Initialize must run first,
 * and several methods do nothing while no map is set. Awake subscribes to mapInteraction. A
 * selected cell that holds a path node is blinked, pressed and reported through PathSelected with
 * its node id. Failed node id lookups are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public sealed class ExplorableMissionMap : MonoBehaviour, IExplorableMap
{
	[Tooltip("Object responsible for tracking interaction with mission map elements.")]
	[SerializeField]
	private MissionMapInteraction mapInteraction;

	private MissionMap map;

	public event Action<int> PathSelected;

	public IMissionMap Map
	{
		get { return map; }
	}

	private void Awake()
	{
		mapInteraction.CellSelected += MapInteraction_CellSelected;
	}
	
	public void Initialize(MissionMap map)
	{
		this.map = map;
		mapInteraction.Initialize(map);
	}

	public void SetDiscovered(int pathNode)
	{
		try
		{
			// An InvalidOperationException from the lookup is logged as an unknown node id, and
			// the tile's state is left unchanged.
			var tile = map.GetPathTile(pathNode);
			tile.SetDiscovered();
		}
		catch (InvalidOperationException)
		{
			Logger.LogError(string.Format("There is no path node with id {0}.", pathNode));
		}
	}
	
	public void Explore(int pathNode)
	{
		if (map != null)
		{
			try
			{
				var tile = map.GetPathTile(pathNode);
				tile.Explore();
			}
			catch (InvalidOperationException)
			{
				Logger.LogError(string.Format("There is no path node with id {0}.", pathNode));
			}
		}
	}

	public void SetExplored(int pathNode)
	{
		if (map != null)
		{
			try
			{
				var tile = map.GetPathTile(pathNode);
				tile.SetExplored();
			}
			catch (InvalidOperationException)
			{
				Logger.LogError(string.Format("There is no path node with id {0}.", pathNode));
			}
		}
	}

	/// <summary>
	/// Returns the path tiles not matched by any id in knownPath, keeping path order. For example,
	/// path A, B, C with known ids resolving to A and C yields [B]. With no map the result is an
	/// empty array.
	/// </summary>
	public IEnumerable<IMapExplorableObject> GetUnknownPath(IList<int> knownPath)
	{
		if (map != null)
		{
			var path = map.GetPath();
			var unknownPath = new List<IMapExplorableObject>(path.Count);
			var knownTiles = new List<IMapExplorableObject>(knownPath.Count);


			foreach (var pathNode in knownPath)
			{
				try
				{
					var pathTile = map.GetPathTile(pathNode);
					knownTiles.Add(pathTile);
				}
				catch (InvalidOperationException)
				{
					Logger.LogError(string.Format("There is no path node with id {0}.", pathNode));
				}
			}

			foreach (var tile in path)
			{
				// Tiles are compared with List.Contains, which scans the known list once for each
				// path tile.
				if (!knownTiles.Contains(tile))
				{
					unknownPath.Add(tile);
				}
			}

			return unknownPath;
		}

		return new IMapExplorableObject[0];
	}
	
	public void PressTile(Vector3 position)
	{
		if (map != null)
		{
			var tile = map.GetCell(position);
			PressTile(tile);
		}
	}

	public void PressTile(MissionMapGridPosition position)
	{
		if (map != null)
		{
			if (map.HasTile(position))
			{
				var tile = map.GetTile(position);
				tile.Press();
			}
		}
	}

	public void TurnOnTileHighlight(MissionMapGridPosition position)
	{
		if (map != null)
		{
			if (map.HasTile(position))
			{
				var tile = map.GetTile(position);
				tile.TurnOnHighlight();
			}
		}
	}

	public void TurnOffTileHighlight(MissionMapGridPosition position)
	{
		if (map != null)
		{
			if (map.HasTile(position))
			{
				var tile = map.GetTile(position);
				tile.TurnOffHighlight();
			}
		}
	}

	private void SelectPath(MissionMapGridPosition position)
	{
		// Only cells that hold a path node react, so taps on other cells raise no event.
		if (map.HasPathNode(position))
		{
			BlinkTile(position);
			PressTile(position);

			var nodeId = map.GetNodeId(position);
			OnPathSelected(nodeId);
		}
	}

	private void BlinkTile(MissionMapGridPosition position)
	{
		if (map.HasTile(position))
		{
			var tile = map.GetTile(position);
			tile.Blink();
		}
	}

	private void MapInteraction_CellSelected(MissionMapGridPosition position)
	{
		SelectPath(position);
	}

	private void OnPathSelected(int pathNodeId)
	{
		// Copying the event to a local keeps a handler removed between the null check and the call
		// from causing a null invocation.
		var handler = PathSelected;
		if (handler != null)
		{
			handler(pathNodeId);
		}
	}
}
