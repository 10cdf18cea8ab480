/*
 * Scene-side pool that stores inactive instances as its own children and hands them out reparented
 * and reset.
 */
using UnityEngine;

public class GameObjectPool<T> : MonoBehaviour where T : MonoBehaviour
{
    [SerializeField]
    private T objectComponent;

    public T GetObject(Transform parent = null)
    {
        T result;
        // Passing true includes inactive children, which is how pooled objects are found. When
        // none remain, a new clone of objectComponent is made.
        T[] components = GetComponentsInChildren<T>(true);
        if (components.Length > 0)
        {
            result = components[0];
        }
        else
        {
            GameObject obj = Object.Instantiate<GameObject>(objectComponent.gameObject);
            result = obj.GetComponent<T>();
        }

        // The layer follows the new parent, or the pool itself when no parent is given.
        var parentLayer = parent != null ? parent.gameObject.layer : gameObject.layer;

        result.transform.SetLayerRecursively(parentLayer);
        result.transform.parent = parent;
        result.transform.localScale = Vector3.one;
        result.transform.localPosition = Vector3.zero;

        result.gameObject.SetActive(true);

        return result;
    }

    public void PlaceToPool(T obj)
    {
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.gameObject.SetActive(false);
    }
}
