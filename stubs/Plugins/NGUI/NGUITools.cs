// Stand-in for NGUI: NGUITools, the helpers for children, depths, colliders, activation and files.
using System.IO;
using UnityEngine;

/// <summary>
/// Helpers over the hierarchy: adding and destroying children, widget depths and colliders, finding a
/// component in the parents or a camera for a layer, and saving or loading a file in the persistent data.
/// </summary>
public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    /// <summary>A copy of the prefab (or a new object) under the parent, at its origin, on its layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
        if (prefab != null)
        {
            go.name = prefab.name;
        }
        if (parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A new child object holding a simple sprite of the atlas at the depth.</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
    {
        GameObject child = AddChild(go, null);
        child.name = "Sprite";
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.type = UIBasicSprite.Type.Simple;
        sprite.depth = depth;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// Moves the panels under the object (if it has one) or else its widgets by the adjustment: 1 when
    /// panels moved, 2 when widgets did, 0 when nothing.
    /// </summary>
    public static int AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null)
        {
            return 0;
        }
        if (go.GetComponent<UIPanel>() != null)
        {
            foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
            {
                panel.depth += adjustment;
            }
            return 1;
        }
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            widget.depth += adjustment;
        }
        return widgets.Length > 0 ? 2 : 0;
    }

    /// <summary>One more than the highest depth of the widgets under the object (0 when none).</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = Mathf.Max(depth, widget.depth);
        }
        return depth + 1;
    }

    /// <summary>Destroys the object; a game object leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        var go = obj as GameObject;
        if (go != null)
        {
            go.transform.SetParent(null);
        }
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }

    /// <summary>The camera that draws the layer: the first enabled UI camera's, or else the main camera.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (UICamera uiCamera in UICamera.list)
        {
            Camera camera = uiCamera.cachedCamera;
            if (camera != null)
            {
                return camera;
            }
        }
        return Camera.main;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    /// <summary>The component on the transform or its nearest parent that has one.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T component = t.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>The bytes of the file in the persistent data folder, or null when there is none.</summary>
    public static byte[] Load(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    /// <summary>Writes the bytes to the file in the persistent data folder (null bytes delete it).</summary>
    public static bool Save(string fileName, byte[] bytes)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        try
        {
            if (bytes == null)
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (IOException e)
        {
            Debug.LogError(e.Message);
            return false;
        }
    }

    /// <summary>Tells the widgets under the object that their parents changed: they find their panel again.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            widget.ParentHasChanged();
        }
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            t.GetChild(i).gameObject.SetActive(state);
        }
    }

    /// <summary>Fits the object's box collider to its widget, or to the bounds of the widgets under it.</summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
        var box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            return;
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            Vector3[] corners = widget.localCorners;
            box.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            box.size = new Vector3(widget.width, widget.height, box.size.z);
        }
        else
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
            box.center = bounds.center;
            box.size = new Vector3(bounds.size.x, bounds.size.y, box.size.z);
        }
    }
}
