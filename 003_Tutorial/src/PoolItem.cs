/*
 * Inspector-editable pair of a pooled prefab and the number of instances CacheObjectsPool creates
 * up front.
 */
using System;

using UnityEngine;


[Serializable]
public class PoolItem
{
    [SerializeField]
    private CacheObject cacheObject;

    [SerializeField]
    private int prewarmCount;

    public CacheObject CacheObject 
	{
		get
		{
			return cacheObject;
		}
	}

	public int PrewarmCount
	{
		get
		{
			return prewarmCount;
		}
	}
}
