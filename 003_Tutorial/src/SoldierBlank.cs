/*
 * Exposes a model's skinned mesh renderer, which is searched for in this object and its children
 * on every read, together with its serialized gradient map variation count.
 */
using UnityEngine;

public class SoldierBlank : MonoBehaviour
{
	[SerializeField]
	private int gradientMapVariationsCount;

	public SkinnedMeshRenderer SkinnedMeshRenderer
	{
		get { return GetComponentInChildren<SkinnedMeshRenderer>(); }
	}

	public int GradientMapVariationsCount
	{
		get { return gradientMapVariationsCount; }
	}
}
