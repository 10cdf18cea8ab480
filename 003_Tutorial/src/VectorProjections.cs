/*
 * Splits a vector into its vertical part and the length of its XZ part. It works either from a
 * vector or from a magnitude and an elevation angle in radians.
 */
using UnityEngine;

public struct VectorProjections
{
	public VectorProjections(float magnitude, float angle) : this()
	{
		XZProjectionMagnitude = magnitude * Mathf.Cos(angle);
		YProjection = magnitude * Mathf.Sin(angle);
	}
	
	public VectorProjections(Vector3 vector) : this()
	{
		YProjection = vector.y;
		// For example, (3, 4, 0) gives Y = 4 and XZ = sqrt(25 - 16) = 3.
		XZProjectionMagnitude = Mathf.Sqrt(vector.sqrMagnitude - YProjection * YProjection);
	}
	
	public float XZProjectionMagnitude { get; private set; }

	public float YProjection { get; private set; }
}
