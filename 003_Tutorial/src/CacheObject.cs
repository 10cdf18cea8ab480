/*
 * Base component for pooled objects, with hooks that CacheObjectsPool calls on retrieval and
 * return.
 */
using UnityEngine;

public abstract class CacheObject : MonoBehaviour
{ 
    public virtual void OnPop() { }

    public virtual void OnPut() { }
}
