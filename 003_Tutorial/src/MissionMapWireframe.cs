/*
 * Holds a mission map's cells and derives its geometry from them. Width and Height are the largest
 * absolute grid coordinates, Bounds surrounds the cell pivots with padding, and the map center is
 * averaged from cell pivots. AddCell recomputes all of these, so they reflect every cell added so
 * far. They feed zoom limits, normalized positions and overlay depths taken from the grid. Cell
 * lookups scan the list linearly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class MissionMapWireframe : IMissionMapWireframe
{
	private const int PLAYER_CHIP_OVERLAY_LAYER = 1;
	private const int DEFAULT_ZOOM_FIT_SCREEN_TILES_IN_LINE = 7;
	private const int MAP_BOUNDS_OFFSET = 120;
	private const float DEFAULT_MAX_ZOOM_VALUE = 2.75f;
	private const float MAXIMAL_NORMALIZED_POSITION_OFFSET_FACTOR = 1.3f;
	private const float MAP_BOUNDS_FACTOR_FOR_NORM_POSITION = 0.85f;

	private readonly List<MissionMapCell> cells = new List<MissionMapCell>(100);
	private readonly MissionMapGrid grid;
	private readonly Transform mapPivot;
	private Vector3 mapCenterLocalOffset;

	public MissionMapWireframe(Transform mapPivot, MissionMapGrid grid)
	{
		this.mapPivot = mapPivot;
		this.grid = grid;

		UpdateMapStructureInfo();
	}

	public int Width { get; private set; }

	public int Height { get; private set; }

	public Bounds Bounds { get; private set; }

	public float MinZoom
	{
		get
		{
			// Example: Width 10 and Height 14 give 7 / 14 = 0.5. Maps within 7 tiles get 1. With
			// both sizes 0, the float division gives infinity, which is also clamped to 1.
			var visibleTilesInLine = Mathf.Max(Width, Height);
			var zoom = (float)DEFAULT_ZOOM_FIT_SCREEN_TILES_IN_LINE / visibleTilesInLine;
			
			return (zoom > 1.0f) ? 1.0f : zoom;
		}
	}

	public float MaxZoom
	{
		get { return DEFAULT_MAX_ZOOM_VALUE; }
	}

	public Vector3 MapTopFromCenterLocalOffset
	{
		get { return -mapCenterLocalOffset; }
	}

	/// <summary>
	/// Normalizes a point around mapCenterLocalOffset against 85% of the bounds' extents, stretches
	/// it by up to 1.3 toward the edges, clamps it to [-1, 1] and maps it to [0, 1]. Example: with
	/// extents.x 100, a point 42.5 left of center gives 42.5 / 85 = 0.5, a factor of 1.15, then
	/// 0.575, and a result of 0.7875. Points left of or below the center give values above 0.5.
	/// </summary>
	public Vector2 TransformToMapNormalizedPosition(Vector3 globalPosition)
	{
		var localPosition = mapPivot.InverseTransformPoint(globalPosition);

		var maxMapX = Bounds.extents.x * MAP_BOUNDS_FACTOR_FOR_NORM_POSITION;
		var maxMapY = Bounds.extents.y * MAP_BOUNDS_FACTOR_FOR_NORM_POSITION;
		
		var baseNormX = (mapCenterLocalOffset.x - localPosition.x) / maxMapX;
		var baseNormY = (mapCenterLocalOffset.y - localPosition.y) / maxMapY;

		var offsetFactorX = Mathf.Lerp(1.0f, MAXIMAL_NORMALIZED_POSITION_OFFSET_FACTOR, Mathf.Abs(baseNormX));
		var offsetFactorY = Mathf.Lerp(1.0f, MAXIMAL_NORMALIZED_POSITION_OFFSET_FACTOR, Mathf.Abs(baseNormY));

		var modifiedNormX = Mathf.Clamp(baseNormX * offsetFactorX, -1.0f, 1.0f);
		var modifiedNormY = Mathf.Clamp(baseNormY * offsetFactorY, -1.0f, 1.0f);

		var containerNormX = (modifiedNormX + 1.0f) / 2.0f;
		var containerNormY = (modifiedNormY + 1.0f) / 2.0f;

		return new Vector2(containerNormX, containerNormY);
	}

	public float GetOverlayDepth()
	{
		// Uses overlay layer 2, while the player chip uses layer 1.
		return GetOverlayDepth(2);
	}

	public void AddCell(MissionMapCell cell)
	{
		cells.Add(cell);
		UpdateMapStructureInfo();
	}
	
	public Vector3 GetMoveLocalPosition(MissionMapGridPosition position)
	{
		var positionToMove = grid.GetCellLocalPosition(position);
		var depth = GetPlayerChipDepth();
		var moveStepPosition = new Vector3(positionToMove.x, positionToMove.y, depth);

		return moveStepPosition;
	}

	public bool HasCell(int x, int y)
	{
		foreach (var cell in cells)
		{
			// Returns on the first match; duplicate positions are not detected.
			if (cell.Position.X == x)
			{
				if (cell.Position.Y == y)
				{
					return true;
				}
			}
		}

		return false;
	}

	public MissionMapCell GetCell(int x, int y)
	{
		foreach (var cell in cells)
		{
			if (cell.Position.X == x)
			{
				if (cell.Position.Y == y)
				{
					return cell;
				}
			}
		}

		// A missing cell throws here, so callers that cannot be sure it exists check HasCell
		// first.
		throw new InvalidOperationException(String.Format(
			"There is no any tile at the map position {0}.", new MissionMapGridPosition(x, y)));
	}

	public MissionMapGridPosition GetCell(Vector3 gridPoint)
	{
		return grid.GetContainingCell(gridPoint);
	}
	
	public IEnumerable<InteractiveMapEnvironment> GetInteractiveEnvironment()
	{
		var interactiveEnvironment = new List<InteractiveMapEnvironment>();

		foreach (var cell in cells)
		{
			interactiveEnvironment.AddRange(cell.Tile.GetTileInteractiveContent());
		}

		return interactiveEnvironment;
	}

	private float GetPlayerChipDepth()
	{
		return GetOverlayDepth(PLAYER_CHIP_OVERLAY_LAYER);
	}

	private float GetOverlayDepth(int overlayLayer)
	{
		return DEFAULT_MAX_ZOOM_VALUE * grid.GetGridOverlayDepth(Width, Height, overlayLayer);
	}

	private void UpdateMapStructureInfo()
	{
		// Width and Height must be set before the center is computed, because its scan runs up to
		// them.
		Width = GetMapXBorder();
		Height = GetMapYBorder();

		Bounds = GetBounds();
		mapCenterLocalOffset = GetMapCenterLocalOffset();
	}

	private int GetMapXBorder()
	{
		var maxX = 0;

		foreach (var cell in cells)
		{
			// The absolute value makes a cell at x = -5 count as width 5, and an empty list gives
			// 0.
			var x = Math.Abs(cell.Position.X);
			if (x > maxX)
			{
				maxX = x;
			}
		}

		return maxX;
	}

	private int GetMapYBorder()
	{
		var maxY = 0;

		foreach (var cell in cells)
		{
			var y = Math.Abs(cell.Position.Y);
			if (y > maxY)
			{
				maxY = y;
			}
		}

		return maxY;
	}

	private Bounds GetBounds()
	{
		if (cells.Any())
		{
			var maxX = cells.Max(cell => cell.LocalPivot.Position.x);
			var minX = cells.Min(cell => cell.LocalPivot.Position.x);
			var maxY = cells.Max(cell => cell.LocalPivot.Position.y);
			var minY = cells.Min(cell => cell.LocalPivot.Position.y);
			// Size is the pivot span plus 120 units of padding on x and y, with zero depth. An
			// empty list gives default Bounds.
			var size = new Vector3(maxX - minX + MAP_BOUNDS_OFFSET, maxY - minY + MAP_BOUNDS_OFFSET, 0.0f);
			var center = new Vector3((maxX + minX) / 2.0f, (maxY + minY) / 2.0f);
			return new Bounds(center, size);
		}

		return new Bounds();
	}

	private Vector3 GetMapCenterLocalOffset()
	{
		var mapCenter = Vector3.zero;
		var cellsCount = 0;

		// Only cells at non-negative coordinates up to Width and Height are averaged.
		for (var x = 0; x <= Width; x++)
		{
			for (var y = 0; y <= Height; y++)
			{
				if (HasCell(x, y))
				{
					var cell = GetCell(x, y);
					var pivot = cell.LocalPivot;
					++cellsCount;
					mapCenter += pivot.Position;
				}
			}
		}

		var averageMapCenter = mapCenter / cellsCount;
		return averageMapCenter.AddZ(-averageMapCenter.z);
	}
}
