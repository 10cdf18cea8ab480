/*
 * Keeps one ObjectPool per prefab name, all parented under a shared root, and fills them from the
 * PoolItem entries given at construction. GetObject and PutObject look up the pool by the object's
 * name, so an instance must keep its prefab's name. CreateCacheObject renames each clone to ensure
 * that. OnPop runs after the pool has activated the object, and OnPut runs after the pool has
 * deactivated it.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class CacheObjectsPool
{
    private Transform root;
    private Dictionary<string, ObjectPool<CacheObject>> cache = new Dictionary<string, ObjectPool<CacheObject>>();

    public CacheObjectsPool(Transform root, IEnumerable<PoolItem> prefabs)
    {
        this.root = root;
        foreach (PoolItem prefab in prefabs)
        {
            FillCache(prefab.CacheObject, prefab.PrewarmCount);
        }
    }

    public CacheObject GetObject(string name)
    {
        // The dictionary indexer throws KeyNotFoundException for a name that has no pool.
        CacheObject result = cache[name].GetObject();
        result.OnPop();
        return result;
    }

    public void PutObject(CacheObject poolObject)
    {
        cache[poolObject.name].PutObject(poolObject);
        poolObject.OnPut();
    }

    public void FillCache(CacheObject prefab, int count)
    {
        // A count of zero or less creates an empty pool, so later requests for that name still
        // resolve to a pool.
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                CacheObject instance = CreateCacheObject(prefab.gameObject);
                AddItemToCache(prefab, instance);
            }
        }
        else if (!cache.ContainsKey(prefab.name))
        {
            AddNamedPool(prefab.name, prefab);
        }
    }

    private CacheObject CreateCacheObject(GameObject prefab)
    {
        GameObject gameObject = Object.Instantiate<GameObject>(prefab);
        gameObject.name = prefab.name;
        gameObject.transform.parent = root;

        CacheObject result = gameObject.GetComponent<CacheObject>();
        return result;
    }

    private void AddItemToCache(CacheObject prefab, CacheObject instance)
    {
        if (!cache.ContainsKey(prefab.name))
        {
            AddNamedPool(prefab.name, prefab);
        }
        cache[prefab.name].PutObject(instance);
    }

    private void AddNamedPool(string name, CacheObject obj)
    {
        ObjectPool<CacheObject> pool = new ObjectPool<CacheObject>(obj, root);
        cache.Add(name, pool);
    }
}
