/*
 * Plain C# pool of component instances for one prefab. PutObject deactivates an instance, parks it
 * under root and queues it. GetObject takes the oldest queued instance or instantiates a new one.
 * It then applies root's layer, reparents the instance, restores the prefab name and activates it.
 */
using System.Collections.Generic;

using UnityEngine;


public class ObjectPool<T> where T : MonoBehaviour
{
    private readonly Transform root;

    private readonly T objectPrefab;

    private readonly List<T> pool = new List<T>();

    public ObjectPool(T objectPrefab, Transform root)
    {
        AssertUtils.NotNull(objectPrefab, "objectComponent");
        AssertUtils.NotNull(root, "root");
        this.objectPrefab = objectPrefab;
        this.root = root;
    }

    public T GetObject()
    {
        return GetObject(null);
    }

    public T GetObject(Transform parent)
    {
        T result = GetNext();
        OnBeforeGet(parent, result);

        return result;
    }

    public void PutObject(T obj)
    {
        obj.transform.parent = root;
        obj.transform.localPosition = Vector3.zero;
        obj.gameObject.SetActive(false);

        pool.Add(obj);
    }

    private T GetNext()
    {
        T result;

        if (pool.Count > 0)
        {
            result = pool[0];
            // Taking from the front makes reuse first-in first-out. RemoveAt(0) shifts the
            // remaining entries down.
            pool.RemoveAt(0);
        }
        else
        {
            result = Create();
        }

        return result;
    }

    private T Create()
    {
        GameObject obj = Object.Instantiate<GameObject>(objectPrefab.gameObject);

        T result = obj.GetComponent<T>();
        return result;
    }

    private void OnBeforeGet(Transform parent, T result)
    {
        result.transform.SetLayerRecursively(root.gameObject.layer);
        result.transform.parent = parent;
        // Resetting the name keeps name-keyed lookups working for fresh clones, which Unity names
        // with a "(Clone)" suffix; CacheObjectsPool relies on such lookups.
        result.transform.name = objectPrefab.name;
        result.gameObject.SetActive(true);
    }
}
