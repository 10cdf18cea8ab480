/*
 * Position and rotation pair, built from given values or copied from a Transform's world or local
 * pose.
 */
using UnityEngine;

public partial struct PivotInfo
{
	public PivotInfo(Vector3 position, Quaternion rotation) : this()
	{
		Position = position;
		Rotation = rotation;
	}
	
	public PivotInfo(Transform pivotTransform, bool isFromLocal = false) : this()
	{
		// isFromLocal chooses the pose relative to the parent instead of the world pose.
		Position = (isFromLocal ? pivotTransform.localPosition : pivotTransform.position);
		Rotation = (isFromLocal ? pivotTransform.localRotation : pivotTransform.rotation);
	}
	
	public static PivotInfo Origin
	{
		get
		{
			return new PivotInfo(Vector3.zero, Quaternion.identity);
		}
	}
	
	public Vector3 Position { get; private set; }

	public Quaternion Rotation { get; private set; }
	
	public Vector3 GetForwardForGlobal()
	{
		return Rotation * Vector3.forward;
	}
	
	public Vector3 GetForwardForLocal(Transform parent)
	{
		// Passes this pivot through FromLocal with the parent before taking its forward direction.
		// GetForwardForGlobal uses Rotation as it is.
		return FromLocal(parent, this).Rotation * Vector3.forward;
	}
}
