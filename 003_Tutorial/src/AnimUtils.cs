/*
 * Name and index lookups over a bone array, plus an in-place swap; SwapBones ignores negative
 * indices, so the -1 that GetBoneIndex returns for a missing name can be passed straight in.
 */
using UnityEngine;

public static class AnimUtils
{
	public static Transform GetBoneByName(Transform[] bones, string bone)
	{
		for (int i = 0; i < bones.Length; i++)
		{
			if (bones[i] != null && bones[i].name.Equals(bone))
			{
				return bones[i];
			}
		}

		// Reached only when no non-null entry matches, so callers get null.
		Debug.LogWarning(string.Format("Bone {0} not found", bone));
		return null;
	}

	//Find Bone index by bone name
	public static int GetBoneIndex(Transform[] bones, string bone)
	{
		for (int i = 0; i < bones.Length; i++)
		{
			if (bones[i].name.Equals(bone))
			{
				return i;
			}
		}

		return -1;
	}

	//Swap bone index in bones collection
	public static void SwapBones(Transform[] array, int index1, int index2)
	{
		if (index1 < 0 || index2 < 0)
		{
			return;
		}

		Transform X = array[index1];
		array[index1] = array[index2];
		array[index2] = X;
	}
}
