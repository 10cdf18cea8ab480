/*
 * Converts between grid cells, world points and int node ids: GetCell works from a point or a
 * node, and GetNodeId works from a cell. It also has tile and path-node checks.
 */
using UnityEngine;

public interface IMissionMap {
	IMissionMapWireframe Wireframe { get; }

	bool HasTile(MissionMapGridPosition position);
	MissionMapGridPosition GetCell(Vector3 globalPoint);
	MissionMapGridPosition GetCell(int node);
	Vector3 GetMoveLocalPosition(int node);
	bool HasPathNode(MissionMapGridPosition position);
	int	GetNodeId(MissionMapGridPosition position);
}
