/*
 * Context-menu helper that logs the full hierarchy path of every active MeshCollider in the loaded
 * scenes.
 */
using UnityEngine;

public class FindMeshColliders : MonoBehaviour
{
    [ContextMenu("Execute")]
    void Find()
    {
        MeshCollider[] colliders = FindObjectsOfType<MeshCollider>();

        for(int i = 0; i < colliders.Length; i++)
        {
            var nameWithPath = GetGameObjectPath(colliders[i].gameObject);
            Debug.Log(nameWithPath);
        }
    }

    string GetGameObjectPath(GameObject obj)
    {
        // Builds the path leaf-first by prepending each parent's name; for example, Child under
        // Root gives "/Root/Child".
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }
        return path;
    }
}
