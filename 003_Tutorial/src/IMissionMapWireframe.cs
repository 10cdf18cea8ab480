/*
 * Grid width and height, bounds, zoom limits, overlay depth, and conversion of a world position to
 * a normalized map position.
 */
using UnityEngine;

public interface IMissionMapWireframe {
	int Width { get; }
	int Height { get; }

	Bounds Bounds { get; }
	Vector3 MapTopFromCenterLocalOffset { get; }

	float MinZoom { get; }
	float MaxZoom { get; }

	Vector2 TransformToMapNormalizedPosition(Vector3 globalPosition);
	float GetOverlayDepth();
}
