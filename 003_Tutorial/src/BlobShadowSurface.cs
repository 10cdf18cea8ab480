/*
 * Gives a surface a unit normal that points from this object toward a helper transform. It is
 * computed in Awake, or on first read of ShadowLookVector if that comes sooner.
 */
using System;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class BlobShadowSurface : MonoBehaviour
{
	[SerializeField]
	[Tooltip("This transform acts as a convenient way to set the end point of the normal vector of the surface. The start point is game object's position.")]
	private Transform normalVectorLookPoint;

	private Vector3 normal;
	
	private bool isNormalCalculated;

	public Vector3 ShadowLookVector
	{
		get
		{
			if (!isNormalCalculated)
			{
				CalculateNormalVector();
			}
			return normal;
		}
	}
	
	private void Awake()
	{
		CalculateNormalVector();
	}

	private void CalculateNormalVector()
	{
		// Only the direction is kept. If the helper sits on this object, the vector is zero, and
		// Normalize leaves it zero. The normal is not recomputed when the helper moves later.
		normal = normalVectorLookPoint.position - base.transform.position;
		normal.Normalize();
		isNormalCalculated = true;
	}
}
